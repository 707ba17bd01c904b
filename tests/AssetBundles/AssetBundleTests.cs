/*
 * Tests of downloading, checking and loading asset bundles, run against a local game server and
 * the engine host. Each test gets a fresh host, a server over its own temp folder, an
 * AuxAssetLoader object that runs coroutines, and a loader factory aimed at the server's assets
 * URL. Private component fields are filled by name through Set. Coroutines advance only when the
 * host is stepped, through EngineHost.Step or RunUntil, often via Run. Dispose stops the server
 * and unloads the three bundles from the manager singleton, which outlives each test instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using AssetBundleControl.LocalDownloads;
using Assets.Scripts.AssetBundleControl.AssetLoader;
using Environment.ImageSources;
using LevelManagement;
using TMPro;
using UIElements.LoadingScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.AssetBundles
{
    public class AssetBundleTests : IDisposable
    {
        /// <summary>
        /// The bundle names that Dispose unloads and that the level-properties test builds its
        /// levels from.
        /// </summary>
        private static readonly string[] Bundles = { "level1", "level2", "level3" };
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder; the server
        /// is given it, and tests read and restamp bundle files under its platform folders.
        /// </summary>
        private readonly string content = Directory.CreateTempSubdirectory("content").FullName;
        private readonly GameServer.Server server;
        private readonly AssetBundleLoaderFactory factory;
        /// <summary>
        /// Set by LoadingScreen and read by the assertions that follow it.
        /// </summary>
        private GameObject warn, bar;
        private TextMeshProUGUI text;
        private RawImage screen;
        private Texture2D[] textures;

        public AssetBundleTests()
        {
            EngineHost.Reset();
            server = new GameServer.Server(content);
            // Must exist before Run is used, since Run starts coroutines on
            // AuxAssetLoader.Instance; bundle loaders are also expected to be parented under its
            // transform.
            new GameObject("AuxAssetLoader").AddComponent<AuxAssetLoader>();
            // Server-type paths are this URL followed directly by the platform folder and bundle
            // name, e.g. AssetsUrl + "StandaloneWindows64/level3".
            factory = Set(new GameObject("Factory").AddComponent<AssetBundleLoaderFactory>(), ("serverBaseUrl", server.AssetsUrl));
        }

        public void Dispose()
        {
            server.Dispose();
            // Unloading with true here keeps a bundle loaded in one test from staying in the
            // singleton manager for the next.
            foreach (var bundle in Bundles) AssetBundleManager.Instance.Unload(bundle, true);
        }

        /// <summary>
        /// Writes each (field name, value) pair in order through EngineHost.SetField and returns
        /// the target, so a component can be created and configured in one expression.
        /// </summary>
        private static T Set<T>(T target, params (string, object)[] fields)
        {
            foreach (var (field, value) in fields) EngineHost.SetField(target, field, value);
            return target;
        }

        /// <summary>
        /// Relative paths are given without a platform folder; on Android the files end up under
        /// AssetsJuego/Android in the persistent path, as the first test checks.
        /// </summary>
        private AssetBundleDownloadDB Db(params string[] files) => Set(ScriptableObject.CreateInstance<AssetBundleDownloadDB>(),
            ("serverUrl", server.AssetsUrl), ("relativeUrlsToDownload", files.ToList()));

        /// <summary>
        /// The failed-download test passes 2 here and then expects exactly two attempt logs for the
        /// missing file.
        /// </summary>
        private static AssetDownloadManager Downloader(BaseUrlDownloadDB db, int attempts = 5) =>
            Set(new GameObject("Downloader").AddComponent<AssetDownloadManager>(), ("downloadsDB", db), ("maxDownloadAttempts", attempts));

        private static AssetBundleFrameSource Frames(string bundle, AssetLoadType type) =>
            Set(ScriptableObject.CreateInstance<AssetBundleFrameSource>(), ("assetBundleSubpath", bundle), ("assetLoadType", type));

        /// <summary>
        /// Builds a loading panel whose parts are kept in fields for the assertions; the two
        /// textures differ in size so that which one the screen shows can be checked, and "Map" is
        /// the scene the first test expects to be loaded.
        /// </summary>
        private LoadingScreenPanel LoadingScreen()
        {
            (warn, bar) = (new GameObject("Warn"), new GameObject("Progress"));
            text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
            screen = new GameObject("Screen").AddComponent<RawImage>();
            textures = new[] { new Texture2D(1, 1), new Texture2D(2, 2) };
            return Set(new GameObject("Loading").AddComponent<LoadingScreenPanel>(), ("mapSceneName", "Map"),
                ("progressPanel", bar), ("warnPanel", warn), ("workingText", text), ("slider", new GameObject().AddComponent<Slider>()),
                ("loadingScreen", screen), ("loadingTextures", textures.ToList()));
        }

        // Runs the routine as a coroutine to its end.
        private static bool Run(IEnumerator routine)
        {
            // The flag flips only after the whole routine has finished; the result is RunUntil's,
            // which every caller asserts to be true.
            var done = false;
            AuxAssetLoader.Instance.StartCoroutine(Then(routine, () => done = true));
            return EngineHost.RunUntil(() => done);
        }

        private static IEnumerator Then(IEnumerator routine, Action end)
        {
            // Yielding the nested routine waits until it ends, so end runs only after its last
            // step.
            yield return routine;
            end();
        }

        /// <summary>
        /// Copies a bundle and either its own manifest or the given manifest text; File.Copy throws
        /// if the target file already exists.
        /// </summary>
        private static void Copy(string from, string to, string bundle, string manifest = null)
        {
            Directory.CreateDirectory(to);
            File.Copy(Path.Combine(from, bundle), Path.Combine(to, bundle));
            if (manifest == null) File.Copy(Path.Combine(from, bundle + ".manifest"), Path.Combine(to, bundle + ".manifest"));
            else File.WriteAllText(Path.Combine(to, bundle + ".manifest"), manifest);
        }

        /// <summary>
        /// E.g. ("level1", 3) gives level1_000, level1_001, level1_002.
        /// </summary>
        private static List<string> Names(string bundle, int count) => Enumerable.Range(0, count).Select(i => $"{bundle}_{i:000}").ToList();

        [Fact]
        public void DownloadAtStartLoadsTheMapWithProgress()
        {
            // Android on mobile data is the case where the panel asks first: after one frame the
            // warning shows and the progress bar is hidden.
            EngineHost.Platform = RuntimePlatform.Android;
            EngineHost.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            // Two merged DBs give four files (level1, level1.manifest, level2, level2.manifest),
            // so progress comes as 1/4, 2/4, 3/4, 4/4.
            var db = Set(ScriptableObject.CreateInstance<MergedDownloadDB>(), ("urlDBs",
                new List<BaseUrlDownloadDB> { Db("level1", "level1.manifest"), Db("level2", "level2.manifest") }));
            var downloader = Downloader(db);
            var panel = LoadingScreen();
            string scene = null;
            SceneManager.sceneLoaded += (s, _) => scene = s.name;
            EngineHost.Step();
            Assert.True(warn.activeSelf && !bar.activeSelf); // a phone without a local network asks first

            panel.DisableWarnAndDownload();
            var reports = new List<(float, string)>();
            // Each report records the text shown at that moment: the first file shows the download
            // message, the last the loading message.
            downloader.OnProgressReport += (_, p) => reports.Add((p, text.text));
            Assert.True(EngineHost.RunUntil(() => scene != null));
            Assert.Equal("Map", scene);
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f }, reports.Select(r => r.Item1));
            Assert.Equal("Downloading levels...", reports[0].Item2);
            Assert.Equal("Loading...", reports[3].Item2);
            Assert.True(File.Exists(Path.Combine(EngineHost.PersistentDataPath, "AssetsJuego", "Android", "level2.manifest")));

            // Up-to-date copies need nothing; a copy older than the server's needs a download.
            foreach (var newer in new[] { false, true })
            {
                // Destroy takes effect at the frame's end, hence the Step before the next
                // downloader is made.
                UnityEngine.Object.Destroy(downloader.gameObject);
                EngineHost.Step();
                // On the second pass level2 on the server is stamped an hour ahead, so it is newer
                // than the downloaded copy.
                if (newer) File.SetLastWriteTimeUtc(Path.Combine(content, "Android", "level2"), DateTime.UtcNow.AddHours(1));
                downloader = Downloader(db);
                // Null until the comparison has finished.
                Assert.True(EngineHost.RunUntil(() => downloader.DifferencesExist.HasValue));
                Assert.Equal(newer, downloader.DifferencesExist);
            }
        }

        [Fact]
        public void LevelPropertiesAreComputedAfterTheDownload()
        {
            var levels = Bundles.Select(b => Set(ScriptableObject.CreateInstance<Level>(), ("frameAssets", Frames(b, AssetLoadType.PersistentPath)))).ToList();
            Set(new GameObject("Levels").AddComponent<LevelManager>(), ("levels", levels));
            var properties = new GameObject("Properties").AddComponent<GameLevelPropertiesManager>();
            // Lists each bundle and its manifest, six files in all.
            var downloader = Downloader(Db(Bundles.SelectMany(b => new[] { b, b + ".manifest" }).ToArray()));
            EngineHost.Step();
            downloader.StartDownload();
            Assert.True(EngineHost.RunUntil(() => properties.GameLevelProperties != null));
            // level1, level2 and level3 hold 4, 5 and 6 frames, so first-frame keys are 0, 0+4=4
            // and 4+5=9, and the total is 4+5+6=15.
            Assert.Equal(new[] { 0, 4, 9 }, levels.Select(l => properties.GameLevelProperties.LevelPKDict[l]));
            Assert.Equal(15, properties.GameLevelProperties.TotalFrames);
        }

        [Fact]
        public void FactoryPartsLoadBundlesAndFramesForEveryLoadType()
        {
            var windows = Path.Combine(content, "StandaloneWindows64");
            var streaming = Path.Combine(EngineHost.StreamingAssetsPath, "StandaloneWindows64");
            var persistent = Path.Combine(EngineHost.PersistentDataPath, "AssetsJuego", "StandaloneWindows64");
            // Only level1 goes to streaming assets, with a hand-written manifest listing its
            // assets out of order and a dependency.
            Copy(windows, streaming, "level1", "Assets:\n- level1_002\n- level1_000\n- level1_003\n- level1_001\nDependencies:\n- shared\n");
            // level2 goes to the persistent path with its own manifest; level3 stays only on the
            // server.
            Copy(windows, persistent, "level2");
            var bundles = new List<AssetBundle>();
            // Each row: bundle, load type, expected path and number of assets.
            foreach (var (bundle, type, path, count) in new[] {
                ("level1", AssetLoadType.StreamingAssets, Path.Combine(streaming, "level1"), 4),
                ("level2", AssetLoadType.PersistentPath, Path.Combine(persistent, "level2"), 5),
                ("level3", AssetLoadType.Server, server.AssetsUrl + "StandaloneWindows64/level3", 6) })
            {
                var parts = factory.GetAssetBundleLoaderFactory(bundle, type);
                Assert.Equal(path, parts.Path);
                Assert.True(parts.CreateChecker().Check());
                var names = parts.CreateObjectInspector().GetAssetNames().ToList();
                Assert.Equal(Names(bundle, count), names); // manifest order sorted
                var loader = parts.LoadAssetBundle();
                Assert.Equal($"--{bundle} loader--", loader.name);
                Assert.Same(AuxAssetLoader.Instance.transform, loader.transform.parent);
                Assert.True(EngineHost.RunUntil(() => loader.IsDone));
                // Loads the second listed asset, e.g. level1_001, by name.
                Assert.Equal(names[1], new SyncAssetLoader<Texture2D>().LoadAsset(loader.AssetBundle, names[1]).name);
                bundles.Add(loader.AssetBundle);
            }

            var level3 = Names("level3", 6);
            Assert.Equal("level3_005", new AsyncAssetLoader<Texture2D>(level3).LoadAsset(bundles[2], "level3_005").name);
            var buffered = new BufferProbe(level3);
            Assert.Equal("level3_000", buffered.LoadAsset(bundles[2], "level3_000").name);
            EngineHost.Step(20);
            Assert.Equal(3, buffered.Count); // bufferSize 1: two loaded ahead, then it waits
            // Asking for the other five names lets it load to the end of the list, six in all.
            foreach (var name in level3.Skip(1)) buffered.LoadAsset(bundles[2], name);
            EngineHost.Step(20);
            Assert.Equal(6, buffered.Count);

            // level2 is unloaded first; the frame source then opens it again from the persistent
            // copy.
            bundles[1].Unload(true);
            var frames = Frames("level2", AssetLoadType.PersistentPath);
            Assert.True(Run(frames.Load()) && frames.IsLoaded);
            Assert.Equal(5, frames.GetNumberOFItems());
            Assert.Equal(Names("level2", 5), Enumerable.Range(0, 5).Select(i => frames.GetItem(i).Background.name));
        }

        /// <summary>
        /// Buffer size 1; Count exposes the protected LoadedItems to the asserts.
        /// </summary>
        private class BufferProbe : BufferedAsyncAssetLoader<Texture2D>
        {
            public BufferProbe(IEnumerable<string> names) : base(names, 1) { }
            public int Count => LoadedItems.Count;
        }

        [Fact]
        public void ManagerDownloadsOnceLoadsAndUnloads()
        {
            var manager = AssetBundleManager.Instance;
            var progress = new Progress();
            Assert.True(Run(manager.DownloadAssetBundle("level2", progress)));
            Assert.True(manager.IsAssetBundleDownloaded("level2"));
            Assert.NotEmpty(progress.Values);
            var names = new[] { "level2_000", "level2_004" };
            var textures = manager.LoadAssetsFromBundle<Texture2D>("level2", names);
            Assert.Equal(names, textures.Select(t => t.name));
            // A bundle that was never downloaded gives null rather than an empty list.
            Assert.Null(manager.LoadAssetsFromBundle<Texture2D>("level1", names));
            // level9 is not on the server: the routine still ends, yet nothing is recorded as
            // downloaded.
            Assert.True(Run(manager.DownloadAssetBundle("level9"))); // not on the server
            Assert.False(manager.IsAssetBundleDownloaded("level9"));

            var bundle = manager.GetAssetBundle("level2");
            server.Dispose(); // cached: not asked again
            Assert.True(Run(manager.DownloadAssetBundle("level2")));
            Assert.Same(bundle, manager.GetAssetBundle("level2"));

            manager.Unload("level2", true);
            Assert.False(manager.IsAssetBundleDownloaded("level2"));
            // == is used rather than Assert.Null so the engine's object equality decides, which
            // counts a destroyed object as null; Unload with true must have destroyed the loaded
            // textures.
            Assert.True(textures[0] == null);
        }

        private class Progress : IProgress<float>
        {
            public readonly List<float> Values = new();
            public void Report(float value) => Values.Add(value);
        }

        [Fact]
        public void MissingBundleIsFoundMissing()
        {
            // This test copies nothing to streaming assets, and level9 is not on the server.
            Assert.False(factory.GetAssetBundleLoaderFactory("level1", AssetLoadType.StreamingAssets).CreateChecker().Check());
            Assert.False(factory.GetAssetBundleLoaderFactory("level9", AssetLoadType.Server).CreateChecker().Check());
            var frames = Frames("level1", AssetLoadType.PersistentPath);
            // Load still ends, but leaves the source unloaded and logs the missing bundle.
            Assert.True(Run(frames.Load()));
            Assert.False(frames.IsLoaded);
            Assert.Contains(EngineHost.Logs, l => l.Contains("Asset bundle not found"));
            Assert.ThrowsAny<IOException>(() => frames.GetNumberOFItems()); // no manifest to read
        }

        [Fact]
        public void FailedDownloadShowsTheConnectionMessage()
        {
            // The second file is not on the server; with only two attempts the give-up path comes
            // quickly and the attempt count is known.
            Downloader(Db("level1", "missing"), 2);
            LoadingScreen();
            var loaded = false;
            SceneManager.sceneLoaded += (_, _) => loaded = true;
            Assert.True(EngineHost.RunUntil(() => text.text == "Could not establish connection. Try again later."));
            Assert.Equal(2, EngineHost.Logs.Count(l => l.Contains("/missing") && l.Contains("Attempt:")));
            Assert.Single(EngineHost.Logs, l => l.Contains("Max attempts reached"));
            Assert.False(File.Exists(Path.Combine(EngineHost.PersistentDataPath, "AssetsJuego", "StandaloneWindows64", "missing"))); // no error body kept
            // The first texture shown is textures[0]; waiting for textures[1] shows the screen
            // keeps cycling after the failure.
            Assert.True(EngineHost.RunUntil(() => screen.texture == textures[1])); // the texture cycle goes on
            Assert.False(loaded);
        }

        [Fact]
        public void PlatformWithoutFolderGivesNothing()
        {
            // With no build folder for this platform, the DB yields no URLs and logs it, and a
            // persistent-path factory throws.
            EngineHost.Platform = RuntimePlatform.LinuxPlayer;
            Assert.Empty(Db("level1").UrlsToDownload());
            Assert.Contains(EngineHost.Logs, l => l.Contains("Plataforma no soportada"));
            Assert.Throws<InvalidOperationException>(() => factory.GetAssetBundleLoaderFactory("level1", AssetLoadType.PersistentPath));
            EngineHost.Platform = RuntimePlatform.WebGLPlayer; // a build folder the server does not have
            Assert.False(factory.GetAssetBundleLoaderFactory("level1", AssetLoadType.Server).CreateChecker().Check());
        }

        [Fact]
        public void AssetLoaderKeepsItsFirstBundle()
        {
            var windows = Path.Combine(content, "StandaloneWindows64");
            // Loaded straight from the server's content folder, without a download.
            var first = AssetBundle.LoadFromFile(Path.Combine(windows, "level1"));
            var loader = new AsyncAssetLoader<Texture2D>(new[] { "level1_000" });
            Assert.Equal("level1_000", loader.LoadAsset(first, "level1_000").name);
            // The loader has bound itself to the first bundle, so asking it to load from another
            // throws.
            Assert.Throws<InvalidOperationException>(() => loader.LoadAsset(AssetBundle.LoadFromFile(Path.Combine(windows, "level2")), "level2_000"));
        }
    }
}
