/*
 * Lists the names of the assets in an asset bundle.
 */
using System.Collections.Generic;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    public interface IAssetBundleObjectInspector
    {
        IEnumerable<string> GetAssetNames();
    }
}
