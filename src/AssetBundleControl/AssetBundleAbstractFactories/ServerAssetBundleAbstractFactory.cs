/*
 * Builds server bundle parts from two addresses made by the server path builder, one with the
 * signature and one without. The checker gets the signed address, and the ordered inspector gets
 * the unsigned one. Loading goes by subpath through ServerAssetBundleLoader.
 */
using AssetBundleControl.AssetBundleLoaders;
using AssetBundleControl.AssetBundleObjectInspector;
using AssetBundleControl.AssetBundlePathBuilder;
using AssetBundleControl.AssetBundlePathChecker;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;

namespace AssetBundleControl.AssetBundleAbstractFactories
{
    public class ServerAssetBundleAbstractFactory : IAssetBundleLoaderAbstractFactory
    {
        private readonly string assetBundleSubpath;
        private readonly string unsignedPath;

        public ServerAssetBundleAbstractFactory(string serverBaseUrl, string assetBundleSubpath, string signature)
        {
            this.assetBundleSubpath = assetBundleSubpath;
            // The signed address goes to the checker and is exposed as Path.
            Path = new ServerAssetBundlePathBuilder(serverBaseUrl, signature).GetPath(assetBundleSubpath);
            // The same subpath without the signature, kept for the inspector.
            unsignedPath = new ServerAssetBundlePathBuilder(serverBaseUrl).GetPath(assetBundleSubpath);
        }

        public string Path { get; }

        public IAssetBundleChecker CreateChecker()
        {
            return new ServerAssetBundlePathChecker(Path);
        }

        /// <summary>
        /// The inspector adds ".manifest" at the end, so it gets the address without the signature.
        /// </summary>
        public IAssetBundleObjectInspector CreateObjectInspector()
        {
            return new OrderedAssetBundleObjectInspector(new ServerAssetBundleObjectInspector(unsignedPath));
        }

        public BaseAsyncAssetBundleLoader LoadAssetBundle()
        {
            // Keyed and loaded by the subpath rather than by an address, since
            // ServerAssetBundleLoader fetches through AssetBundleManager by subpath.
            var loader = AssetBundleUtils.GetAuxLoaderObject(assetBundleSubpath).AddComponent<ServerAssetBundleLoader>();
            loader.Load(assetBundleSubpath);
            return loader;
        }
    }
}
