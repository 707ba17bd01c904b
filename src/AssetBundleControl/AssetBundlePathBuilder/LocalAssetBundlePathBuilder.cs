/*
 * Builds the on-disk path of a bundle shipped in StreamingAssets: streamingAssetsPath, then the
 * current platform's folder name, then the given relative path.
 */
using System.IO;
using UnityEngine;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    public class LocalAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        public string GetPath(string assetBundlePath)
        {
            var streamingPath = Application.streamingAssetsPath;
            var buildName = BuiltDirectoryFunctions.GetCurrentBuildDirName();
            return Path.Combine(streamingPath, buildName, assetBundlePath);
        }
    }
}
