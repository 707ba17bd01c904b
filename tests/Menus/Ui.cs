/*
 * Builds test objects the way a loaded scene would. Add sets serialized fields through
 * EngineHost.SetField while the object is inactive, and New and Child apply it to a fresh or
 * parented object. Levels makes named Level assets, Managers creates and steps the level and
 * game-mode managers together, and Logged searches the host's log lines.
 */
using System.Linq;
using LevelManagement;
using UnityEngine;
using static UnityEngine.EngineHost;

namespace Tests.Menus
{
    internal static class Ui
    {
        // Adds a component with its serialized fields set before Awake, as a scene load does.
        public static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component
        {
            // The object is deactivated during setup so Awake runs only after every field is set;
            // restoring the previous state keeps an inactive object inactive.
            var active = go.activeSelf;
            go.SetActive(false);
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields) SetField(component, field, value);
            go.SetActive(active);
            return component;
        }

        public static T New<T>(params (string, object)[] fields) where T : Component => Add<T>(new GameObject(typeof(T).Name), fields);

        public static T Child<T>(Component parent, params (string, object)[] fields) where T : Component
        {
            var component = New<T>(fields);
            component.transform.SetParent(parent.transform);
            return component;
        }

        public static Level[] Levels(params string[] names) => names.Select(name =>
        {
            var level = ScriptableObject.CreateInstance<Level>();
            SetField(level, "levelName", name);
            return level;
        }).ToArray();

        // The boot scene's level and mode managers, started.
        public static LevelManager Managers(params Level[] levels)
        {
            var manager = New<LevelManager>(("levels", levels.ToList()), ("levelSceneName", "Runner"));
            New<GameModeManager>(("levelManager", manager));
            Step();
            return manager;
        }

        public static bool Logged(string text) => Logs.Any(line => line.Contains(text));
    }
}
