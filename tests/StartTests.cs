using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// A resource server on 127.0.0.1 serving what a test puts in Files, and a data folder whose
/// config points at it. NetWorkConfig reads the config once, so the process has one of each.
/// </summary>
public sealed class TestResourceServer
{
    public static readonly TestResourceServer Instance = new TestResourceServer();

    /// <summary>
    /// Keyed by URL path, such as /PC/Hotfix.dll. Tests add or remove entries to control what the
    /// server returns.
    /// </summary>
    public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
    /// <summary>
    /// Each entry is the path, then " referer=", then the request's referer header. Tests read
    /// these to see which files were fetched.
    /// </summary>
    public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
    public readonly string DataPath = Directory.CreateTempSubdirectory().FullName;
    readonly HttpListener m_Listener = new HttpListener();

    TestResourceServer()
    {
        // The port is probed free just before it is bound here, and the config written below
        // carries the same URL.
        var url = $"http://127.0.0.1:{FreePort()}";
        m_Listener.Prefixes.Add(url + "/");
        m_Listener.Start();
        // Serve runs on the thread pool for the life of the process and is never stopped.
        Task.Run(Serve);
        Directory.CreateDirectory(Path.Combine(DataPath, "Resources", "Config"));
        File.WriteAllText(Path.Combine(DataPath, "Resources", "Config", "PublishToolDataObject.json"),
            $"{{\"currentSelectIndex\": 0, \"dataList\": [{{\"Name\": \"test\", \"ResServerUrl\": \"{url}\"}}]}}");
    }

    public static int FreePort()
    {
        // Port 0 makes the OS pick a free port, which is read back and then released so the
        // listener can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    async Task Serve()
    {
        while (true)
        {
            var context = await m_Listener.GetContextAsync();
            var path = context.Request.Url.AbsolutePath;
            // The request is recorded before the lookup, so paths that get a 404 are recorded too.
            Requests.Enqueue(path + " referer=" + context.Request.Headers["referer"]);
            if (Files.TryGetValue(path, out var body))
                await context.Response.OutputStream.WriteAsync(body);
            else
                context.Response.StatusCode = 404;
            // Closing sends the response; on a 404 no body has been written.
            context.Response.Close();
        }
    }
}

public class StartTests : EngineTest
{
    static readonly TestResourceServer Server = TestResourceServer.Instance;
    readonly string m_HotfixPath;
    readonly byte[] m_OnlineDll = RandomBytes(3000);
    readonly byte[] m_OnlinePdb = RandomBytes(700);

    public StartTests()
    {
        var scratch = Directory.CreateTempSubdirectory().FullName;
        // The data path stays on the server's folder so the config stays reachable. The other
        // folders are new for each test, so no hot-fix survives from an earlier test.
        Application.dataPath = Server.DataPath;
        Application.streamingAssetsPath = Path.Combine(scratch, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(scratch, "Persistent");
        Application.version = "1.0.0";
        m_HotfixPath = PathHelper.AppHotfixResPath;
        // Each test is a new start of the game, with a new update manager.
        typeof(UpdateDllManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        EngineHost.RunInitializeOnLoadMethods(typeof(App).Assembly);
        Server.Requests.Clear();
        // Files is shared across tests, so each entry a test may change or remove is set again
        // here before every test.
        Server.Files["/PC/version.txt"] = Encoding.UTF8.GetBytes("1.0.0.7");
        Server.Files["/PC/Hotfix.dll"] = m_OnlineDll;
        Server.Files["/PC/Hotfix.pdb"] = m_OnlinePdb;
    }

    static byte[] RandomBytes(int count)
    {
        var bytes = new byte[count];
        Random.Shared.NextBytes(bytes);
        return bytes;
    }

    // A hot-fix from an earlier start, of the given version; returns the bytes of the dll and pdb.
    byte[] LocalHotfix(string version)
    {
        // The same bytes go into both files, so either file can be compared against the returned
        // array.
        var local = RandomBytes(100);
        Directory.CreateDirectory(m_HotfixPath);
        File.WriteAllText(m_HotfixPath + "version.txt", version);
        File.WriteAllBytes(m_HotfixPath + "Hotfix.dll", local);
        File.WriteAllBytes(m_HotfixPath + "Hotfix.pdb", local);
        return local;
    }

    [Fact]
    public void StartDownloadsTheNewHotfixAndLoadsItIntoTheDomain()
    {
        var app = New("App").AddComponent<App>();

        // Waiting on the AppDomain covers every path in these tests, whether a download happened
        // or not.
        Assert.True(FramesUntil(() => app.AppDomain != null));
        Assert.Same(app, App.Instance);
        Assert.Equal(m_OnlineDll, File.ReadAllBytes(m_HotfixPath + "Hotfix.dll"));
        Assert.Equal(m_OnlinePdb, File.ReadAllBytes(m_HotfixPath + "Hotfix.pdb"));
        Assert.Equal("1.0.0.7", File.ReadAllText(m_HotfixPath + "version.txt"));
        Assert.True(UpdateDllManager.Instance.IsNeedDllUpdate);
        Assert.Contains(typeof(Convert).GetMethod("ToInt32", new[] { typeof(double) }), app.AppDomain.RedirectMap.Keys);
        // Every request, meaning the version check and both downloads, must carry the configured
        // referer.
        Assert.All(Server.Requests, request => Assert.EndsWith("referer=" + NetWorkConfig.Referer, request));
    }

    [Theory]
    [InlineData("1.0.0", false, "1.0.0.7")]
    [InlineData("1.1.0", true, "1.1.0.7")]
    public void TheLocalVersionDecidesWhetherToDownload(string appVersion, bool downloads, string versionAfter)
    {
        Application.version = appVersion;
        var localDll = LocalHotfix("1.0.0.7");
        var app = New("App").AddComponent<App>();

        Assert.True(FramesUntil(() => app.AppDomain != null));
        Assert.Equal(downloads, UpdateDllManager.Instance.IsNeedDllUpdate);
        Assert.Equal(downloads ? m_OnlineDll : localDll, File.ReadAllBytes(m_HotfixPath + "Hotfix.dll"));
        Assert.Equal(downloads, Server.Requests.Any(r => r.StartsWith("/PC/Hotfix.dll")));
        Assert.Equal(versionAfter, File.ReadAllText(m_HotfixPath + "version.txt"));
    }

    [Fact]
    public void AFailedDownloadKeepsTheLocalVersionSoTheNextStartDownloadsAgain()
    {
        var localPdb = LocalHotfix("1.0.0.5");
        // Without the pdb, its download answers 404 while the dll download still succeeds.
        Server.Files.TryRemove("/PC/Hotfix.pdb", out _);
        using var log = new ConsoleCapture();
        var app = New("App").AddComponent<App>();

        Assert.True(FramesUntil(() => app.AppDomain != null));
        Assert.Contains("/PC/Hotfix.pdb失败：HTTP/1.1 404", log.ToString());
        // The dll has already been replaced, but the version file stays at 1.0.0.5. The next start
        // therefore still sees an older version and downloads again.
        Assert.Equal(m_OnlineDll, File.ReadAllBytes(m_HotfixPath + "Hotfix.dll"));
        Assert.Equal(localPdb, File.ReadAllBytes(m_HotfixPath + "Hotfix.pdb"));
        Assert.Equal("1.0.0.5", File.ReadAllText(m_HotfixPath + "version.txt"));
    }

    [Fact]
    public void AnUnreachableServerIsLoggedAndTheLocalHotfixLoads()
    {
        var url = NetWorkConfig.ServerVersionUrl;
        // A port that was just freed has no listener, so the version request fails to connect.
        NetWorkConfig.ServerVersionUrl = $"http://127.0.0.1:{TestResourceServer.FreePort()}/PC/version.txt";
        try
        {
            var local = LocalHotfix("1.0.0.5");
            using var log = new ConsoleCapture();
            var app = New("App").AddComponent<App>();

            Assert.True(FramesUntil(() => app.AppDomain != null));
            Assert.Contains("获取服务器版本失败：" + NetWorkConfig.ServerVersionUrl, log.ToString());
            Assert.Equal(local, File.ReadAllBytes(m_HotfixPath + "Hotfix.dll"));
            Assert.Equal("1.0.0.5", File.ReadAllText(m_HotfixPath + "version.txt"));
        }
        finally
        {
            // NetWorkConfig is static and shared by every test, so the real URL is restored even
            // when an assertion fails.
            NetWorkConfig.ServerVersionUrl = url;
        }
    }

    [Fact]
    public void AnEmptyOnlineVersionLoadsTheLocalHotfixWithoutDownloading()
    {
        // An empty body is served for the version file.
        Server.Files["/PC/version.txt"] = new byte[0];
        var local = LocalHotfix("1.0.0.5");
        using var log = new ConsoleCapture();
        var app = New("App").AddComponent<App>();

        Assert.True(FramesUntil(() => app.AppDomain != null));
        Assert.Contains("版本更新中请稍后重试", log.ToString());
        Assert.Equal(local, File.ReadAllBytes(m_HotfixPath + "Hotfix.dll"));
        // Only the version file was requested; splitting at the space drops the referer part of
        // each entry.
        Assert.Equal(new[] { "/PC/version.txt" }, Server.Requests.Select(r => r.Split(' ')[0]));
    }
}
