// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        UnityWebRequestAsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isDone { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        /// <summary>
        /// Progress here jumps straight from 0 to 1 when the request completes, while Unity reports
        /// partial progress as data moves.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData));
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            var raw = new UploadHandlerRaw(string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(postData));
            raw.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), raw);
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public string GetRequestHeader(string name)
        {
            string v;
            return headers.TryGetValue(name, out v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            if (responseHeaders == null) return null;
            foreach (var kv in responseHeaders)
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }

        public Dictionary<string, string> GetResponseHeaders() { return responseHeaders; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be changed");
            operation = new UnityWebRequestAsyncOperation(this);
            StandIn.Host.Print("[http] " + method + " " + url);
            // Unlike Unity, which connects to the host directly, this stub sends only through the
            // proxy named by the GAME_PROXY environment variable; without it every request fails
            // at once with a ConnectionError.
            string proxy = Environment.GetEnvironmentVariable("GAME_PROXY");
            Task<Reply> task = string.IsNullOrEmpty(proxy)
                ? Task.FromResult(Reply.Fail("Cannot resolve destination host"))
                : Task.Run(() => Send(proxy));
            // The reply is applied at the start of the next frame, and that frame stalls until the
            // task ends; Unity never blocks the main thread and finishes the request whenever the
            // response arrives.
            WebRequests.Add(this, task);
            return operation;
        }

        /// <summary>
        /// Abort does nothing in this stub, so the request still runs to its end; in Unity it stops
        /// the request as soon as possible and it finishes with an error.
        /// </summary>
        public void Abort() { }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        // Runs on a background task; touches nothing the scripts see.
        async Task<Reply> Send(string proxy)
        {
            var request = new HttpRequestMessage();
            CancellationTokenSource cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                request.Method = new HttpMethod(string.IsNullOrEmpty(method) ? kHttpVerbGET : method);
                request.RequestUri = new Uri(url);
                byte[] body = uploadHandler != null ? uploadHandler.data : null;
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    string type = uploadHandler.contentType ?? "application/octet-stream";
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                foreach (var kv in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(kv.Key);
                        request.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                }
                using (HttpResponseMessage response = await WebRequests.Client(proxy).SendAsync(request, cts.Token))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync(cts.Token);
                    var reply = new Reply { code = (long)response.StatusCode, data = data, headers = new Dictionary<string, string>() };
                    foreach (var h in response.Headers) reply.headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) reply.headers[h.Key] = string.Join(", ", h.Value);
                    if (reply.code >= 400)
                    {
                        reply.result = Result.ProtocolError;
                        reply.error = "HTTP/1.1 " + reply.code + " " + response.ReasonPhrase;
                    }
                    else
                    {
                        reply.result = Result.Success;
                    }
                    return reply;
                }
            }
            catch (OperationCanceledException)
            {
                return Reply.Fail("Request timeout");
            }
            catch (Exception)
            {
                return Reply.Fail("Cannot connect to destination host");
            }
            finally
            {
                request.Dispose();
                cts.Dispose();
            }
        }

        // On the main thread, at the start of a frame.
        internal void Complete(Reply reply)
        {
            responseCode = reply.code;
            error = reply.error;
            result = reply.result;
            responseHeaders = reply.headers;
            if (downloadHandler != null) downloadHandler.SetData(reply.data);
            isDone = true;
            operation.Finish();
        }

        internal sealed class Reply
        {
            public long code;
            public byte[] data;
            public string error;
            public Result result;
            public Dictionary<string, string> headers;

            public static Reply Fail(string error)
            {
                return new Reply { error = error, result = Result.ConnectionError };
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; private set; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
    }

    // Requests in flight. At the start of each frame the host waits for them (each ends by its timeout at the
    // latest) and completes them on the main thread, so a request takes one frame of game time.
    static class WebRequests
    {
        static readonly List<KeyValuePair<UnityWebRequest, Task<UnityWebRequest.Reply>>> pending = new List<KeyValuePair<UnityWebRequest, Task<UnityWebRequest.Reply>>>();
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        static bool hooked;

        internal static void Add(UnityWebRequest request, Task<UnityWebRequest.Reply> task)
        {
            if (!hooked)
            {
                Host.BeforeUpdate += CompleteAll;
                hooked = true;
            }
            pending.Add(new KeyValuePair<UnityWebRequest, Task<UnityWebRequest.Reply>>(request, task));
        }

        internal static HttpClient Client(string proxy)
        {
            lock (clients)
            {
                HttpClient client;
                if (!clients.TryGetValue(proxy, out client))
                {
                    var handler = new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true };
                    client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    clients[proxy] = client;
                }
                return client;
            }
        }

        static void CompleteAll()
        {
            if (pending.Count == 0) return;
            var now = pending.ToArray();
            pending.Clear();
            foreach (var p in now)
            {
                p.Value.Wait();
                p.Key.Complete(p.Value.Result);
            }
        }
    }
}
