/*
 * Serves typed assets from one bundle while a background coroutine, hosted on
 * AuxAssetLoader.Instance, loads every listed name asynchronously into a shared cache. The first
 * LoadAsset call binds the bundle and starts that coroutine. A request for a name not yet cached
 * is loaded synchronously and cached, so the coroutine later skips that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    public class AsyncAssetLoader<T> : IAssetLoader<T> where T: UnityEngine.Object
    {
        protected IDictionary<string, T> LoadedItems { get; }
        protected IEnumerable<string> AssetNames { get; }
        protected AssetBundle AssetBundle { get; set; }
        protected Coroutine LoadCoroutine { get; set; }
        private bool IsDownloading => LoadCoroutine != null;
        protected bool HasFinished { get; set; }

        private readonly SyncAssetLoader<T> syncLoader;
        
        public AsyncAssetLoader(IEnumerable<string> assetNames)
        {
            LoadedItems = new Dictionary<string, T>();
            AssetNames  = assetNames;
            syncLoader  = new SyncAssetLoader<T>();
        }

        /// <summary>
        /// After the first call, passing a different bundle throws; passing the same bundle again
        /// is accepted.
        /// </summary>
        public virtual T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            if (AssetBundle == null)
            {
                AssetBundle = assetBundle;
            }
            else if (AssetBundle != assetBundle)
            {
                throw new System.InvalidOperationException("Cannot change asset bundle once it is assigned");
            }

            // The coroutine starts at most once per loader: not while one is recorded, and not
            // after one has finished.
            if (!IsDownloading && !HasFinished)
            {
                StartLoad();
            }

            // A null result is cached too, so later calls for that name return null without
            // loading again.
            if (!LoadedItems.TryGetValue(assetName, out var value))
            {
                var result = syncLoader.LoadAsset(AssetBundle, assetName);
                LoadedItems[assetName] = result;
                return result;
            } 
            else
            {
                return value;
            }
        }

        private void StartLoad()
        {
            // An AuxAssetLoader must already have run Awake, since its Instance hosts the
            // coroutine.
            var loader = AuxAssetLoader.Instance;
            LoadCoroutine = loader.StartCoroutine(LoadAssetsCoroutine());
        }

        protected virtual IEnumerator LoadAssetsCoroutine()
        {
            foreach (var assetName in AssetNames)
            {
                // Names already in the cache are skipped, whether a sync request loaded them or
                // they appear twice in AssetNames.
                if (!LoadedItems.ContainsKey(assetName))
                {
                    var request = AssetBundle.LoadAssetAsync<T>(assetName);
                    yield return request;
                    var result = (T)request.asset;
                    LoadedItems[assetName] = result;
                }
            }

            LoadCoroutine = null;
            HasFinished = true;
        }
    }
}
