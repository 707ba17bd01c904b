/*
 * Builds a bundle URL from a server base, the current platform's folder and a subpath, and adds
 * the optional signature as the query string.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl.AssetBundlePathBuilder
{
    public class ServerAssetBundlePathBuilder : IAssetBundlePathBuilder
    {
        private readonly string serverUrl;
        private readonly string signature;

        public ServerAssetBundlePathBuilder(string serverUrl, string signature = "")
        {
            this.serverUrl = serverUrl;
            this.signature = signature;
        }

        public string GetPath(string assetBundleSubpath)
        {
            // The trailing slash makes the subpath resolve inside the platform folder; without it,
            // Uri resolution would replace the folder name. A base ending in /bundles/ with
            // subpath ui gives /bundles/Android/ui on Android. A base with no trailing slash of
            // its own loses its last segment in the same way.
            var platformFolder    = BuiltDirectoryFunctions.GetCurrentBuildDirName() + "/";
            var platformPath      = new Uri(new Uri(serverUrl, UriKind.Absolute), platformFolder);
            var assetBundlePath   = new Uri(platformPath, assetBundleSubpath);
            var finalBundleUriStr = assetBundlePath.ToString();
            if (!string.IsNullOrEmpty(signature))
            {
                finalBundleUriStr  += $"?{signature}";
            }
            return finalBundleUriStr;
        }
    }
}
