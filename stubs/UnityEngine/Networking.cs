// Stand-in for Unity's UnityWebRequest. Not Unity: only the members this project calls. The
// request really goes out over HTTP; a coroutine waits on SendWebRequest until it is done.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Complete() { isDone = true; }
    }

    public class DownloadHandler
    {
        public DownloadHandler(byte[] data) { this.data = data; }

        public byte[] data { get; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// HttpClient gives up after its default 100 s, and the request then ends as
        /// ConnectionError; Unity's timeout defaults to 0, which means no limit.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient();
        readonly HttpRequestMessage m_Request;

        UnityWebRequest(HttpMethod method, string url) { m_Request = new HttpRequestMessage(method, url); }

        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler(new byte[0]);

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(HttpMethod.Get, uri); }

        public void SetRequestHeader(string name, string value) { m_Request.Headers.TryAddWithoutValidation(name, value); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await s_Client.SendAsync(m_Request))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler = new DownloadHandler(await response.Content.ReadAsByteArrayAsync());
                        if (response.IsSuccessStatusCode)
                            result = Result.Success;
                        else
                        {
                            result = Result.ProtocolError;
                            error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                        }
                    }
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e.Message;
                }
                operation.Complete();
            });
            return operation;
        }

        public void Dispose() { m_Request.Dispose(); }
    }
}
