/*
 * Keeps downloaded AssetBundles in a name-keyed cache inside a singleton created on first use, so
 * each bundle is fetched once and then served from memory. DownloadAssetBundle is a coroutine that
 * has to finish before LoadAssetsFromBundle can find the bundle by that name. Unload releases the
 * bundle and removes its entry, so a later download fetches it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl
{
    public partial class AssetBundleManager
    {
        public static AssetBundleManager Instance 
        {
            get 
            {
                if (instance == null) 
                {
                    instance = new AssetBundleManager();
                }
                return instance;
            }
        }

        private static AssetBundleManager instance;
        private readonly Dictionary<string, AssetBundle> loadedAssetBundles;
        /// <summary>
        /// One shared instance is reused by every progress poll, so progress is reported about
        /// every half second of unscaled time.
        /// </summary>
        private readonly WaitForSecondsRealtime wait = new WaitForSecondsRealtime(0.5f);

        private AssetBundleManager()
        {
            loadedAssetBundles = new Dictionary<string, AssetBundle>();
        }

        public IEnumerator DownloadAssetBundle(string bundleName, IProgress<float> progress = null)
        {
            // A cached name costs one frame and no request.
            if (loadedAssetBundles.ContainsKey(bundleName))
            {
                // Already downloaded
                yield return null;
                yield break;
            }

            using var request = GetWebRequest(bundleName);

            // With no progress sink, yielding the operation resumes the coroutine once the request
            // completes.
            if (progress == null)
                yield return request.SendWebRequest();
            else
            {
                request.SendWebRequest();
                while (!request.isDone)
                {
                    progress.Report(request.downloadProgress);
                    yield return wait;
                }
            }

            // On failure nothing is cached, so the same name can be downloaded again later.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Failed to download asset bundle '{bundleName}': {request.error}");
                yield break;
            }

            var bundle = DownloadHandlerAssetBundle.GetContent(request);
            loadedAssetBundles[bundleName] = bundle;
        }

        public bool IsAssetBundleDownloaded(string bundleName)
        {
            return loadedAssetBundles.ContainsKey(bundleName);
        }

        public List<T> LoadAssetsFromBundle<T>(string bundleName, IEnumerable<string> assetNames) where T : UnityEngine.Object
        {
            if (loadedAssetBundles.TryGetValue(bundleName, out var bundle))
            {
                List<T> assets = new List<T>();
                // Entries follow the order of assetNames, so the i-th asset matches the i-th name.
                foreach (var assetName in assetNames)
                {
                    T asset = bundle.LoadAsset<T>(assetName);
                    assets.Add(asset);
                }

                return assets;
            }
            // Null, not an empty list, tells the caller the bundle was never downloaded or has
            // been unloaded.
            return null;
        }

        public void Unload(string bundleName, bool allObjects)
        {
            if (loadedAssetBundles.ContainsKey(bundleName))
            {
                // Passing true for allObjects also destroys assets already loaded from this
                // bundle.
                loadedAssetBundles[bundleName].Unload(allObjects);
                loadedAssetBundles.Remove(bundleName);
            }
        }
    }
}
