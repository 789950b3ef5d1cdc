using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

/// <summary>
/// The new game menu and the server time (jobs 13 and 14), with the game's server stand-in run in
/// this process on a free loopback port, or a port where nothing answers.
/// </summary>
public class NewGameTests : IDisposable
{
    /// <summary>
    /// Captured at construction and written back in Dispose, so one test's server address does not
    /// carry into the next.
    /// </summary>
    private readonly string proxy = WWW.ProxyAddress;
    private WebApplication server;
    private string deals;
    private TcpListener silent;

    public void Dispose()
    {
        WWW.ProxyAddress = proxy;
        // WaitReal leaves frames on the clock; turning that off here keeps later code from running
        // in real time.
        Program.RealTime = false;
        StopServer();
        if (silent != null)
        {
            silent.Stop();
        }
    }

    private static string Bundled(int mode, int n)
    {
        // The resource path is mode then deal number: Bundled(1, 41) loads "Data/1/41".
        return Resources.Load<TextAsset>(string.Format("Data/{0}/{1}", mode, n)).text;
    }

    private static string Deal()
    {
        // Joined with "_", the same form as the bundled text, so the two compare directly; a full
        // deal has 52 parts.
        return string.Join("_", GameData.Instance.PokerCardsListForRestart);
    }

    /// <summary>
    /// The server stand-in serving only bundled draw-one deal 41, which it numbers 42.
    /// </summary>
    private void StartServer()
    {
        // A new folder per test, holding only "1/41.txt", which the server is given as its deal
        // source.
        deals = Path.Combine(Path.GetTempPath(), "solitaire-deals-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(deals, "1"));
        File.WriteAllText(Path.Combine(deals, "1", "41.txt"), Bundled(1, 41));
        // Port 0 lets the system pick a free port, so the real address is read from Urls only
        // after Start.
        server = GameServer.Create("http://127.0.0.1:0", deals);
        server.Start();
        WWW.ProxyAddress = server.Urls.First();
    }

    private void StopServer()
    {
        if (server != null)
        {
            // Waiting for the stop before deleting the folder keeps the server from reading files
            // as they go.
            server.StopAsync().Wait();
            server = null;
            Directory.Delete(deals, true);
        }
    }

    /// <summary>
    /// A loopback port that accepts connections and never answers, or (closed) refuses them.
    /// </summary>
    private void NoServer(bool closed)
    {
        // Port 0 gives a free port, read back from LocalEndpoint. The started listener takes
        // connections but nothing reads them, so requests hang until the game's timeout; stopping
        // it at once makes the port refuse instead.
        silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        WWW.ProxyAddress = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
        if (closed)
        {
            silent.Stop();
        }
    }

    /// <summary>
    /// Frames follow the clock from here on, as in the host, so network answers can arrive.
    /// </summary>
    private static void WaitReal(float seconds)
    {
        // Stays on for the rest of the test, until Dispose or the next boot clears it.
        Program.RealTime = true;
        Game.Run("wait " + seconds);
    }

    /// <summary>
    /// Real-time frames until the game has the server's answer, five seconds at most.
    /// </summary>
    private static void WaitFor(Func<bool> answered)
    {
        // Fifty rounds of 0.1 seconds cap the wait at five seconds; it returns without failing,
        // leaving the asserts that follow to catch a missing answer.
        for (int i = 0; i < 50 && !answered(); i++)
        {
            WaitReal(0.1f);
        }
    }

    [Fact]
    public void RandomDealAndReplayThisDealFromTheMenu()
    {
        Game.Boot();
        string first = Bundled(1, 74);
        Game.Run("tap btnStartGame", "wait 1", "tap btnRandomDeal", "wait 3");
        string random = Deal();
        Assert.NotEqual(first, random);
        Assert.Equal(52, random.Split('_').Length);
        Assert.False(NewGamePanel.Instance.PanelTransform.gameObject.activeSelf);
        Assert.Equal(GameState.Playing, GameData.Instance.state);
        // The counter reads 2 after the random deal and 3 after the replay, so a replay counts as
        // a new play.
        Assert.Equal(2, PlayerData.Instance.OneCardPlayCounts);

        NewGamePage page = NewGamePage.Instance;
        Game.Run("tap WashCards", "wait 1");
        // One wash leaves 23 cards in the list; the replay brings it back to 24.
        Assert.Equal(23, page.washedCardsList.Count);
        // The menu, closed and opened again while it slides out, stays up.
        Game.Run("tap btnStartGame", "wait 1", "tap btnClose", "wait 0.3", "tap btnStartGame", "wait 1", "tap btnReplay", "wait 3");
        Assert.Equal(random, Deal());
        Assert.Equal(24, page.washedCardsList.Count);
        Assert.Equal(0, GameData.Instance.steps);
        // The last of the 52 entries, split on "|"; the first dealt card's name is its second part
        // followed by its first.
        string[] top = random.Split('_')[51].Split('|');
        Assert.Equal(top[1] + top[0], page.DealCardsTotalList[0][0].name);
        Assert.Equal(3, PlayerData.Instance.OneCardPlayCounts);
    }

    [Fact]
    public void CloseKeepsTheGame()
    {
        Game.Boot();
        string first = Deal();
        Game.Run("tap btnStartGame", "wait 1");
        // The mask is up while the menu is open and goes down with it.
        Assert.True(NewGamePanel.Instance.UIMask.activeSelf);
        Game.Run("tap btnClose", "wait 1");
        Assert.False(NewGamePanel.Instance.PanelTransform.gameObject.activeSelf);
        Assert.False(NewGamePanel.Instance.UIMask.activeSelf);
        Assert.Equal(first, Deal());
    }

    [Fact]
    public void WinningDealComesFromTheServerWithItsNumber()
    {
        StartServer();
        Game.Boot();
        Game.Run("tap btnStartGame", "wait 1", "tap btnWinningDeal");
        // An answer that comes just before the one-second timeout still takes 0.9 seconds to deal.
        WaitReal(2.5f);
        Assert.Equal(Bundled(1, 41), Deal());
        // The server's number is one above the file it served, padded to ten digits.
        Assert.Equal("0000000042", GameData.Instance.WinningDealNumber);
        Assert.True(GameData.Instance.WinningDeal);
        Assert.Equal(GameState.Playing, GameData.Instance.state);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithoutTheServerTheWinningDealIsBundled(bool refused)
    {
        NoServer(refused);
        Game.Boot();
        string first = Deal();
        Game.Run("tap btnStartGame", "wait 1");
        // Taken before the tap so the delay to the new deal can be measured against the one-second
        // timeout.
        float asked = Time.time;
        Game.Run("tap btnWinningDeal");
        WaitFor(() => first != Deal());
        // A refused request deals at once; one that gets no answer waits for the one-second timeout.
        Assert.Equal(refused, Time.time - asked < 1);
        // Minus one, as with the server's 41 to 42, gives the bundled file the number stands for.
        int n = int.Parse(GameData.Instance.WinningDealNumber) - 1;
        Assert.Equal(10, GameData.Instance.WinningDealNumber.Length);
        Assert.Equal(Bundled(1, n), Deal());
        Assert.True(GameData.Instance.WinningDeal);
    }

    [Fact]
    public void VegasScoringShowsTheAlertInsteadOfAWinningDeal()
    {
        StartServer();
        Game.Boot();
        string first = Deal();
        CommonSetting.Instance.ScoreMode = 3;
        Game.Run("tap btnStartGame", "wait 1", "tap btnWinningDeal");
        WaitReal(1.5f);
        Assert.Equal("Winning deals are not available with Vegas scoring. Choose another scoring in Settings.", AlertPanel.Instance.TitleText.text);
        Assert.True(AlertPanel.Instance.gameObject.activeSelf);
        // Unchanged: the alert replaces the deal rather than following it.
        Assert.Equal(first, Deal());
        Game.Run("tap btnOk", "wait 1");
        Assert.False(AlertPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void DailyChallengeWithoutTimeSyncShowsTheAlert()
    {
        NoServer(true);
        Game.Boot();
        // The failed sync attempt must have finished before the daily challenge is opened.
        WaitFor(() => TimeManager.Init.SyncComplete);
        Game.Run("tap btnStartGame", "wait 1", "tap btnDaily", "wait 1");
        Assert.Equal("The daily challenge needs an internet connection. Please try again later.", AlertPanel.Instance.TitleText.text);
        Assert.True(AlertPanel.Instance.gameObject.activeSelf);
        Assert.False(NewGamePanel.Instance.PanelTransform.gameObject.activeSelf);
    }

    [Fact]
    public void TimeSyncsAtStartAndAResumeAfterMoreThanTenSecondsWithoutTheServerUnsyncs()
    {
        // The phone's clock is nine hours ahead of UTC: the synced time is its local time.
        string zone = Environment.GetEnvironmentVariable("TZ");
        // POSIX zone names reverse the sign, so Etc/GMT-9 is nine hours ahead of UTC;
        // ClearCachedData makes TimeZoneInfo read TZ again.
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT-9");
        TimeZoneInfo.ClearCachedData();
        try
        {
            StartServer();
            Game.Boot();
            WaitFor(() => TimeManager.Init.Sync);
            Assert.True(TimeManager.Init.Sync);
            Assert.InRange((TimeManager.Init.Now() - DateTime.Now).TotalSeconds, -3, 3);
        }
        finally
        {
            // Done in finally so a failed assert cannot leave the changed zone for later tests.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }

        StopServer();
        Game.Run("pause");
        // The pause began eleven seconds ago.
        PlayerPrefs.SetString("GamePuaseTime", DateTime.Now.AddSeconds(-11).Ticks.ToString());
        Game.Run("resume");
        // With the server stopped, the re-sync after the long pause fails and Sync drops.
        WaitReal(0.5f);
        Assert.False(TimeManager.Init.Sync);
    }

    [Fact]
    public void WithoutTheServerTimeIsNotSyncedUntilAResumeAfterMoreThanTenSeconds()
    {
        NoServer(true);
        Game.Boot();
        WaitFor(() => TimeManager.Init.SyncComplete);
        Assert.False(TimeManager.Init.Sync);
        Assert.True(TimeManager.Init.SyncComplete);

        StartServer();
        // A pause and resume with no gap, under ten seconds, does not retry the sync even though
        // the server now answers.
        Game.Run("pause", "resume");
        WaitReal(0.5f);
        Assert.False(TimeManager.Init.Sync);
        Game.Run("pause");
        // Setting the pause eleven seconds back crosses the ten-second limit, so the resume tries
        // the sync again.
        PlayerPrefs.SetString("GamePuaseTime", DateTime.Now.AddSeconds(-11).Ticks.ToString());
        Game.Run("resume");
        WaitFor(() => TimeManager.Init.Sync);
        Assert.True(TimeManager.Init.Sync);
    }
}
