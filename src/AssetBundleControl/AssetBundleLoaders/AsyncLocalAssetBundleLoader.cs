/*
 * Loads an asset bundle from a local file inside a coroutine and hands the loaded bundle to the
 * base loader's EndLoadCoroutine once Unity finishes the request. When the AssetBundleLoadVerbose
 * debug setting is on, it also logs when loading starts and how long it took.
 */
using AssetBundleControl.GameBehaviour.GeneralDebug;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AssetBundleControl.AssetBundleLoaders
{
    internal class AsyncLocalAssetBundleLoader : BaseAsyncAssetBundleLoader
    {
        protected override IEnumerator LoadCoroutine(string path)
        {
            Stopwatch watch = null;
            var verbose = DebugSettings.Instance.AssetBundleLoadVerbose;
            if (verbose)
            {
                watch = new Stopwatch();
                Debug.Log($"Start loading from file {path}...");
                watch.Start();
            }

            var request = AssetBundle.LoadFromFileAsync(path);
            yield return request;
            if (verbose && watch != null)
            {
                watch.Stop();
                // Milliseconds divided by 1000f give seconds, so 1500 ms is logged as 1.5s.
                Debug.Log($"File {path} loaded. Time ellapsed {(watch.ElapsedMilliseconds) / 1000f}s...");
            }

            EndLoadCoroutine(request.assetBundle);
        }
    }
}
