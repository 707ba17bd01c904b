/*
 * The factory for the subpath and load type, and the list of asset names, are built on first use
 * and cached, so GetNumberOFItems works before Load. Load checks that the bundle exists and waits
 * for the factory's loader to finish. It then keeps the bundle, makes a buffered texture loader
 * over all the names, and destroys the loader's game object. GetItem reads the bundle and the
 * texture loader that only a finished Load sets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleControl;
using AssetBundleControl.AssetBundleAbstractFactories;
using AssetBundleControl.AssetLoader;
using Assets.Scripts.AssetBundleControl.AssetLoader;
using UnityEngine;

namespace Environment.ImageSources
{
    /// <summary>
    /// The frames of one level, read from its asset bundle in asset name order.
    /// </summary>
    [CreateAssetMenu(fileName = "Frame Source", menuName = "ScriptableObjects/Frames/Asset Bundle Source")]
    public class AssetBundleFrameSource : ItemSource<Frame>
    {
        [Header("Asset bundle")]
        [SerializeField] private string assetBundleSubpath;
        [SerializeField] private AssetLoadType assetLoadType = AssetLoadType.PersistentPath;

        [Header("Frames loaded ahead")]
        [SerializeField] private int bufferSize = 10;

        private IAssetBundleLoaderAbstractFactory factory;
        private List<string> assetNames;
        private AssetBundle assetBundle;
        private IAssetLoader<Texture2D> assetLoader;

        public bool IsLoaded => assetBundle != null;

        private IAssetBundleLoaderAbstractFactory Factory => factory ??=
            AssetBundleLoaderFactory.Instance.GetAssetBundleLoaderFactory(assetBundleSubpath, assetLoadType);

        private List<string> AssetNames => assetNames ??= Factory.CreateObjectInspector().GetAssetNames().ToList();

        public override int GetNumberOFItems()
        {
            return AssetNames.Count;
        }

        /// <summary>
        /// Loads the bundle once; the one that plays the frames waits on it before GetItem.
        /// </summary>
        public IEnumerator Load()
        {
            if (IsLoaded)
            {
                // A second call returns at once, so the player can call Load each time the level
                // starts.
                yield break;
            }

            if (!Factory.CreateChecker().Check())
            {
                Debug.LogError($"{name} - Asset bundle not found: {Factory.Path}");
                // On a missing bundle nothing is set, so IsLoaded stays false and the next Load
                // tries again.
                yield break;
            }

            var loader = Factory.LoadAssetBundle();
            yield return new WaitUntil(() => loader.IsDone);
            assetBundle = loader.AssetBundle;
            assetLoader = new BufferedAsyncAssetLoader<Texture2D>(AssetNames, bufferSize);
            Destroy(loader.gameObject);
        }

        public override Frame GetItem(int index)
        {
            return new Frame(assetLoader.LoadAsset(assetBundle, AssetNames[index]));
        }
    }
}
