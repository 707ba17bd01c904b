/*
 * Maps the running platform to the folder name its bundles are built under. The path builders put
 * this name into local paths and URLs.
 */
using UnityEngine;

namespace AssetBundleControl
{
    public static class BuiltDirectoryFunctions 
    {
        public static string GetCurrentBuildDirName() 
        {
            switch (Application.platform) 
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsServer:
                    return "StandaloneWindows64";
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
            }

            // Any other platform, including macOS and Linux players and editors, throws here, so
            // every path builder fails on those platforms too.
            throw new System.InvalidOperationException("No supported built in plaform: "+Application.platform);
        }
    }
}
