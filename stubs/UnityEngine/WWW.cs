// Stand-in for UnityEngine.WWW: reads file:// paths and http:// URLs (HttpClient) in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Downloads kept for LoadFromCacheOrDownload live only in this process's memory, keyed by
        /// URL and version. Unity's cache is on disk and survives restarts.
        /// </summary>
        static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool done;
        bool seen;
        float prog;
        byte[] data;
        string err;

        public WWW(string url) : this(url, null) { }

        WWW(string url, string cacheKey)
        {
            this.url = url;
            if (cacheKey != null) { lock (cache) cache.TryGetValue(cacheKey, out data); }
            if (data != null) { prog = 1f; done = true; }
            else Task.Run(() => Fetch(cacheKey));
        }

        public string url { get; private set; }
        // The end of a read shows from the poll after the one that first finds it, as Unity updates a
        // request between frames, so the last progress read before isDone is the final one.
        public bool isDone { get { if (done && !seen) { seen = true; return false; } return done; } }
        public float progress { get { return prog; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, url + "#" + version);
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        public void Dispose() { cts.Cancel(); }

        async Task Fetch(string cacheKey)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) data = await File.ReadAllBytesAsync(uri.LocalPath, cts.Token);
                else
                {
                    using HttpResponseMessage resp = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cts.Token);
                    if (!resp.IsSuccessStatusCode) throw new Exception((int)resp.StatusCode + " " + resp.ReasonPhrase);
                    long len = resp.Content.Headers.ContentLength ?? -1;
                    using Stream s = await resp.Content.ReadAsStreamAsync(cts.Token);
                    MemoryStream ms = new MemoryStream();
                    byte[] buf = new byte[8192];
                    int n;
                    while ((n = await s.ReadAsync(buf, cts.Token)) > 0)
                    {
                        ms.Write(buf, 0, n);
                        if (len > 0) prog = (float)ms.Length / len;
                    }
                    data = ms.ToArray();
                }
                if (cacheKey != null) { lock (cache) cache[cacheKey] = data; }
                prog = 1f;
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }
    }
}
