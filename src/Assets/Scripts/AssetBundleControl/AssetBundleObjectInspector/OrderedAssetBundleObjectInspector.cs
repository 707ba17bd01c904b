/*
 * Decorator over another asset bundle inspector that returns the same asset names in sorted order.
 * It keeps no state besides the wrapped inspector, so each call queries it again and sorts again.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector
{
    public class OrderedAssetBundleObjectInspector : IAssetBundleObjectInspector
    {
        #region Private Attributes
        private readonly IAssetBundleObjectInspector baseAssetBundleInspector;
        #endregion

        #region Constructor
        public OrderedAssetBundleObjectInspector(IAssetBundleObjectInspector baseAssetBundleInspector)
        {
            this.baseAssetBundleInspector = baseAssetBundleInspector;
        }
        #endregion

        #region Interface Methods
        public IEnumerable<string> GetAssetNames()
        {
            // The sort uses the default string comparer, keeps duplicate names and runs only when
            // the caller enumerates the result.
            return baseAssetBundleInspector.GetAssetNames().OrderBy(x => x);
        }
        #endregion
    }
}
