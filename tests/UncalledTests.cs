/*
 * Tests program calls that nothing in the game itself makes, each one driven as a real caller
 * would drive it. A background-thread HTTP server on loopback serves fixed files by path and
 * records every request. RunUntil advances engine frames until an asynchronous answer arrives. Png
 * and Chunk build a small valid image for the image download. The other tests check old-save
 * migration, the Java-side call log behind the Android helpers, the tracking login form, and
 * several layout and effect components after they are added.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Prefabs;
using Assets.Scripts;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityUtilities.Android;
using Xunit;

/// <summary>
/// The calls that nothing in the program makes, each called as a caller would call it.
/// </summary>
public class UncalledTests
{
    /// <summary>
    /// A loopback HTTP server: answers each request from its files by path (404 otherwise) and
    /// keeps the request line and body of each.
    /// </summary>
    private sealed class Loopback : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port, and Address reads back the port it chose once
        /// Start has run.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>
        /// The server thread adds requests while the test thread reads them, so the queue has to be
        /// a concurrent one.
        /// </summary>
        public readonly ConcurrentQueue<(string Line, string Body)> Requests = new ConcurrentQueue<(string, string)>();

        public Loopback()
        {
            listener.Start();
            // The thread is a background thread, so a listener that is never stopped cannot keep
            // the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Address
        {
            get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        private void Serve()
        {
            // When Stop closes the listener, the blocked AcceptTcpClient throws, and the catches
            // below then end the thread quietly.
            try
            {
                while (true)
                {
                    // Each connection carries one request, and the reply says "Connection: close",
                    // so clients never reuse a socket.
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        List<byte> head = new List<byte>();
                        // The header is read one byte at a time until the blank line that ends it,
                        // so no body byte is taken by mistake.
                        while (head.Count < 4 || Encoding.ASCII.GetString(head.GetRange(head.Count - 4, 4).ToArray()) != "\r\n\r\n")
                        {
                            head.Add((byte)stream.ReadByte());
                        }
                        string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                        string length = lines.FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
                        // 15 is the length of "Content-Length:", so the rest of that line is the
                        // number. A request with no such header gets an empty body.
                        byte[] body = new byte[length == null ? 0 : int.Parse(length.Substring(15).Trim())];
                        // Read can return fewer bytes than asked for, so the loop keeps reading
                        // until the whole declared body has arrived.
                        for (int read = 0; read < body.Length;)
                        {
                            read += stream.Read(body, read, body.Length - read);
                        }
                        // The request is recorded before the file lookup, so requests that end in
                        // 404 are kept as well.
                        Requests.Enqueue((lines[0], Encoding.UTF8.GetString(body)));
                        string target = lines[0].Split(' ')[1];
                        // The target may be a plain path or, through a proxy, an absolute URL.
                        // Resolving it against a base and taking AbsolutePath drops the host and
                        // query, so "/deal.txt?type=1" looks up "/deal.txt".
                        string path = new Uri(new Uri("http://127.0.0.1/"), target).AbsolutePath;
                        byte[] file;
                        bool found = Files.TryGetValue(path, out file);
                        // A path with no file is answered 404 with an empty body and
                        // "Content-Length: 0".
                        file = file ?? new byte[0];
                        stream.Write(Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                            + "\r\nContent-Length: " + file.Length + "\r\nConnection: close\r\n\r\n"));
                        stream.Write(file);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            // This stops the listener, which also ends Serve through the exception it causes.
            listener.Stop();
        }
    }

    /// <summary>
    /// Runs frames until the condition holds (the network answers in real time).
    /// </summary>
    private static void RunUntil(Func<bool> done)
    {
        // The time limit is 10 seconds of wall clock, because the server answers in real time
        // rather than in engine frames.
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
        {
            Engine.Step(1f / 60f);
            // The short sleep gives the socket thread time to answer between frames.
            Thread.Sleep(5);
        }
        // This checks done once more, so a timeout fails here instead of letting the caller go on
        // with null results.
        Assert.True(done());
    }

    /// <summary>
    /// Builds a minimal PNG of the given size whose pixels are all zero bytes, which is enough for
    /// the engine to decode a texture of that width and height.
    /// </summary>
    private static byte[] Png(int width, int height)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        byte[] header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        // Bit depth 8 and colour type 2 mean 8-bit RGB, which matches the three bytes per pixel
        // written into IDAT below.
        header[8] = 8;
        header[9] = 2;
        Chunk(png, "IHDR", header);
        MemoryStream pixels = new MemoryStream();
        // leaveOpen is true because disposing the zlib stream flushes its last block, and pixels
        // must still be readable afterwards.
        using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            // Each row is one filter byte plus three bytes per pixel. For 48×32 that is 32 × (1 +
            // 144) = 4640 bytes.
            zlib.Write(new byte[height * (1 + width * 3)]);
        }
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    /// <summary>
    /// Writes one PNG chunk: a big-endian length, then the type and data, then a CRC-32 over the
    /// type and data only.
    /// </summary>
    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] number = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
        png.Write(number);
        byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        png.Write(typed);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typed)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                // This is the bitwise form of the standard reflected CRC-32, done eight shifts per
                // byte with no lookup table.
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
        }
        // The final complement finishes the CRC. The same four-byte buffer is reused for it after
        // holding the length.
        BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
        png.Write(number);
    }

    [Fact]
    public void HttpDownloadsTextAndImageAndSendsAGuestLogin()
    {
        Game.Boot();
        using (Loopback server = new Loopback())
        {
            server.Files["/deal.txt"] = Encoding.UTF8.GetBytes("Heart|1_Spade|13");
            server.Files["/card.png"] = Png(48, 32);

            // IsAbsoluteUri ignores the case of the scheme, and it answers false for a relative
            // path or null.
            Assert.True(Http.IsAbsoluteUri("HTTPS://example.org/a"));
            Assert.False(Http.IsAbsoluteUri("/deal.txt"));
            Assert.False(Http.IsAbsoluteUri(null));
            // CreateUrl drops the query that is already on the URL and appends the dictionary's
            // pairs in their order.
            string url = Http.CreateUrl(server.Address + "/deal.txt?old=1", new Dictionary<string, string> { { "type", "1" }, { "day", "20240105" } });
            Assert.Equal(server.Address + "/deal.txt?type=1&day=20240105", url);

            string text = null;
            Exception textError = null;
            // Each download calls back with either an error or a result, and RunUntil polls the
            // captured values.
            Http.DownloadStringAsync(url, (error, content) => { textError = error; text = content; });
            Texture2D image = null;
            Http.DownloadImageAsync(server.Address + "/card.png", (error, texture) => image = texture);
            Exception missing = null;
            Http.DownloadStringAsync(server.Address + "/none.txt", (error, content) => missing = error);
            // GuestLogin has no callback, so its arrival is seen only as a POST in the server's
            // request log.
            Http.GuestLogin(server.Address + "/login", Encoding.UTF8.GetBytes("guest=1"));
            RunUntil(() => text != null && image != null && missing != null && server.Requests.Any(r => r.Line.StartsWith("POST /login ")));

            Assert.Null(textError);
            Assert.Equal("Heart|1_Spade|13", text);
            Assert.Contains(server.Requests, r => r.Line == "GET /deal.txt?type=1&day=20240105 HTTP/1.1");
            Assert.Equal(48, image.width);
            Assert.Equal(32, image.height);
            // A 404 reaches the callback as an exception whose message is the status text from the
            // response line.
            Assert.Equal("404 Not Found", missing.Message);
            Assert.Equal("guest=1", server.Requests.Single(r => r.Line.StartsWith("POST /login ")).Body);
            // After these calls, the main camera has a child named "Http" that holds the Http
            // component.
            Assert.NotNull(Camera.main.transform.Find("Http").GetComponent<Http>());
        }
    }

    [Fact]
    public void OldVersionDataIsMigratedOnceAndSaved()
    {
        Game.Boot();
        // Each run gets its own unique temporary root, so leftover files from earlier runs cannot
        // be migrated.
        string root = Path.Combine(Path.GetTempPath(), "solitaire-old-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "shared_prefs"));
        File.WriteAllText(Path.Combine(root, "shared_prefs", "UserDefault.xml"),
            "<?xml version='1.0' encoding='utf-8'?><map><coins>250</coins><onesuit_game_states_played>12</onesuit_game_states_played>"
            + "<onesuit_game_states_won>5</onesuit_game_states_won><onesuit_game_states_standhighscore>4100</onesuit_game_states_standhighscore>"
            + "<threesuit_game_states_played>7</threesuit_game_states_played><threesuit_game_states_vegashighscore>61</threesuit_game_states_vegashighscore>"
            + "<IsPlayMusic>false</IsPlayMusic><IsPlaySounds>False</IsPlaySounds></map>");
        File.WriteAllText(Path.Combine(root, "shared_prefs", "Other.xml"), "<map><maxLevel>9</maxLevel></map>");
        // The persistent path is root/files, while the old preferences sit in the sibling
        // root/shared_prefs that the migration reads.
        Application.SetPersistentDataPath(Path.Combine(root, "files"));

        OldDataConfig.RetrieveDataFromOldVersion();

        Game.DataPath = Path.Combine(root, "files");
        // Rebooting from the same data path shows that the migrated values were saved, not just
        // held in memory.
        Game.Boot(true);
        PlayerData player = PlayerData.Instance;
        Assert.Equal(250, player.Coins);
        Assert.Equal(12, player.OneCardPlayCounts);
        Assert.Equal(5, player.OneCardWonCounts);
        Assert.Equal(4100, player.OneCardStandardHighScore);
        Assert.Equal(7, player.ThreeCardsPlayCounts);
        Assert.Equal(61, player.ThreeCardsVegasHighScore);
        // MaxLevel stays 1 even though Other.xml holds a maxLevel of 9.
        Assert.Equal(1, player.MaxLevel);
        // Both "false" and "False" in the old file come out as off.
        Assert.False(CommonSetting.Instance.IsMusic);
        Assert.False(CommonSetting.Instance.IsSound);
        Assert.True(CommonSetting.Instance.NotNeedRestoreFromOldVersion);

        File.WriteAllText(Path.Combine(root, "shared_prefs", "UserDefault.xml"), "<map><coins>999</coins></map>");
        // The restore flag was set by the first run, so a second migration over changed old data
        // leaves Coins at 250.
        OldDataConfig.RetrieveDataFromOldVersion();
        Assert.Equal(250, PlayerData.Instance.Coins);
    }

    [Fact]
    public void AndroidToastNotificationBadgeAndCallsReachTheJavaSide()
    {
        Game.Boot();
        // The Java objects here only append each call to this log and return defaults, which makes
        // the call order checkable.
        List<string> log = AndroidJavaObject.CallLog;

        log.Clear();
        AndroidNativeToast.Show("Saved");
        Assert.Equal(new[]
        {
            "com.unity3d.player.UnityPlayer.get currentActivity()",
            "com.unityutilites.AndroidNativeToast.instance()",
            "com.unityutilites.AndroidNativeToast.instance().setContext(com.unity3d.player.UnityPlayer.currentActivity)",
            "com.unity3d.player.UnityPlayer.currentActivity.runOnUiThread(UnityEngine.AndroidJavaRunnable)",
            "com.unityutilites.AndroidNativeToast.instance().show(Saved)",
        }, log);

        log.Clear();
        // The colour reaches Java as packed RGB, so (255,128,0) becomes 255·65536 + 128·256 =
        // 16744448. Seconds are sent as milliseconds, so 60 becomes 60000.
        AndroidNativeNotification.SendNotification(3, 60, "Daily", "Play today", new Color32(255, 128, 0, 255));
        // Delay 10 and interval 20 become 10000 and 20000, the three flags false, true, false
        // become 0, 1, 0, and Color32(0,0,1) becomes 1.
        AndroidNativeNotification.SendRepeatingNotification(4, 10, 20, "Back", "Come back", new Color32(0, 0, 1, 255), false, true, false, "banner");
        AndroidNativeNotification.CancelNotification(3);
        Assert.Equal(new[]
        {
            "com.unity3d.player.UnityPlayer.get currentActivity()",
            "com.unityutilites.AndroidNativeNotification.instance()",
            "com.unityutilites.AndroidNativeNotification.instance().setContext(com.unity3d.player.UnityPlayer.currentActivity)",
            "com.unityutilites.AndroidNativeNotification.instance().SetNotification(3, com.unity3d.player.UnityPlayerActivity, 60000, Daily, Play today, Play today, 1, 1, 1, , app_icon, 16744448)",
            "com.unityutilites.AndroidNativeNotification.instance().SetRepeatingNotification(4, com.unity3d.player.UnityPlayerActivity, 10000, Back, Come back, Come back, 20000, 0, 1, 0, banner, app_icon, 1)",
            "com.unityutilites.AndroidNativeNotification.instance().CancelNotification(3)",
        }, log);

        log.Clear();
        // The log below has just one startService, between the two showNumber calls. So the
        // ShowNumber before StartService and the second StartService add no Java call, and neither
        // does the call that throws.
        AndroidBadge.ShowNumber(2);
        AndroidBadge.StartService(9, 5, 0);
        AndroidBadge.StartService(30);
        AndroidBadge.ShowNumber(2);
        AndroidBadge.RemoveNumber();
        // An hour of 24 is out of range, and the call throws before it reaches Java.
        Assert.Throws<ArgumentOutOfRangeException>(() => AndroidBadge.StartService(24, 0, 0));
        Assert.Equal(new[]
        {
            "com.unity3d.player.UnityPlayer.get currentActivity()",
            "com.unityutilites.badge.Main.startService(com.unity3d.player.UnityPlayer.currentActivity, 09:05:00)",
            "com.unityutilites.badge.Main.showNumber(2)",
            "com.unityutilites.badge.Main.removeNumber()",
        }, log);

        log.Clear();
        // With the logging stubs, typed calls return default values: null for a string and 0 for
        // an int.
        Assert.Null(AndroidCall.JavaCall<string>("getPackageName"));
        AndroidCall.JavaCall("moveTaskToBack", true);
        AndroidCall.JavaStaticCall("com.example.Share", "text", "Solitaire", 3);
        Assert.Equal(0, AndroidCall.JavaStaticCall<int>("com.example.Share", "count"));
        // Each instance call on the activity fetches currentActivity again, while the static calls
        // go straight to the named class.
        Assert.Equal(new[]
        {
            "com.unity3d.player.UnityPlayer.get currentActivity()",
            "com.unity3d.player.UnityPlayer.currentActivity.getPackageName()",
            "com.unity3d.player.UnityPlayer.get currentActivity()",
            "com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)",
            "com.example.Share.text(Solitaire, 3)",
            "com.example.Share.count()",
        }, log);
    }

    [Fact]
    public void LoginInfoIsPostedAsAForm()
    {
        Game.Boot();
        // The proxy is saved here and put back in finally, so later tests are not sent to a server
        // that has been disposed.
        string proxy = WWW.ProxyAddress;
        using (Loopback server = new Loopback())
        {
            try
            {
                WWW.ProxyAddress = server.Address;
                GameRoot.Instance.SendLoginInfo();
                // Through a proxy, the request line carries the absolute target URL, which is how
                // the tracking host shows up in the assertion below.
                RunUntil(() => server.Requests.Any(r => r.Line.Contains("/v1/")));
            }
            finally
            {
                WWW.ProxyAddress = proxy;
            }
            (string line, string body) = server.Requests.Single(r => r.Line.Contains("/v1/"));
            Assert.Equal("POST http://tracking.example/v1/Login HTTP/1.1", line);
            // The body is parsed as a URL-encoded form. Each value is decoded, but the keys are
            // used as they are.
            Dictionary<string, string> form = body.Split('&').Select(f => f.Split('='))
                .ToDictionary(f => f[0], f => WebUtility.UrlDecode(f[1]));
            Assert.Equal("com.example.games.solitaire", form["PackageId"]);
            // ServerId follows ShowBanner as "1" or "0", rather than being a fixed value.
            Assert.Equal(CommonSetting.Instance.ShowBanner ? "1" : "0", form["ServerId"]);
            Assert.Equal(CommonSetting.Instance.UserId, form["UserId"]);
            Assert.Equal("English", form["Lang"]);
            Assert.Equal(SystemInfo.deviceName, form["Brand"]);
            Assert.Equal(SystemInfo.operatingSystem, form["OsVersion"]);
            Assert.Equal("720x1280", form["Resolution"]);
            Assert.Equal("1.0.1", form["Version"]);
        }
    }

    [Fact]
    public void ComponentsDoTheirWorkWhenAdded()
    {
        Game.Boot();
        Transform ui = Engine.FindActive("UIParent").transform;

        EventSystem events = Engine.FindActive("EventSystem").GetComponent<EventSystem>();
        DragCorrector corrector = events.gameObject.AddComponent<DragCorrector>();

        GameObject anchored = UiBuilder.Node("Anchored", ui, 40, -30, 50, 60);
        RectTransform anchoredRect = anchored.GetComponent<RectTransform>();
        anchoredRect.anchorMin = Vector2.zero;
        anchoredRect.anchorMax = Vector2.one;
        anchored.transform.localScale = new Vector3(2, 2, 1);
        anchored.AddComponent<AnchorsHelper>();

        UpDownEff floater = UiBuilder.Node("Floater", ui, 0, 0).AddComponent<UpDownEff>();
        // Intial puts the node at its starting offset at once, before any frame runs.
        floater.Intial(Vector2.zero, 100, 10, 5, 0);
        Assert.Equal(5f, floater.transform.localPosition.y);

        ScreenOrientChange orient = UiBuilder.Node("Orient", ui).AddComponent<ScreenOrientChange>();
        Game.Run("wait 0.02");

        // The threshold is computed in integers: 6 × 320 / 210 = 1920 / 210, which is 9 once the
        // remainder is dropped. It is also copied into the event system's pixelDragThreshold.
        Assert.Equal(6 * 320 / 210, corrector.dragTH);
        Assert.Equal(9, events.pixelDragThreshold);
        // AnchorsHelper undoes the offset and the scale of 2, and stretches the node to exactly
        // the parent's rect.
        Assert.Equal(Vector3.zero, anchored.transform.localPosition);
        Assert.Equal(Vector3.one, anchored.transform.localScale);
        Rect parent = ((RectTransform)ui).rect;
        Assert.Equal(parent.width, anchoredRect.rect.width);
        Assert.Equal(parent.height, anchoredRect.rect.height);

        float low = float.MaxValue, high = float.MinValue;
        // 120 frames at 1/60 s is two seconds of motion.
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(1f / 60f);
            low = Math.Min(low, floater.transform.localPosition.y);
            high = Math.Max(high, floater.transform.localPosition.y);
        }
        // The float moves at 100 units a second, so it can pass ±10 by at most one frame's step of
        // 100/60, plus a little float slack.
        Assert.InRange(high, 10f, 10f + 100f / 60f + 0.01f);
        Assert.InRange(low, -10f - 100f / 60f - 0.01f, -10f);

        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Orientation changes are printed to the console, so that output is captured and then
        // filtered to the two orientation names.
        Console.SetOut(printed);
        try
        {
            Game.Run("rotate landscape", "rotate portrait");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(new[] { "LandscapeLeft", "Portrait" }, printed.ToString().Split('\n').Select(l => l.Trim()).Where(l => l == "LandscapeLeft" || l == "Portrait"));

        Game.Run("rotate landscape");
        AdaptiveHelper adaptive = UiBuilder.Node("Adaptive", ui, 0, 0, 100, 50).AddComponent<AdaptiveHelper>();
        adaptive.GetComponent<RectTransform>().anchoredPosition = new Vector2(20, 30);
        adaptive.IsSetSize = true;
        adaptive.IsSetAnchoredPosition = true;
        adaptive.IsSetLocalPostion = true;
        adaptive.SetScaleType = SetScaleType.All;
        Game.Run("wait 0.02");
        // The width factor grows with the aspect ratio: a width/height of 0.5625 gives 1, and a
        // ratio of 1.0 gives (1 − 0.5625) × 0.6 + 1 = 1.2625.
        float factor = ((float)Screen.width / Screen.height - 0.5625f) * 0.6f + 1;
        Assert.Equal(SizeType.CalcWidth, Config.SizeType);
        // Width and the x position are scaled by the factor, while height and y are left
        // unchanged.
        Assert.Equal(new Vector2(100 * factor, 50), adaptive.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(20 * factor, 30), adaptive.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector3(factor, 1, 1), adaptive.transform.localScale);
        Assert.Equal(adaptive.transform.localScale, adaptive.LocalScale);
        // The local-position aspect is the inverse of the scale on y, so 1 / factor.
        Assert.Equal(new Vector2(1, 1 / factor), Config.LocalPostionAspect);
    }
}
