/*
 * Drives the booted game through scripted taps, back presses, waits and restarts, then checks
 * panel state, saved flags and what the game prints. Log captures console output around a run,
 * InOrder checks that captured text for lines in sequence, and Launches builds up a launch count
 * by keeping save data across restarts. The ad tests read each ad request's failure message from
 * the captured text, so they depend on every request answering with no fill.
 */
using System;
using System.IO;
using Assets.Scripts.Data;
using UnityEngine;
using UnityUtilities;
using Xunit;

public class BackKeyAndAdsTests
{
    /// <summary>
    /// What the game prints (its log, opened links) while the commands run.
    /// </summary>
    private static string Log(params string[] commands)
    {
        return Log(() => Game.Run(commands));
    }

    private static string Log(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Everything the game writes through Console during run lands in this buffer. The old
        // writer is put back in finally, so a failing assertion inside run still lets later output
        // reach the console.
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// The lines are in the log in this order.
    /// </summary>
    private static void InOrder(string log, params string[] lines)
    {
        // Each search starts where the previous line was found. With the first line at index 120,
        // the second is looked for from 120 on, so a line that appears only earlier fails.
        int at = 0;
        foreach (string line in lines)
        {
            at = log.IndexOf(line, at, StringComparison.Ordinal);
            // IndexOf gives -1 for a missing line, and the assertion stops the test here, before
            // -1 could be used as the next start index.
            Assert.True(at >= 0, "not in order: " + line + "\n" + log);
        }
    }

    private static void Launches(int count)
    {
        // The first launch starts on empty save data and each Restart keeps that data. Launches(3)
        // is one boot and two restarts, three launches in all, and a count of 1 or less still
        // boots once.
        Game.Boot();
        for (int i = 1; i < count; i++)
        {
            Game.Restart();
        }
    }

    private static bool Open(string name)
    {
        return Engine.FindActive(name) != null;
    }

    [Fact]
    public void BackKeyClosesTheTopPanelThenOpensTheQuitPanel()
    {
        Game.Boot();
        Game.Run("tap btnMoreGame", "wait 1");
        Assert.True(MoreGamePanel.Instance.show);
        // The first back closes the More Games panel and opens nothing in its place.
        Game.Run("back", "wait 1");
        Assert.False(MoreGamePanel.Instance.show);
        Assert.False(Open("QuitPanel(Clone)"));

        // A second back on the bare table opens the quit panel with its prize part shown and its
        // ad and loading parts hidden.
        Game.Run("back", "wait 1");
        Transform quit = QuitPanel.Instance.transform;
        Assert.True(quit.Find("prize").gameObject.activeSelf);
        Assert.False(quit.Find("ad").gameObject.activeSelf);
        Assert.False(quit.Find("loading").gameObject.activeSelf);
        Assert.Contains("OpenURL: market://details?id=com.example.promo.app", Log("tap btnPromotion"));

        // A back on the open quit panel closes it without quitting. Only btnQuit on a reopened
        // panel sets QuitRequested.
        Game.Run("back", "wait 1");
        Assert.False(Open("QuitPanel(Clone)"));
        Assert.False(Engine.QuitRequested);
        Game.Run("back", "wait 1", "tap btnQuit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RatePromptOnTheThirdLaunchAndPromotionOnTheFifth()
    {
        Launches(2);
        // There is no rating prompt on the first two launches. The next Restart is the third
        // launch, which shows it.
        Assert.False(Open("RateUsPanel(Clone)"));
        Game.Restart();
        Assert.True(Open("RateUsPanel(Clone)"));
        string log = Log("tap btnRate", "wait 2");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log);
        // IsRated keeps the prompt away later: the sixth launch below opens without it.
        Assert.True(CommonSetting.Instance.IsRated);
        Assert.False(Open("RateUsPanel(Clone)"));

        Game.Restart();
        Game.Restart();
        Assert.True(Open("FullAdPanel(Clone)"));
        // The promotion panel takes a tap meant for the table, and the game logs what covers the
        // target.
        Assert.Contains("WashCards is covered by FullAdPanel(Clone)/", Log("tap WashCards"));
        Assert.Contains("OpenURL: https://app.appsflyer.com/com.example.Spider", Log("tap btnPromotion", "wait 1"));
        Assert.True(PlayerData.Instance.SpiderShow);
        Assert.False(Open("FullAdPanel(Clone)"));

        Game.Restart();
        Assert.False(Open("RateUsPanel(Clone)"));
    }

    [Fact]
    public void WorseMailsSupportWhileLaterAndCloseLeaveThePromptsToComeBack()
    {
        // On the third launch, answering worse opens a mail link but leaves IsRated false.
        Launches(3);
        Assert.Contains("OpenURL: mailto:support@solitaire.example?subject=ALTEVEL%20Solitaire%20-%20Support%20", Log("tap btnWorse", "wait 2"));
        Assert.False(CommonSetting.Instance.IsRated);
        Assert.False(Open("RateUsPanel(Clone)"));

        Game.Restart();
        Game.Restart();
        // On the fifth launch, closing the promotion leaves SpiderShow false, unlike the promotion
        // tap in the test above.
        Game.Run("tap btnClose", "wait 1");
        Assert.False(Open("FullAdPanel(Clone)"));
        Assert.False(PlayerData.Instance.SpiderShow);

        Game.Restart();
        Game.Run("tap btnLater", "wait 2");
        Assert.False(Open("RateUsPanel(Clone)"));
        Assert.False(CommonSetting.Instance.IsRated);
    }

    [Fact]
    public void MoreGamesPanelLinksItsTwelveGames()
    {
        Game.Boot();
        Game.Run("tap btnMoreGame", "wait 1");
        AEAd[] games = MoreGameConfig.MoreGameAds;
        Assert.Equal(12, games.Length);
        // The row is wider than the screen: a drag to the left brings its last games into view,
        // one to the right its first.
        Assert.Contains("NinjaDozer is not on the screen", Log("tap NinjaDozer"));
        Game.Run("drag Spider 40 145");
        for (int i = 0; i < games.Length; i++)
        {
            // The taps start at game 5 and wrap around. For i from 0 to 6 they reach games 5 to 11
            // on the left-scrolled row, then the drag right brings back the start for i from 7 to
            // 11, which are games 0 to 4.
            if (i == 7)
            {
                Game.Run("drag Spider 700 145");
            }
            AEAd game = games[(i + 5) % games.Length];
            // The game's object name is its configured name with the spaces removed.
            Assert.Contains("OpenURL: " + game.LinkAndroid, Log("tap " + game.Name.Replace(" ", "")));
        }
        Game.Run("tap btnClose", "wait 1");
        Assert.False(MoreGamePanel.Instance.show);
        Game.Run("tap btnMoreGame", "wait 1", "tap btnMoreGame", "wait 1");
        Assert.False(MoreGamePanel.Instance.show);
    }

    [Fact]
    public void AdRequestsReachTheStandInsAndFallBack()
    {
        string log = Log(() => Game.Boot());
        Assert.Same(Initializer.Instance.gameObject, AdManager.Instance.gameObject);
        // The fullscreen request is logged before both AdMob answers, and each AdManager failure
        // follows its AdMob no-fill line.
        InOrder(log, "AdManager request fullscreen.", "AdMob banner: No fill", "AdManager banner load failed.", "AdMob interstitial: No fill", "AdManager fullscreen load failed.");
        foreach (string type in new[] { "MENU", "MODE", "PAUSE", "SETTING" })
        {
            Assert.Contains("No fill for placement YOUR_FB_NATIVE_" + type + "_PLACEMENT_ID", log);
        }
        Assert.False(AdManager.Instance.IsBannerVisible);

        // NewGamePage.StartGame asks for the Facebook interstitial on about 60% of deals; its
        // failure falls back to the AdMob interstitial.
        log = "";
        // Each try replaces log, so InOrder checks only the deal that reached the interstitial. At
        // about 0.6 per deal, all 20 tries missing has a chance of 0.4^20, about 1 in 90 million.
        for (int i = 0; i < 20 && !log.Contains("Audience Network interstitial"); i++)
        {
            log = Log("tap btnStartGame", "wait 1", "tap btnRandomDeal", "wait 1");
        }
        InOrder(log, "Audience Network interstitial: No fill", "AdManager request fullscreen.", "AdMob interstitial: No fill");

        // After a win WinPanel asks Vungle, then opens the native popup, whose failure closes it
        // unseen and asks for the AdMob interstitial.
        Assert.False(VungleHelper.Instance.PlayAd(string.Empty));
        // The native popup is created directly from its prefab. One frame later its failed load
        // has closed it and requested the AdMob interstitial.
        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AdControllerNative"));
        log = Log("wait 1");
        InOrder(log, "No fill for placement YOUR_FB_NATIVE_WIN_PLACEMENT_ID", "AdManager request fullscreen.", "AdMob interstitial: No fill");
        Assert.False(Open("AdControllerNative(Clone)"));
        Assert.False(AdManager.Instance.IsFullVisible);

        // A banner asked for again before the last one answered: the last one is destroyed and
        // answers no more.
        log = Log(() =>
        {
            // Two banner requests go out before either answers, and only one failure line may
            // follow the frame.
            ADController.Init.LoadLevelCheck(true);
            ADController.Init.LoadLevelCheck(true);
            Game.Run("wait 1");
        });
        Assert.Single(log.Split('\n'), line => line.Contains("AdManager banner load failed."));
    }

    [Fact]
    public void AdRemovalStopsTheBannerAndTheDealInterstitial()
    {
        Game.Boot();
        // An ad-free flag with an expiry 30 days ahead is saved, and it is still true after the
        // restart reloads it.
        PlayerData.Instance.RemvoeAd = true;
        PlayerData.Instance.AdExpirationDate = DateTime.UtcNow.AddDays(30);
        PlayerData.Instance.Save();
        Game.Restart();
        Assert.True(PlayerData.Instance.RemvoeAd);

        string log = "";
        for (int i = 0; i < 10; i++)
        {
            log += Log("tap btnStartGame", "wait 1", "tap btnRandomDeal", "wait 1");
        }
        Assert.DoesNotContain("Audience Network interstitial", log);

        // A direct banner request leaves BannerVisable false and produces no AdMob banner answer
        // in the next frame.
        ADController.Init.LoadLevelCheck(true);
        Assert.False(ADController.Init.BannerVisable);
        Assert.DoesNotContain("AdMob banner", Log("wait 1"));
    }
}
