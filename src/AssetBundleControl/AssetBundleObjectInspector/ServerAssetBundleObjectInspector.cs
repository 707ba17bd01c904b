/*
 * Reads a bundle manifest from a server for the base inspector: it fetches the whole response
 * synchronously with WebRequest and splits it on newline characters.
 */
using System.IO;
using System.Net;
using UnityEngine;

namespace AssetBundleControl.AssetBundleObjectInspector
{
    public class ServerAssetBundleObjectInspector : BaseAssetBundleObjectInspector
    {
        public ServerAssetBundleObjectInspector(string assetBundlePath) : base(assetBundlePath)
        {
        }

        protected override string[] ReadLines(string manifestUri)
        {
            // GetResponse blocks the calling thread until the server answers. The using blocks
            // then close the response, the stream and the reader.
            using (var response = WebRequest.Create(manifestUri).GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd().Split('\n');
        }

    }
}
