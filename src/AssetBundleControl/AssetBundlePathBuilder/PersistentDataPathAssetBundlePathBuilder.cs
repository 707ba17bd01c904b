/*
 * Builds the path of a downloaded bundle under persistentDataPath: an AssetsJuego folder, then the
 * current platform's folder name, then the given relative path.
 */
using System.IO;
using UnityEngine;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    public class PersistentDataPathAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        public string GetPath(string assetBundlePath)
        {
            var persistent = Application.persistentDataPath;
            var buildName = BuiltDirectoryFunctions.GetCurrentBuildDirName();
            return Path.Combine(persistent, "AssetsJuego", buildName, assetBundlePath);
        }
    }
}
