/*
 * Reads a manifest's lines straight from the local file system for the base inspector, which is
 * built from the bundle path.
 */
using System.IO;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    internal class LocalAssetBundleObjectInspector : global::AssetBundleControl.AssetBundleObjectInspector.BaseAssetBundleObjectInspector
    {
        public LocalAssetBundleObjectInspector(string assetBundlePath) :
            base(assetBundlePath)
        {

        }

        protected override string[] ReadLines(string manifestPath) 
        {
            // A missing or unreadable manifest file throws here instead of returning an empty
            // array.
            return File.ReadAllLines(manifestPath);
        }
    }
}
