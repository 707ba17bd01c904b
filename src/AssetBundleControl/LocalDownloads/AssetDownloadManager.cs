/*
 * Checks and refreshes local copies, stored under persistentDataPath, of the bundle URLs a
 * download database lists. At Start a coroutine maps each URL to a local path and, where the file
 * exists, sends a HEAD request to see whether the server's Last-Modified time is later than the
 * file's write time. The first missing or newer file ends the walk, and the outcome goes to
 * DifferencesExist, which raises OnDifferencesExist. StartDownload runs the same test per URL but
 * downloads missing or newer files with retries, raising OnProgressReport after each URL and
 * OnDownloadResult when all are done. The static Instance and the IsDownloading flag allow one
 * manager and one download pass at a time.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl.LocalDownloads
{
    public class AssetDownloadManager : MonoBehaviour
    {
        /// <summary>
        /// Number of tries per file in DownloadFromServer. At 0 the retry loop never runs, so a
        /// file that needs downloading lands in neither bag and the pass reports false.
        /// </summary>
        [SerializeField]
        [Range(0, 10)]
        private int maxDownloadAttempts = 5;

        /// <summary>
        /// Replaced at the start of each download pass. Its final count, compared with the URL
        /// count, decides the OnDownloadResult value. Up-to-date files add their URL; fresh
        /// downloads add their local path.
        /// </summary>
        [SerializeField]
        private ConcurrentBag<string> successUrls = new ConcurrentBag<string>();

        /// <summary>
        /// Gets a URL only after every attempt for it has failed; its count appears in the failure
        /// warning.
        /// </summary>
        [SerializeField]
        private ConcurrentBag<string> failedUrls = new ConcurrentBag<string>();

        /// <summary>
        /// Start reads this without a null check, so it must be assigned. Each check and each
        /// download pass asks it for a fresh URL list.
        /// </summary>
        [SerializeField]
        private BaseUrlDownloadDB downloadsDB;

        [SerializeField]
        private bool debug = false;

        /// <summary>
        /// Progress is completedDownloads / numberOfDownloads; for example, 3 of 4 URLs handled
        /// reports 0.75.
        /// </summary>
        private int numberOfDownloads = 0;
        private int completedDownloads = 0;

        /// <summary>
        /// Stays null until the first check finishes.
        /// </summary>
        private bool? differencesExists = null;

        public static AssetDownloadManager Instance { get; private set; }

        public event EventHandler<bool> OnDifferencesExist;
        public event EventHandler<float> OnProgressReport;
        public event EventHandler<bool> OnDownloadResult;

        public bool? DifferencesExist
        {
            get => differencesExists;
            // Raises OnDifferencesExist only when the value changes to true or false; setting the
            // same value again, or null, raises nothing. Because the field starts null, the first
            // finished check always raises the event.
            set
            {
                if (differencesExists == value)
                {
                    return;
                }

                differencesExists = value;
                if (value.HasValue)
                {
                    OnDifferencesExist?.Invoke(this, value.Value);
                }
            }
        }
        /// <summary>
        /// Set by StartDownload and cleared at the end of DownloadAssetBundles, so a second
        /// StartDownload call during a pass does nothing.
        /// </summary>
        private bool IsDownloading { get; set; }

        /// <summary>
        /// A second manager logs a warning and disables itself before Start, so it never runs a
        /// check and Instance keeps pointing at the first manager.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Debug.LogWarning(name + " - There is already an instance of AssetDownloadManager");
                enabled = false;
                return;
            }

            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        private void Start()
        {
            // Enable debug logs only in Development Builds
            if (!Debug.isDebugBuild && !Application.isEditor)
            {
                // Outside the editor, a release build overrides the inspector value and silences
                // every log gated by debug. Error logs in DownloadFromServer are not gated and
                // still appear.
                debug = false;
            }

            // Check for differences at startup
            StartCoroutine(CheckForDifferences());
        }

        /// <summary>
        /// Maps a URL to a file under persistentDataPath using only its decoded path, so the host
        /// and the signature query are dropped. A path /assetsjuego/Android/ui becomes
        /// AssetsJuego/Android/ui, the same layout PersistentDataPathAssetBundlePathBuilder builds.
        /// The replacement is case-sensitive, and for paths without that segment the leading slash
        /// is trimmed instead.
        /// </summary>
        private static string GetLocalFilepath(string url)
        {
            var uri = new System.Uri(url);
            var pathSegments = System.Uri.UnescapeDataString(uri.AbsolutePath).Replace("/assetsjuego/", "AssetsJuego/").TrimStart('/');
            string localFilePath = Path.Combine(Application.persistentDataPath, pathSegments);

            // Asegúrate de que el directorio existe
            string directoryPath = Path.GetDirectoryName(localFilePath);
            // Creating the folder here lets DownloadHandlerFile write the file; it also happens
            // when the caller is only checking.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            return localFilePath;
        }

        /// <summary>
        /// Stops at the first missing or newer file, so it reports only whether any difference
        /// exists, not which files differ.
        /// </summary>
        private IEnumerator CheckForDifferences()
        {
            var urls = downloadsDB.UrlsToDownload();
            numberOfDownloads = urls.Count;
            var differencesExist = false;

            if (debug)
            {
                Debug.Log($"[CheckForDifferences] Number of URLs to check: {numberOfDownloads}");
            }

            foreach (var url in urls)
            {
                string localFilePath = GetLocalFilepath(url);
                if (debug)
                {
                    Debug.Log($"[CheckForDifferences] Checking URL: {url} | Local file path: {localFilePath}");
                }

                if (!File.Exists(localFilePath))
                {
                    if (debug) Debug.Log($"[CheckForDifferences] File does not exist locally: {localFilePath}");
                    differencesExist = true;
                    break;
                }
                else
                {
                    if (debug) Debug.Log($"[CheckForDifferences] File exists locally: {localFilePath}. Checking if server bundle is newer...");
                    var serverBundleChecker = new ServerBundleChecker();
                    // Each HEAD request finishes before the next URL is checked, so checks run one
                    // at a time.
                    yield return StartCoroutine(serverBundleChecker.IsServerBundleNewer(url, localFilePath));
                    if (debug)
                    {
                        Debug.Log($"[CheckForDifferences] Server bundle newer? {serverBundleChecker.IsNewer} for URL: {url}");
                    }
                    if (serverBundleChecker.IsNewer)
                    {
                        differencesExist = true;
                        break;
                    }
                }
            }
            if (debug)
            {
                Debug.Log($"[CheckForDifferences] Differences exist?: {differencesExist}");
            }
            DifferencesExist = differencesExist;
        }

        public void StartDownload()
        {
            if (!IsDownloading)
            {
                if (debug)
                {
                    Debug.Log("[StartDownload] Starting download of all asset bundles.");
                }
                IsDownloading = true;
                StartCoroutine(DownloadAssetBundles());
            }
            else if (debug)
            {
                Debug.Log("[StartDownload] Download already in progress.");
            }
        }

        private class ServerBundleChecker
        {
            /// <summary>
            /// Starts true, so a connection error or a missing Last-Modified header counts as newer
            /// and leads to a download.
            /// </summary>
            public bool IsNewer { get; private set; } = true;

            public IEnumerator IsServerBundleNewer(string url, string localFilePath)
            {
                // Si el archivo local existe, mostramos un mensaje
                if (File.Exists(localFilePath) && Application.isEditor)
                {
                    Debug.Log($"[ServerBundleChecker] Checking if server bundle is newer for: {url}");

                }

                using (var uwrHead = UnityWebRequest.Head(url))
                {
                    yield return uwrHead.SendWebRequest();
                    // Only connection errors skip the header; an HTTP error response still has its
                    // headers read.
                    if (uwrHead.result != UnityWebRequest.Result.ConnectionError)
                    {
                        string lastModifiedString = uwrHead.GetResponseHeader("Last-Modified");
                        if (!string.IsNullOrEmpty(lastModifiedString))
                        {
                            DateTime serverLastModified = DateTime.Parse(lastModifiedString);
                            DateTime localLastModified = File.GetLastWriteTime(localFilePath);
                            // Equal times count as not newer.
                            IsNewer = serverLastModified > localLastModified;

                            if (Application.isEditor)
                            {
                                Debug.Log($"[ServerBundleChecker] Server last modified: {serverLastModified}, Local last modified: {localLastModified}, IsNewer: {IsNewer}");
                            }
                        }
                        else if (Application.isEditor)
                        {
                            Debug.LogWarning($"[ServerBundleChecker] No Last-Modified header for: {url}");
                        }
                    }
                    else if (Application.isEditor)
                    {
                        Debug.LogError($"[ServerBundleChecker] Connection error when checking: {url}");
                    }
                }
            }
        }

        /// <summary>
        /// Handles the URLs one after another. With an empty list both counts are 0, and the pass
        /// reports success.
        /// </summary>
        private IEnumerator DownloadAssetBundles()
        {
            var urls = downloadsDB.UrlsToDownload();
            numberOfDownloads = urls.Count;
            completedDownloads = 0;
            // New bags for each pass keep results from earlier passes out of this one.
            successUrls = new ConcurrentBag<string>();
            failedUrls = new ConcurrentBag<string>();

            if (debug)
            {
                Debug.Log($"[DownloadAssetBundles] Number of URLs to download: {numberOfDownloads}");
            }

            foreach (var url in urls)
            {
                if (debug)
                {
                    Debug.Log($"[DownloadAssetBundles] Downloading/checking asset bundle: {url}");
                }
                yield return StartCoroutine(CheckAndDownloadAssetBundle(url));
            }

            // Success needs one bag entry per URL; for example, 4 URLs with 3 entries reports
            // false.
            if (successUrls.Count == numberOfDownloads)
            {
                if (debug)
                {
                    Debug.Log("[DownloadAssetBundles] All downloads succeeded.");
                }
                OnDownloadResult?.Invoke(this, true);
            }
            else
            {
                if (debug)
                {
                    Debug.LogWarning($"[DownloadAssetBundles] Some downloads failed. Success: {successUrls.Count}, Failed: {failedUrls.Count}");
                }
                OnDownloadResult?.Invoke(this, false);
            }

            IsDownloading = false;
        }

        /// <summary>
        /// Downloads a missing file, or an existing file whose server copy is newer. An up-to-date
        /// file counts as a success without a download.
        /// </summary>
        private IEnumerator CheckAndDownloadAssetBundle(string url)
        {
            string localFilePath = GetLocalFilepath(url);
            if (debug)
            {
                Debug.Log($"[CheckAndDownloadAssetBundle] Checking local file: {localFilePath} for URL: {url}");
            }

            if (!File.Exists(localFilePath))
            {
                if (debug)
                {
                    Debug.Log($"[CheckAndDownloadAssetBundle] File does not exist locally. Downloading from server: {url}");
                }
                yield return StartCoroutine(DownloadFromServer(url, localFilePath));
            }
            else
            {
                if (debug)
                {
                    Debug.Log($"[CheckAndDownloadAssetBundle] File exists locally. Checking if server bundle is newer for: {url}");
                }
                var serverBundleChecker = new ServerBundleChecker();
                yield return StartCoroutine(serverBundleChecker.IsServerBundleNewer(url, localFilePath));

                if (serverBundleChecker.IsNewer)
                {
                    if (debug)
                    {
                        Debug.Log($"[CheckAndDownloadAssetBundle] Server bundle is newer. Downloading: {url}");
                    }
                    yield return StartCoroutine(DownloadFromServer(url, localFilePath));
                }
                else
                {
                    if (debug)
                    {
                        Debug.Log($"[CheckAndDownloadAssetBundle] Local bundle is up to date: {url}");
                    }
                    successUrls.Add(url);
                }
            }

            // Counted for every URL, whether it succeeded or failed, so progress reaches 1 at the
            // end of a pass.
            completedDownloads++;
            if (debug)
            {
                Debug.Log($"[CheckAndDownloadAssetBundle] Downloaded packages: {completedDownloads} / {numberOfDownloads}");
            }
            OnProgressReport?.Invoke(this, (float)completedDownloads / numberOfDownloads);
        }

        private IEnumerator DownloadFromServer(string url, string localFilePath)
        {
            int attempts = 0;
            bool downloadSuccessful = false;

            if (debug)
            {
                Debug.Log($"[DownloadFromServer] Starting download for: {url}");
            }

            while (attempts < maxDownloadAttempts && !downloadSuccessful)
            {
                if (debug)
                {
                    Debug.Log($"[DownloadFromServer] Attempt {attempts + 1} for: {url}");
                }
                using (UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET))
                {
                    // DownloadHandlerFile writes the response body straight to the local path.
                    uwr.downloadHandler = new DownloadHandlerFile(localFilePath);
                    uwr.useHttpContinue = true;

                    yield return uwr.SendWebRequest();

                    if (uwr.result != UnityWebRequest.Result.Success)
                    {
                        // The error body or partial data is not kept as the bundle.
                        File.Delete(localFilePath);
                        Debug.LogError($"[DownloadFromServer] Failed to download asset bundle '{url}': {uwr.error}. Attempt: {attempts + 1}");
                        attempts++;
                        // True only after the final attempt, so the URL enters failedUrls once.
                        if (attempts == maxDownloadAttempts)
                        {
                            Debug.LogError($"[DownloadFromServer] Failed to download asset bundle '{url}'. Max attempts reached");
                            failedUrls.Add(url);
                        }
                        // The two-second wait follows every failure, including the last one,
                        // before the loop tests its condition again.
                        yield return new WaitForSeconds(2); // Esperar antes de reintentar
                    }
                    else
                    {
                        // Ends the loop; the local path, not the URL, goes into successUrls.
                        downloadSuccessful = true;
                        successUrls.Add(localFilePath);
                        if (debug)
                        {
                            Debug.Log($"[DownloadFromServer] Download succeeded: {url}. Local filepath: {localFilePath}");
                            Debug.Log($"[GetLocalFilepath] Local file path: {localFilePath} | Exists: {File.Exists(localFilePath)}");
                        }
                    }
                }
            }
        }
    }
}
