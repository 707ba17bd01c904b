using System.Collections;

namespace AssetBundleControl.AssetBundleLoaders
{
    /// <summary>
    /// Loads a bundle by its subpath through AssetBundleManager, which downloads it once.
    /// </summary>
    internal class ServerAssetBundleLoader : BaseAsyncAssetBundleLoader
    {
        protected override IEnumerator LoadCoroutine(string path)
        {
            yield return AssetBundleManager.Instance.DownloadAssetBundle(path);
            EndLoadCoroutine(AssetBundleManager.Instance.GetAssetBundle(path));
        }
    }
}
