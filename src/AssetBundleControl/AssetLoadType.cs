/*
 * Where an asset bundle is loaded from: streaming assets, persistent path or server.
 */
namespace AssetBundleControl
{
    public enum AssetLoadType
    {
        StreamingAssets,
        PersistentPath,
        Server
    }
}
