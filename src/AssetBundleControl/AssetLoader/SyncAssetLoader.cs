/*
 * Loads one named asset of type T from a bundle synchronously, blocking until Unity returns it.
 */
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    internal class SyncAssetLoader<T> : IAssetLoader<T> where T: UnityEngine.Object
    {
        public T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            return assetBundle.LoadAsset<T>(assetName);
        }
    }
}
