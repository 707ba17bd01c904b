// Stand-in for the Unity engine: AssetBundle, here a zip archive whose entries are its assets by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> loaded = new();

        private readonly Dictionary<string, byte[]> entries = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<(string, Type), Object> assets = new();

        private AssetBundle() { }

        // Null (with an error logged) for a file that is no zip or a bundle of the same name already loaded, as in Unity.
        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            if (loaded.Any(b => b.name == name))
            {
                Debug.LogError($"The AssetBundle '{name}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { name = name };
            try
            {
                using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
                foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    using var stream = new MemoryStream();
                    entry.Open().CopyTo(stream);
                    bundle.entries[Path.GetFileNameWithoutExtension(entry.Name)] = stream.ToArray();
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError($"Failed to read data for the AssetBundle '{name}'.");
                return null;
            }
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (File.Exists(path)) return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
            Debug.LogError($"Unable to open archive file: {path}");
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
            new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), readyFrame = Time.frameCount + 1 };

        // Texture2D and Sprite assets are made from the entry's bytes and named after it; one object per asset.
        public T LoadAsset<T>(string name) where T : Object
        {
            var id = (name.ToLowerInvariant(), typeof(T));
            if (!assets.TryGetValue(id, out var asset) && entries.TryGetValue(name, out var data))
            {
                var key = entries.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                if (typeof(T) == typeof(Sprite)) asset = Sprite.FromBytes(key, data);
                else if (typeof(T).IsAssignableFrom(typeof(Texture2D))) asset = new Texture2D(key, data);
                if (asset != null) assets[id] = asset;
            }
            return asset as T;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object =>
            new AssetBundleRequest { asset = LoadAsset<T>(name), readyFrame = Time.frameCount + 1 };

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var asset in assets.Values) asset.destroyed = true;
            loaded.Remove(this);
            destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
