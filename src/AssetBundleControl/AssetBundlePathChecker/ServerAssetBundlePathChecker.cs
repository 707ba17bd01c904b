using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public class ServerAssetBundlePathChecker : IAssetBundleChecker
    {
        private readonly string assetBundleUri;

        public ServerAssetBundlePathChecker(string assetBundleUri)
        {
            this.assetBundleUri = assetBundleUri;
        }

    }
}
