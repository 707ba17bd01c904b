/*
 * Looks up bundles the manager already holds, returning null for a name not loaded, and builds a
 * GET request that downloads a bundle from the server path the loader factory gives for that name.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl
{
    public partial class AssetBundleManager
    {
        public AssetBundle GetAssetBundle(string bundleName)
        {
            return loadedAssetBundles.TryGetValue(bundleName, out var bundle) ? bundle : null;
        }

        /// <summary>
        /// The address is built from AssetBundleLoaderFactory's serialized server url and signature.
        /// </summary>
        private UnityWebRequest GetWebRequest(string bundleName)
        {
            var url = AssetBundleLoaderFactory.Instance
                .GetAssetBundleLoaderFactory(bundleName, AssetLoadType.Server).Path;
            // The handler's second argument is the CRC, and 0 means Unity skips the CRC check.
            return new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET)
            {
                downloadHandler = new DownloadHandlerAssetBundle(url, 0)
            };
        }
    }
}
