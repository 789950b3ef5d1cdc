// Stand-in for UnityEngine's WWW and WWWForm: real HTTP through one HttpClient, optionally via WWW.ProxyAddress (the Unity engine is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Each WWW sends its request when it is constructed, on a shared HttpClient that is rebuilt
    /// whenever ProxyAddress changes. Results show only after FrameStep marks answered requests as
    /// done, so until then error reads null and bytes and text read empty. WWWForm url-encodes its
    /// fields into the POST body and supplies the matching Content-Type header.
    /// </summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    // A CustomYieldInstruction: a coroutine that yields it waits until isDone.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        // When set (e.g. "http://127.0.0.1:8090"), every request goes through this proxy.
        public static string ProxyAddress = Environment.GetEnvironmentVariable("UNITY_WWW_PROXY");

        static HttpClient client;
        static string clientProxy;
        static readonly object gate = new object();
        static readonly List<WWW> pending = new List<WWW>();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool answered; // set on the request's thread
        bool done;              // set only at a frame step, as Unity updates a WWW between frames
        string errorText;
        byte[] body;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            pending.Add(this);
            Send(postData, headers);
        }

        static HttpClient Client
        {
            get
            {
                lock (gate)
                {
                    string proxy = string.IsNullOrEmpty(ProxyAddress) ? null : ProxyAddress;
                    if (client == null || clientProxy != proxy)
                    {
                        HttpClientHandler handler = new HttpClientHandler();
                        if (proxy != null)
                        {
                            handler.Proxy = new WebProxy(proxy);
                            handler.UseProxy = true;
                        }
                        else
                        {
                            handler.UseProxy = false;
                        }
                        client = new HttpClient(handler);
                        clientProxy = proxy;
                    }
                    return client;
                }
            }
        }

        // A Task, not async void: the request runs on its own, outside the caller's context.
        async System.Threading.Tasks.Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    body = bytes;
                    if (!response.IsSuccessStatusCode)
                    {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
            answered = true;
        }

        // Called by the frame step before any script runs: requests answered since the last step
        // become done, so a request is never done in the frame that made it.
        internal static void FrameStep()
        {
            foreach (WWW w in pending.FindAll(w => w.answered))
            {
                w.done = true;
                pending.Remove(w);
            }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return done && body != null ? body : new byte[0]; }
        }

        public string text
        {
            get { return done && body != null ? Encoding.UTF8.GetString(body) : ""; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImageSize(bytes);
        }

        internal static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        }

        public void Dispose()
        {
            if (!done)
            {
                cancel.Cancel();
            }
        }
    }
}
