/*
 * Turns an asset bundle path into the path to load from.
 */
namespace AssetBundleControl.AssetBundlePathBuilder
{
    public interface IAssetBundlePathBuilder
    {
        string GetPath(string assetBundlePath);
    }
}
