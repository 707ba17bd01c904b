/*
 * Creates an empty, named scene object to host the loader for one asset bundle, parented under the
 * aux loader singleton. The name comes from the last path segment, so "bundles/ui/menu" yields
 * "--menu loader--".
 */
using AssetBundleControl.AssetLoader;
using UnityEngine;

namespace AssetBundleControl
{
    internal static class AssetBundleUtils
    {
        public static GameObject GetAuxLoaderObject(string assetBundlePath)
        {
            string[] splitedPath = assetBundlePath.Split('/');
            string assetBundleName = splitedPath[^1];
            
            GameObject auxLoaderObject = new GameObject()
            {
                name = "--" + assetBundleName + " loader--"
            };
            
            if(AuxAssetLoader.Instance != null)
            {
                Transform auxAssetLoaderTransform = AuxAssetLoader.Instance.transform;
                auxLoaderObject.transform.parent = auxAssetLoaderTransform;
                return auxLoaderObject;
            }

            return null;
        }
    }
}
