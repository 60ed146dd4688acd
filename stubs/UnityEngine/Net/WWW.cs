// Stand-in for the Unity engine's WWW and WWWForm: a real GET (or POST with a body) over HttpClient on
// the thread pool, file:// read from disk; a coroutine yielding on it waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpTransfer transfer;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var sent = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase);
            if (postData != null && !sent.ContainsKey("Content-Type")) sent["Content-Type"] = "application/x-www-form-urlencoded";
            transfer = HttpTransfer.Start(url, postData == null ? "GET" : "POST", postData, sent, null, null);
        }

        public override bool keepWaiting { get { return !transfer.done; } }
        public bool isDone { get { return transfer.done; } }
        public float progress { get { return transfer.done ? 1f : transfer.progress; } }
        public byte[] bytes { get { return transfer.done ? transfer.body : new byte[0]; } }
        public string text { get { return transfer.done ? HttpTransfer.Text(transfer.body) : ""; } }
        public Dictionary<string, string> responseHeaders
        {
            get { return transfer.done ? new Dictionary<string, string>(transfer.responseHeaders) : new Dictionary<string, string>(); }
        }

        /// <summary>Null on success; the system error, or "code reason" for an HTTP status of 400 and above.</summary>
        public string error
        {
            get
            {
                if (!transfer.done) return null;
                if (transfer.networkError != null) return transfer.networkError;
                return transfer.status >= 400 ? transfer.status + " " + transfer.reason : null;
            }
        }

        public void Dispose() { transfer.Cancel(); }

        /// <summary>UTF-8 percent-encoding with spaces as '+'.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        class Field { public string name, fileName, mimeType; public byte[] value; }
        readonly List<Field> fields = new List<Field>();
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
        bool multipart;

        public void AddField(string fieldName, string value) { fields.Add(new Field { name = fieldName, value = Encoding.UTF8.GetBytes(value ?? "") }); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            fields.Add(new Field { name = fieldName, value = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };
            }
        }

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                Action<string> write = s => { var b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!multipart)
                    {
                        write((i > 0 ? "&" : "") + WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    write(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType + "\r\n\r\n" : "\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
                    body.Write(f.value, 0, f.value.Length);
                    write("\r\n");
                }
                if (multipart) write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }
}
