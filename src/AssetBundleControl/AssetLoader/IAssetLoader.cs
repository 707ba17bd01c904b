/*
 * Loads one asset of type T by name from an asset bundle.
 */
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    public interface IAssetLoader<T> where T : UnityEngine.Object
    {
        T LoadAsset(AssetBundle assetBundle, string assetName);
    }
}
