// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs (a text file) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => EngineHost.IsDebugBuild;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            var line = $"[{type}] {message}";
            EngineHost.Logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer, WindowsServer, LinuxServer, OSXServer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => EngineHost.Platform;
        public static bool isEditor => EngineHost.IsEditor;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
        public static NetworkReachability internetReachability => EngineHost.Reachability;

        /// <summary>
        /// This only sets a flag for the host here; Unity's player exits, and in the editor Unity
        /// ignores the call.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    // Kept in persistentDataPath/PlayerPrefs.txt, one "type<TAB>key<TAB>value" line per key, read on first use.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        var text = Unescape(parts[2]);
                        values[Unescape(parts[1])] = parts[0] switch
                        {
                            "i" => int.Parse(text),
                            "f" => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture),
                            _ => text
                        };
                    }
                return values;
            }
        }

        internal static void ClearCache() => values = null;

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                var c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each write rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p =>
                $"{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{Escape(p.Key)}\t{Escape(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))}"));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static string pendingScene;
        private static Scene activeScene;

        // Raised at the end of the frame that loaded the scene, after the old scene's objects are gone.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Any name is accepted here; Unity logs an error and loads nothing for a scene that is not
        /// in the build settings.
        /// </summary>
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        public static Scene GetActiveScene() => activeScene;

        internal static void Reset()
        {
            sceneLoaded = null;
            pendingScene = null;
            activeScene = default;
        }

        internal static void FinishLoad()
        {
            var sceneName = pendingScene;
            pendingScene = null;
            foreach (var root in EngineHost.objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) Object.DestroyNow(root);
            activeScene = new Scene { name = sceneName };
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { handler(activeScene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
