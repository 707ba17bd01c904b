/*
 * Base for assets that supply the list of URLs AssetDownloadManager downloads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.LocalDownloads
{
    public abstract class BaseUrlDownloadDB : ScriptableObject
    {
        public abstract List<string> UrlsToDownload();
    }
}
