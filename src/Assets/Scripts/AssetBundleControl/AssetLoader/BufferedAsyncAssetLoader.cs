/*
 * Asset loader that prefetches named assets from a bundle in a coroutine while staying only a
 * limited distance ahead of what the caller has consumed. The coroutine moves
 * CurrentDownloadedItemIndex through the names in order, and each LoadAsset call moves
 * CurrentItemIndex forward. Whenever the download index is more than bufferSize ahead, the
 * coroutine waits until the end of the frame. After it has passed every name, it clears
 * LoadCoroutine and sets HasFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AssetBundleControl.AssetLoader
{
    public class BufferedAsyncAssetLoader<T> : global::AssetBundleControl.AssetLoader.AsyncAssetLoader<T> where T : Object
    {
        #region Private Properties
        private readonly int bufferSize;
        private readonly List<string> assetNamesList;
        /// <summary>
        /// One wait object is reused for every pause.
        /// </summary>
        private readonly WaitForEndOfFrame wait;

        /// <summary>
        /// Both indices start at -1, which means nothing has been fetched or consumed yet.
        /// </summary>
        private int CurrentDownloadedItemIndex { get; set; } = -1;
        private int CurrentItemIndex { get; set; } = -1;
        #endregion

        #region Constructor
        public BufferedAsyncAssetLoader(IEnumerable<string> assetNames, int bufferSize = 10)
            : base(assetNames)
        {
            this.bufferSize = bufferSize;
            wait = new WaitForEndOfFrame();
            assetNamesList = new List<string>(assetNames);
        }
        #endregion

        #region Public Methods
        public override T LoadAsset(AssetBundle assetBundle, string assetName)
        {
            CurrentItemIndex++;
            return base.LoadAsset(assetBundle, assetName);
        }
        #endregion

        #region Coroutine
        protected override IEnumerator LoadAssetsCoroutine()
        {
            while (CurrentDownloadedItemIndex < assetNamesList.Count - 1)
            {
                // With bufferSize 10 and nothing consumed (-1), fetching pauses once the download
                // index reaches 10, which is after eleven items.
                while (CurrentDownloadedItemIndex - CurrentItemIndex > bufferSize)
                {
                    yield return wait;
                }

                string assetName = assetNamesList[++CurrentDownloadedItemIndex];

                // A name already in LoadedItems is skipped without a request but still counts
                // toward the download index.
                if (!LoadedItems.ContainsKey(assetName))
                {
                    AssetBundleRequest request = AssetBundle.LoadAssetAsync<T>(assetName);

                    yield return request;

                    T asset = (T)request.asset;
                    LoadedItems[assetName] = asset;
                }
            }
            LoadCoroutine = null;
            HasFinished = true;
        }
        #endregion
    }
}
