// Stand-in for Unity's web requests (not the real engine): a GET sent through HttpClient, which
// takes its proxy from the standard http_proxy setting. The request completes before
// SendWebRequest returns.
using System;
using System.Net.Http;
using System.Web;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        readonly string url;

        public UnityWebRequest(string url) => this.url = url;

        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        /// <summary>
        /// Unity's escaping: a space becomes "+".
        /// </summary>
        public static string EscapeURL(string s) => HttpUtility.UrlEncode(s);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                using HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
                int status = (int)response.StatusCode;
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (downloadHandler != null) downloadHandler.text = body;
                if (status >= 400) error = "HTTP/1.1 " + status + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
