/*
 * A plain value type grouping a bundle's name, build label, version number, Hash128 content hash
 * and CRC checksum.
 */
using System;
using UnityEngine;

namespace AssetBundleControl.AssetBundleLoaders
{
    public struct AssetBundleVersionData
    {
        public string Name { get; set; }
        public string Build { get; set; }

        public uint Version { get; set; }
        public Hash128 Hash { get; set; }
        public uint CRC { get; set; }
    }
}
