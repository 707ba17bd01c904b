/*
 * Reports whether a bundle exists at a fixed server URI by passing that URI to
 * HttpRequestUtils.CheckIfRemoteFileExists each time Check is called.
 */
using UnityEngine.Networking;
using Utils;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public class ServerAssetBundlePathChecker : IAssetBundleChecker
    {
        private readonly string assetBundleUri;

        public ServerAssetBundlePathChecker(string assetBundleUri)
        {
            this.assetBundleUri = assetBundleUri;
        }

        public bool Check()
        {
            return HttpRequestUtils.CheckIfRemoteFileExists(assetBundleUri);
        }
    }
}
