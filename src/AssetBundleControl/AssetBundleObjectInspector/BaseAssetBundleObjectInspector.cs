/*
 * Lists the asset names stored in a bundle by reading the text manifest beside it, whose path is
 * the bundle path plus ".manifest". Subclasses supply ReadLines to fetch that text from disk or a
 * server. GetAssetNames skips lines up to the one containing "Assets:". It then yields each
 * following line that contains "- ", with every "- " removed, and stops at the first line without
 * it.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Assets.Scripts.AssetBundleControl.AssetBundleObjectInspector;
using UnityEngine;

namespace AssetBundleControl.AssetBundleObjectInspector
{
    public abstract class BaseAssetBundleObjectInspector : IAssetBundleObjectInspector
    {
        private const string ASSET_HEADER = "Assets:";
        private const string MANIFEST_EXT  = "manifest";

        private readonly string assetBundlePath;
        protected abstract string[] ReadLines(string manifestPath);
        
        public BaseAssetBundleObjectInspector(string assetBundlePath)
        {
            this.assetBundlePath  = assetBundlePath;
        }

        /// <summary>
        /// Because this is an iterator, the manifest is read only when enumeration starts, and
        /// again on each new enumeration. A manifest without the header yields nothing.
        /// </summary>
        public IEnumerable<string> GetAssetNames()
        {
            var manifestPath = assetBundlePath + "." + MANIFEST_EXT;
            var lines = ReadLines(manifestPath);
            var startRead = false;
            foreach (var line in lines)
            {
                if (!startRead)
                {
                    startRead = line.Contains(ASSET_HEADER);
                    continue;
                } 

                var elementoAssetBundle = line.Contains("- ");
                if (!elementoAssetBundle)
                {
                    // The asset list ends at the next section, such as the dependencies.
                    break;
                }

                var asset = line.Replace("- ", "");
                yield return asset;
            }
        }
    }
}
