using System.Net.Http;

namespace Utils
{
    public static class HttpRequestUtils
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sends a HEAD request and waits for it; an unreachable server counts as missing.
        /// </summary>
        public static bool CheckIfRemoteFileExists(string url)
        {
            try
            {
                using var response = client.Send(new HttpRequestMessage(HttpMethod.Head, url));
                return response.IsSuccessStatusCode;
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }
    }
}
