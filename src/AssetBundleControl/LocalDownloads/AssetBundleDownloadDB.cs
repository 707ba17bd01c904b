/*
 * Inspector-edited list of bundle URLs on one server. Each relative URL is joined to the server
 * base plus the platform folder, with the signature added as a query when one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace AssetBundleControl.LocalDownloads
{
    [CreateAssetMenu(fileName = "New Downloads DB", menuName = "ScriptableObjects/Downloads/DB")]
    public class AssetBundleDownloadDB : BaseUrlDownloadDB
    {
        [SerializeField]
        private string serverUrl = "http://assets-server.example:8001/";

        [SerializeField, TextArea(1, 10)]
        private string signature = string.Empty;

        [SerializeField]
        private List<string> relativeUrlsToDownload = new List<string>();
        private const string ANDROID = "Android";
        private const string WINDOWS = "StandaloneWindows64";
        private const string IOS = "iOS";

        /// <summary>
        /// Runs in the editor when the asset is changed. It sends one existence check per URL and
        /// logs a warning for each URL that is missing.
        /// </summary>
        private void OnValidate()
        {
            foreach (var url in UrlsToDownload()) 
            {
                if (!HttpRequestUtils.CheckIfRemoteFileExists(url)) 
                {
                    Debug.LogWarning(name + " - URL "+url + " does not exist");
                }
            }
        }

        public override List<string> UrlsToDownload()
        {
            // Determinar la carpeta específica para la plataforma
            System.Uri baseUri = new System.Uri(serverUrl);
            // Unlike BuiltDirectoryFunctions, this handles only Android, the Windows player or
            // editor, and iPhone. Any other platform logs an error and gets an empty list.
            if (Application.platform == RuntimePlatform.Android)
            {
                // The folder name has no trailing slash. Uri resolution appends it when serverUrl
                // ends in a slash, and otherwise replaces the last segment of serverUrl.
                baseUri = new System.Uri(baseUri, ANDROID);
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                baseUri = new System.Uri(baseUri, WINDOWS);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                baseUri = new System.Uri(baseUri, IOS);
            }
            else
            {
                Debug.LogError("AssetBundleDownloadDB -- Plataforma no soportada");
                return new List<string>();
            }

            // Construir las URLs de los archivos dependiendo de la plataforma
            var urlsPath = new List<string>();
            foreach (var relativeUrl in relativeUrlsToDownload)
            {
                // The slash is added by hand, so folder Android and relative path ui/a give
                // .../Android/ui/a.
                var fullPath = $"{baseUri}/{relativeUrl}";
                if (!string.IsNullOrEmpty(signature)) 
                {
                    fullPath += $"?{signature}";
                }
                urlsPath.Add(fullPath);
            }
            return urlsPath;
        }
    }
}
