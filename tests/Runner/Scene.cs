/*
 * Static builders that the runner tests import with using static: components, UI pieces,
 * ScriptableObject assets, levels and a level manager, with serialized fields filled by
 * EngineHost.SetField. Active reads the name of the scene that Unity reports as active.
 */
using System.Linq;
using AssetBundleControl;
using Environment.ImageSources;
using LevelManagement;
using UnityEngine;

namespace Tests.Runner
{
    internal static class Scene
    {
        // Built inactive and woken after its fields are set, as a scene load does.
        public static T Make<T>(params (string, object)[] fields) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields) EngineHost.SetField(component, field, value);
            go.SetActive(true);
            return component;
        }

        /// <summary>
        /// UI parts are created active and get no fields set.
        /// </summary>
        public static T Ui<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

        public static T Asset<T>(params (string, object)[] fields) where T : ScriptableObject
        {
            // Fields are set after CreateInstance, so any Awake or OnEnable of the asset runs
            // before they are filled.
            var asset = ScriptableObject.CreateInstance<T>();
            foreach (var (field, value) in fields) EngineHost.SetField(asset, field, value);
            return asset;
        }

        // Levels over the servers' placeholder bundles in streaming assets.
        public static Level[] Levels(params string[] bundles) => bundles.Select(b => Asset<Level>(("levelName", b),
            ("frameAssets", Asset<AssetBundleFrameSource>(("assetBundleSubpath", b), ("assetLoadType", AssetLoadType.StreamingAssets))))).ToArray();

        /// <summary>
        /// The map and level scene names are fixed to "Map" and "Runner", the names the tests
        /// compare against Active.
        /// </summary>
        public static LevelManager Manager(Level[] levels) =>
            Make<LevelManager>(("levels", levels.ToList()), ("mapSceneName", "Map"), ("levelSceneName", "Runner"));

        public static string Active => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}
