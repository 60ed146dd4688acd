// Stand-in for the Unity engine's UnityWebRequest: real requests over HttpClient, finished on the
// thread pool and polled from the player loop (isDone, or a coroutine yielding on the operation).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        HttpTransfer transfer;
        UnityWebRequestAsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null); }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            var headers = new Dictionary<string, string>(requestHeaders);
            if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
            var op = operation;
            var handler = downloadHandler;
            transfer = HttpTransfer.Start(url, method, uploadHandler?.data, headers,
                t => handler?.Receive(t.body), () => PlayerLoop.AtEndOfFrame(op.Complete));
            return operation;
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        public bool isDone { get { return transfer != null && transfer.done; } }
        public bool isNetworkError { get { return isDone && transfer.networkError != null; } }
        public bool isHttpError { get { return isDone && transfer.networkError == null && transfer.status >= 400; } }
        public long responseCode { get { return isDone ? transfer.status : 0; } }
        public float downloadProgress { get { return transfer == null ? -1f : transfer.done ? 1f : transfer.progress; } }

        /// <summary>Null on success; the system error, or the HTTP status line for a status of 400 and above.</summary>
        public string error
        {
            get
            {
                if (isNetworkError) return transfer.networkError;
                if (isHttpError) return "HTTP/1.1 " + transfer.status + " " + transfer.reason;
                return null;
            }
        }

        public void Dispose() { transfer?.Cancel(); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        volatile byte[] received;
        public bool isDone { get { return received != null; } }
        public byte[] data { get { return received; } }
        public string text { get { return HttpTransfer.Text(received); } }
        internal virtual void Receive(byte[] bytes) { received = bytes; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
