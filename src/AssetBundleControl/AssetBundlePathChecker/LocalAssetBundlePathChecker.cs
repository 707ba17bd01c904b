/*
 * Reports whether a bundle file exists at a fixed local path. File.Exists returns false for a
 * missing file, for a directory, and for a null or empty path.
 */
using System.IO;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public class LocalAssetBundlePathChecker : IAssetBundleChecker
    {
        private readonly string assetBundlePath;

        public LocalAssetBundlePathChecker(string assetBundlePath)
        {
            this.assetBundlePath = assetBundlePath;
        }

        public bool Check()
        {
            
            return File.Exists(assetBundlePath);
        }
    }
}
