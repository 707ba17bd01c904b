// Stand-in for the game's servers on 127.0.0.1: the asset server (files under a folder) and, under api/, the ranking web API.
// Placeholder content, made when missing, in each platform folder Android, StandaloneWindows64 and iOS:
// the level bundles "level1" (4 frames), "level2" (5) and "level3" (6), each with its "<bundle>.manifest";
// the frames are blank 1x1 PNG textures named "<bundle>_000", "<bundle>_001", ...
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        private const string AssetsPath = "AssetsJuego/";
        private static readonly string[] Platforms = { "Android", "StandaloneWindows64", "iOS" };
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg==");

        private readonly string contentFolder;
        private readonly HttpListener listener = new HttpListener();
        private readonly RankingApi rankingApi = new RankingApi();

        public Server(string contentFolder)
        {
            this.contentFolder = contentFolder;
            foreach (var platform in Platforms)
            {
                for (int level = 1; level <= 3; level++)
                {
                    CreateBundle(Path.Combine(contentFolder, platform), "level" + level, level + 3);
                }
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            _ = Listen();
        }

        public string BaseUrl { get; }
        // The game maps this folder name to its local copy of the downloads.
        public string AssetsUrl => BaseUrl + AssetsPath;
        public string ApiUrl => BaseUrl + "api/";

        public void Dispose()
        {
            listener.Close();
        }

        private static void CreateBundle(string folder, string bundle, int frames)
        {
            var bundlePath = Path.Combine(folder, bundle);
            if (File.Exists(bundlePath))
            {
                return;
            }

            Directory.CreateDirectory(folder);
            var names = Enumerable.Range(0, frames).Select(i => $"{bundle}_{i:000}").ToList();
            using (var zip = ZipFile.Open(bundlePath, ZipArchiveMode.Create))
            {
                foreach (var name in names)
                {
                    using var entry = zip.CreateEntry(name + ".png").Open();
                    entry.Write(BlankPng);
                }
            }

            File.WriteAllText(bundlePath + ".manifest",
                "ManifestFileVersion: 0\nAssets:\n" + string.Concat(names.Select(n => $"- {n}\n")) + "Dependencies: []\n");
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = await listener.GetContextAsync();
                    _ = Task.Run(() => Handle(context));
                }
                catch (Exception) when (!listener.IsListening)
                {
                    // Closed by Dispose.
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            try
            {
                if (path.StartsWith("api/"))
                {
                    rankingApi.Handle(context, path.Substring("api/".Length));
                }
                else if (path.StartsWith(AssetsPath))
                {
                    ServeFile(context, Path.Combine(contentFolder, path.Substring(AssetsPath.Length)));
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"GameServer: {path}: {e.Message}");
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static void ServeFile(HttpListenerContext context, string file)
        {
            var response = context.Response;
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }

            var bytes = File.ReadAllBytes(file);
            response.AddHeader("Last-Modified", File.GetLastWriteTimeUtc(file).ToString("R"));
            response.ContentLength64 = bytes.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                response.OutputStream.Write(bytes);
            }
        }
    }
}
