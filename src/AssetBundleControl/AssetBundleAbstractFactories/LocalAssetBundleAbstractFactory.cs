/*
 * Builds local bundle parts from a path worked out once by the given path builder. The checker, an
 * ordered inspector and the loader all use that same path, and loading logs first when debug is
 * set.
 */
using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundlePathBuilder;
using AssetBundleControl.AssetBundlePathChecker;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;
using UnityEngine;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    public class LocalAssetBundleAbstractFactory : IAssetBundleLoaderAbstractFactory
    {
        private readonly bool debug;

        public LocalAssetBundleAbstractFactory(string assetBundleSubpath, IAssetBundlePathBuilder pathBuilder, bool debug)
        {
            // The path is fixed at construction, so every part made later uses the same one.
            Path = pathBuilder.GetPath(assetBundleSubpath);
            this.debug = debug;
        }

        public string Path { get; }

        public IAssetBundleChecker CreateChecker()
        {
            return new LocalAssetBundlePathChecker(Path);
        }

        public IAssetBundleObjectInspector CreateObjectInspector()
        {
            return new OrderedAssetBundleObjectInspector(new LocalAssetBundleObjectInspector(Path));
        }

        public BaseAsyncAssetBundleLoader LoadAssetBundle()
        {
            if (debug)
            {
                Debug.Log($"Loading asset bundle {Path}");
            }

            // The loader lives on a helper object for this path; Load only starts a coroutine, so
            // the caller polls IsDone.
            var loader = AssetBundleUtils.GetAuxLoaderObject(Path).AddComponent<AsyncLocalAssetBundleLoader>();
            loader.Load(Path);
            return loader;
        }
    }
}
