// Engine stand-in: UnityWebRequest and its handlers, real HTTP through one shared HttpClient, run as a Task so coroutines can wait on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient client = new(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> responseHeaders = new(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource cancel = new();
        private long received, expected = -1;
        private volatile bool done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; }
        public string method { get; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => done;
        public float downloadProgress => done ? 1f : expected > 0 ? (float)Interlocked.Read(ref received) / expected : 0f;

        public static UnityWebRequest Get(string uri) => new(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Get(Uri uri) => Get(uri.AbsoluteUri);
        public static UnityWebRequest Head(string uri) => new(uri, "HEAD");

        // Posts the string as UTF-8 with the given content type.
        public static UnityWebRequest Post(string uri, string postData, string contentType) => new(uri, "POST")
        {
            downloadHandler = new DownloadHandlerBuffer(),
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)) { contentType = contentType },
        };

        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(Send);
            return operation;
        }

        private async Task Send()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    if (uploadHandler.contentType != null) message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                    message.Headers.ExpectContinue = useHttpContinue;
                }
                using var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                responseCode = (long)response.StatusCode;
                foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                expected = response.Content.Headers.ContentLength ?? -1;
                var body = new MemoryStream();
                await using (var stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                {
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, cancel.Token)) > 0)
                    {
                        body.Write(buffer, 0, n);
                        Interlocked.Add(ref received, n);
                    }
                }
                // As in Unity, the handler gets the body of an error response too.
                downloadHandler?.Receive(body.ToArray());
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = $"HTTP/{response.Version} {responseCode} {response.ReasonPhrase}";
                }
                else
                {
                    result = Result.Success;
                }
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = "Request aborted";
            }
            catch (Exception e)
            {
                result = Result.DataProcessingError;
                error = e.Message;
            }
            done = true;
        }

        // Aborts a running request and releases the handlers.
        public void Dispose()
        {
            // Only the download handler is disposed here; Unity's Dispose by default disposes the
            // upload handler too.
            if (!done) cancel.Cancel();
            downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) => this.request = request;

        public override bool isDone => request.isDone;
        public override float progress => request.downloadProgress;
    }

    public abstract class UploadHandler
    {
        internal byte[] data;
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    // Gets the body of the response.
    public abstract class DownloadHandler : IDisposable
    {
        protected byte[] body;

        public virtual byte[] data => body;
        public string text => body == null ? null : Encoding.UTF8.GetString(body);

        internal virtual void Receive(byte[] data) => body = data;
        public virtual void Dispose() => body = null;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    // Writes the body to the file; the data is not kept in memory.
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;

        public DownloadHandlerFile(string path) => this.path = path;

        public override byte[] data => null;

        internal override void Receive(byte[] data) => File.WriteAllBytes(path, data);
    }

    // The body read as an asset bundle (a zip archive) named after the URL's file.
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string bundleName;
        private AssetBundle bundle;

        /// <summary>
        /// The crc argument is ignored here; in Unity a nonzero crc is checked against the
        /// downloaded bundle, which is not loaded on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) =>
            bundleName = Path.GetFileName(new Uri(url).AbsolutePath);

        public AssetBundle assetBundle => bundle ??= body == null ? null : AssetBundle.FromBytes(body, bundleName);

        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }
}
