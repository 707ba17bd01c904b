/*
 * A yes-or-no test; a false Check makes the frame source skip loading.
 */
namespace AssetBundleControl.AssetBundlePathChecker
{
    public interface IAssetBundleChecker
    {
        bool Check();
    }
}
