/*
 * Runs DownloadMgr and SimpleDownloader against a local HttpListener server, so results, retries
 * and request counts can be checked without a network. StartMgr points every platform's server URL
 * at the test server and allows two retries. DownloadMgr work only advances when the test calls
 * Update, which Frames does on each poll. Callbacks fill collections that the assertions read once
 * Frames reports done.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Horizon.Net;
using Xunit;

public class NetTests
{
    // Serves a temp folder on 127.0.0.1 (404 for other names), counts requests; stops on Dispose or after a minute.
    sealed class FileServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string dir = Directory.CreateTempSubdirectory().FullName;
        public readonly ConcurrentDictionary<string, int> Hits = new ConcurrentDictionary<string, int>();
        public readonly string Url;

        public FileServer()
        {
            // Port 0 lets the OS pick a free loopback port; the probe is stopped so HttpListener
            // can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Path.Combine(dir, "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(dir, "big.bin"), new byte[300000]);
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
            Task.Delay(60000).ContinueWith(_ => listener.Abort());
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                // Aborting the listener makes GetContextAsync throw, which ends the loop.
                try { c = await listener.GetContextAsync(); } catch { return; }
                string name = c.Request.Url.AbsolutePath.TrimStart('/'), path = Path.Combine(dir, name);
                // Requests are counted before the file check, so 404s count too, which is how
                // retries are measured.
                Hits.AddOrUpdate(name, 1, (k, n) => n + 1);
                // The delay on slow names keeps a request open long enough for Shutdown to catch
                // it.
                if (name.StartsWith("slow")) await Task.Delay(500);
                if (File.Exists(path)) c.Response.OutputStream.Write(File.ReadAllBytes(path));
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }
        }

        public void Dispose() { listener.Abort(); Directory.Delete(dir, true); }
    }

    static DownloadMgr StartMgr(FileServer srv, DownloadTaskType type)
    {
        DownloadMgr mgr = new DownloadMgr();
        // Two retries mean a missing file is requested three times: one try plus two retries.
        mgr.Start(new DownloadMgrConfig { type = type, download_retry_count = 2, iphone_res_server_url = srv.Url,
            android_res_server_url = srv.Url, mac_res_server_url = srv.Url });
        return mgr;
    }

    // One frame every 10 ms until done (at most 10 s).
    static async Task Frames(Func<bool> done, Action frame)
    {
        for (int i = 0; i < 1000 && !done(); i++) { frame(); await Task.Delay(10); }
        Assert.True(done());
    }

    [Theory]
    [InlineData(DownloadTaskType.HttpDownload, "Http Download Task Exception")]
    [InlineData(DownloadTaskType.WWWDownlad, "404 Not Found")]
    public async Task EachTaskKindDownloadsAFileAndReportsAMissingFileAfterItsRetries(DownloadTaskType type, string error)
    {
        using FileServer srv = new FileServer();
        DownloadMgr mgr = StartMgr(srv, type);
        ConcurrentQueue<(string, DownloadStatus)> got = new ConcurrentQueue<(string, DownloadStatus)>();
        DownloadFinishCallback cb = (name, st) => got.Enqueue((name, st));
        mgr.Download("a.txt", cb);
        // Two requests for the same name reach the server once, yet both callbacks get the
        // content.
        mgr.Download("a.txt", cb);
        mgr.Download("none.txt", cb);
        await Frames(() => got.Count == 3, mgr.Update);
        Assert.All(got.Where(g => g.Item1 == "a.txt"), g => Assert.Equal("hello", Encoding.UTF8.GetString(g.Item2.result)));
        DownloadStatus miss = got.Single(g => g.Item1 == "none.txt").Item2;
        Assert.Equal(DownloadStatus.ST_ERROR, miss.status);
        // The error text differs by task kind, as the two cases show.
        Assert.Equal(error, miss.error.Message);
        Assert.Equal(1, srv.Hits["a.txt"]);
        Assert.Equal(3, srv.Hits["none.txt"]);
    }

    [Fact]
    public async Task AWWWTaskWithAUrlReportsProgressUpToOne()
    {
        using FileServer srv = new FileServer();
        DownloadMgr mgr = StartMgr(srv, DownloadTaskType.WWWDownlad);
        List<float> progress = new List<float>();
        DownloadStatus st = null;
        // This overload takes the URL itself plus a progress callback.
        mgr.Download("big.bin", srv.Url, (n, s) => st = s, (n, p) => progress.Add(p));
        await Frames(() => st != null, mgr.Update);
        Assert.Equal(DownloadStatus.ST_OK, st.status);
        Assert.Equal(300000, st.result.Length);
        Assert.Equal(1f, progress.Last());
        // Progress never goes down: it equals its own sorted copy.
        Assert.Equal(progress.OrderBy(p => p), progress);
    }

    [Fact]
    public async Task ShutdownCancelsARunningHttpTask()
    {
        using FileServer srv = new FileServer();
        DownloadMgr mgr = StartMgr(srv, DownloadTaskType.HttpDownload);
        DownloadStatus st = null;
        mgr.Download("slow.txt", (n, s) => st = s);
        // Shutdown right after queueing, while the slow response is held back, reports ST_CANCEL
        // rather than a result.
        mgr.Shutdown();
        await Frames(() => st != null, mgr.Update);
        Assert.Equal(DownloadStatus.ST_CANCEL, st.status);
    }

    [Fact]
    public async Task SimpleDownloaderDownloadsAFullUrl()
    {
        using FileServer srv = new FileServer();
        DownloadStatus st = null;
        // An empty URL gets a null return.
        Assert.Null(SimpleDownloader.Download("", (n, s) => st = s));
        SimpleDownloader.Download(srv.Url + "/a.txt", (n, s) => st = s);
        // No Update pump is passed, because SimpleDownloader finishes on its own.
        await Frames(() => st != null, () => { });
        Assert.Equal("hello", Encoding.UTF8.GetString(st.result));
    }
}
