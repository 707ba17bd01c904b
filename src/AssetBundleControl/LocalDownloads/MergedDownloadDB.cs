/*
 * Combines other download databases. UrlsToDownload concatenates their lists in order, keeps
 * duplicates, and returns an empty list when none are set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.LocalDownloads
{
    [CreateAssetMenu(fileName = "New Merged Downloads DB", menuName = "ScriptableObjects/Downloads/Merged DB")]
    public class MergedDownloadDB : BaseUrlDownloadDB
    {
        [SerializeField]
        private List<BaseUrlDownloadDB> urlDBs = new List<BaseUrlDownloadDB>();

        public override List<string> UrlsToDownload()
        {
            var urls = new List<string>(); 
            foreach (var urlDB in urlDBs) 
            {
                // A null entry in urlDBs throws a NullReferenceException here.
                urls.AddRange(urlDB.UrlsToDownload());
            }
            return urls;
        }
    }
}
