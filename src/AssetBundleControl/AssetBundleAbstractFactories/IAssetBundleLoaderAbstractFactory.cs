using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundlePathChecker;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    /// <summary>
    /// Makes the parts that find, inspect and load one asset bundle.
    /// </summary>
    public interface IAssetBundleLoaderAbstractFactory
    {
        string Path { get; }
        IAssetBundleChecker CreateChecker();
        IAssetBundleObjectInspector CreateObjectInspector();

        /// <summary>
        /// Starts loading the bundle on a new object under AuxAssetLoader.
        /// </summary>
        BaseAsyncAssetBundleLoader LoadAssetBundle();
    }
}
