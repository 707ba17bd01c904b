using System.Collections;
using UnityEngine;

namespace AssetBundleControl.AssetBundleLoaders
{
    /// <summary>
    /// Loads one asset bundle on its own object; the waiter polls IsDone, then reads AssetBundle.
    /// </summary>
    public abstract class BaseAsyncAssetBundleLoader : MonoBehaviour
    {
        public AssetBundle AssetBundle { get; private set; }
        public bool IsDone { get; private set; }

        public void Load(string path)
        {
            StartCoroutine(LoadCoroutine(path));
        }

        protected abstract IEnumerator LoadCoroutine(string path);

        protected void EndLoadCoroutine(AssetBundle assetBundle)
        {
            AssetBundle = assetBundle;
            IsDone = true;
        }
    }
}
