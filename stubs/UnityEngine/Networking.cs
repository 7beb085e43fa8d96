// Stand-in for UnityEngine.Networking's web requests (Unity is not available here). Requests do
// real HTTP through HttpClient, sent to the server named by env STUB_SERVER: the requested
// address's path and query are kept and its host is replaced. With STUB_SERVER unset a request
// ends in a network error without connecting, and the internet reads as not reachable.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    internal static class NetworkStub
    {
        internal static string Server
        {
            get { return Environment.GetEnvironmentVariable("STUB_SERVER"); }
        }

        internal static bool Reachable
        {
            get { return !string.IsNullOrEmpty(Server); }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The 30-second timeout holds for every request here. A Unity request has no timeout
        /// unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string url;
        readonly string method;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        long responseCode;

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public string error { get; private set; }

        public UnityWebRequest(string url) : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            string server = NetworkStub.Server;
            Uri address;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out address))
            {
                isNetworkError = true;
                error = string.IsNullOrEmpty(server) ? "Cannot resolve destination host" : "Malformed URL";
                operation.done = true;
                return operation;
            }

            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), server.TrimEnd('/') + address.PathAndQuery);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                // Content headers such as Content-Type belong to the body.
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            Task.Run(() => Send(message, operation));
            return operation;
        }

        async Task Send(HttpRequestMessage message, UnityWebRequestAsyncOperation operation)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    responseCode = (long)response.StatusCode;
                    if (isHttpError)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                    if (downloadHandler != null)
                    {
                        downloadHandler.data = body;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host (" + e.Message + ")";
            }
            message.Dispose();
            operation.done = true;
        }

        /// <summary>
        /// Does nothing here, while Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        internal byte[] data;

        public string text
        {
            get { return data == null ? "" : Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // Makes a texture of a received PNG; the stand-in keeps no pixels. It is made on first read, on the main thread.
    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D made;

        /// <summary>
        /// readable is ignored here, and only PNG data gives a texture, while Unity also decodes
        /// JPG data.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture
        {
            get
            {
                if (made == null && data != null && data.Length > 3 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                {
                    made = new Texture2D();
                }
                return made;
            }
        }
    }
}
