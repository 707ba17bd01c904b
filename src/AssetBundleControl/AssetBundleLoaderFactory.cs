/*
 * Scene singleton that hands out loader factories for asset bundles, choosing one by where the
 * bundle is stored. The first instance to wake claims Instance, and later ones switch themselves
 * off. GetAssetBundleLoaderFactory maps each load type to a factory. Both local types share one
 * factory class with different path builders and pass the debug flag. The server type gets the
 * configured base URL and the signature, and a blank signature is passed as null.
 */
using UnityEngine;

// Disable the warning about obsolete code in this file
#pragma warning disable CS0618 // Type or member is obsolete

namespace AssetBundleControl
{
    public class AssetBundleLoaderFactory : MonoBehaviour
    {
        [Header("Debug")]
        [SerializeField] private bool debug;

        [SerializeField]
        private string serverBaseUrl = "https://assets.example/AssetsJuego/";

        [SerializeField, TextArea(1, 10)]
        private string signature = string.Empty;
        
        public static AssetBundleLoaderFactory Instance { get; private set; }

        private void Awake()
        {
            if (Instance != null)
            {
                // A second instance only disables itself. It is not destroyed, and Instance keeps
                // pointing at the first one.
                enabled = false;
                return;
            }

            Instance = this;
            
            // Outside the editor, debug stays on only in development builds, whatever the
            // inspector value says.
            if (!Application.isEditor && !Debug.isDebugBuild)
            {
                debug = false;
            }
        }


        public AssetBundleAbstractFactories.IAssetBundleLoaderAbstractFactory
            GetAssetBundleLoaderFactory(string assetBundleSubpath, AssetLoadType assetLoadType)
        {
            switch (assetLoadType)
            {
                case AssetLoadType.StreamingAssets:
                    return new
                        AssetBundleAbstractFactories.LocalAssetBundleAbstractFactory(
                            assetBundleSubpath,
                            new AssetBundlePathBuilder.LocalAssetBundlePathBuilder(),
                            debug);
                case AssetLoadType.PersistentPath:
                    return new
                        AssetBundleAbstractFactories.LocalAssetBundleAbstractFactory(
                            assetBundleSubpath,
                            new AssetBundlePathBuilder.PersistentDataPathAssetBundlePathBuilder(),
                            debug);
                case AssetLoadType.Server:
                    return new
                        AssetBundleAbstractFactories.ServerAssetBundleAbstractFactory(
                            serverBaseUrl,
                            assetBundleSubpath,
                            (!string.IsNullOrEmpty(signature)) ? signature : null);
            }

            // Reached for any enum value that has no case above.
            throw new System.ArgumentException(
                $"No asset load factory for {assetLoadType} asset load type",
                nameof(assetLoadType));
        }
    }
}
