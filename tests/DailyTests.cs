using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily challenge (jobs 15 and 16): the calendar, playing a day's deal from the server
/// stand-in (run in this process), its win, the cups and the trophies.
/// </summary>
public class DailyTests : IDisposable
{
    /// <summary>
    /// A deal won by collecting: the columns hold ace to 7 of each suit, each column in order
    /// from the ace up, and the stock deals the kings first and the eights last.
    /// </summary>
    private const string EasyDeal = "8|Spade_8|Heart_8|Club_8|Diamond_9|Spade_9|Heart_9|Club_9|Diamond_10|Spade_10|Heart_10|Club_10|Diamond_11|Spade_11|Heart_11|Club_11|Diamond_12|Spade_12|Heart_12|Club_12|Diamond_13|Spade_13|Heart_13|Club_13|Diamond_1|Spade_2|Spade_1|Heart_3|Spade_2|Heart_1|Club_4|Spade_3|Heart_2|Club_1|Diamond_5|Spade_4|Heart_3|Club_2|Diamond_5|Diamond_6|Spade_5|Heart_4|Club_3|Diamond_6|Diamond_6|Club_7|Spade_6|Heart_5|Club_4|Diamond_7|Diamond_7|Club_7|Heart";

    /// <summary>
    /// This is read when the test class is constructed, before any test changes it. xUnit makes one
    /// instance per test, so each Dispose restores the value its own test started from.
    /// </summary>
    private readonly string proxy = WWW.ProxyAddress;
    private WebApplication server;

    public void Dispose()
    {
        WWW.ProxyAddress = proxy;
        if (server != null)
        {
            // Wait blocks until the host has shut down.
            server.StopAsync().Wait();
        }
    }

    /// <summary>
    /// The server stand-in serving EasyDeal (or no deal), its clock answering with the given day.
    /// </summary>
    private void StartServer(bool withDeal = true, DateTime? clock = null)
    {
        // Each call makes a new folder, so one test's deal never serves another test.
        string deals = Path.Combine(Path.GetTempPath(), "solitaire-daily-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(deals, "1"));
        if (withDeal)
        {
            // Without this file the server has no deal to give, which the server-error test relies
            // on.
            File.WriteAllText(Path.Combine(deals, "1", "0.txt"), EasyDeal);
        }
        // Port 0 lets the system pick a free port. The bound address can be read from Urls only
        // after Start.
        server = GameServer.Create("http://127.0.0.1:0", deals);
        // This is registered before Start so it runs ahead of the server's routes. It answers
        // /time only when a clock was given and passes every other request on.
        server.Use((context, next) =>
        {
            if (clock != null && context.Request.Path == "/time")
            {
                // The clock is read with a zero offset and sent as whole Unix seconds in invariant
                // digits. A noon clock gives that day's midnight value plus 43200.
                return context.Response.WriteAsync(new DateTimeOffset(clock.Value, TimeSpan.Zero).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture));
            }
            return next();
        });
        server.Start();
        WWW.ProxyAddress = server.Urls.First();
    }

    /// <summary>
    /// Runs frames until the network answer that the condition waits for has arrived.
    /// </summary>
    private static void Until(Func<bool> condition)
    {
        // There are at most 500 rounds of a 20 ms sleep and a 0.02 s frame, about 10 seconds in
        // real time. The sleep lets the network answer arrive, and the frame lets the game handle
        // it.
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Thread.Sleep(20);
            Game.Run("wait 0.02");
        }
        // The test fails here if the condition is still false after the last round.
        Assert.True(condition());
    }

    private static void BootSynced()
    {
        Game.Boot();
        Until(() => TimeManager.Init.SyncComplete);
        // SyncComplete only says the sync has ended; Sync says it succeeded.
        Assert.True(TimeManager.Init.Sync);
    }

    private static DateTime Today
    {
        // This is the game's synced clock, so with a pinned /time, Today is the server's day and
        // not the machine's.
        get { return TimeManager.Init.Now().Date; }
    }

    private static DailyChallengeItem Day(int day)
    {
        // Days are numbered from 1, while the item list is indexed from 0.
        return DailyChallengePanel.Instance.DailyChallengeItemList[day - 1];
    }

    private static string Alert()
    {
        GameObject alert = Engine.FindActive("AlertPanel(Clone)");
        // This returns null when no alert is open.
        return alert == null ? null : alert.GetComponent<AlertPanel>().TitleText.text;
    }

    private void Play()
    {
        Game.Run("tap DailyChallengePanel(Clone)/Bottom/btnPlay");
    }

    /// <summary>
    /// Plays the chosen day from the open calendar and wins EasyDeal as a player would: a
    /// double-tap on the table collects the columns, each stock card is drawn, and, the
    /// auto-complete prompt put off, a second double-tap collects the waste.
    /// </summary>
    private void PlayAndWin()
    {
        Play();
        Until(() => LoadingPanel.Instance == null);
        Game.Run("wait 3");
        // Joining the restart cards with '_' must rebuild EasyDeal exactly, which shows the deal
        // came from the server's file.
        Assert.Equal(EasyDeal, string.Join("_", GameData.Instance.PokerCardsListForRestart));
        Assert.Equal(2, GameData.Instance.scoreMode);
        Assert.True(GameData.Instance.DailyChallenge);
        // The double-tap and its 8-second wait collect the columns before any stock card is drawn.
        Game.Run("tap GameBg", "tap GameBg", "wait 8");
        // Ranks 13 down to 8 in four suits make 24 taps, one per card. Each object is named suit
        // then rank, as in Diamond13.
        for (int rank = 13; rank >= 8; rank--)
        {
            foreach (string suit in new[] { "Diamond", "Club", "Heart", "Spade" })
            {
                Game.Run("tap " + suit + rank, "wait 0.3");
            }
        }
        // All is face up and the stock empty: the player says later to the auto-complete prompt.
        Game.Run("tap btnLater", "wait 0.5", "tap GameBg", "tap GameBg", "wait 12");
        Assert.NotNull(Engine.FindActive("DailyChallengeWinPanel(Clone)"));
    }

    [Fact]
    public void TodayIsPlayedAndWonTheCrownMarksItAndTheMonthReachesItsCup()
    {
        StartServer();
        BootSynced();
        // Year and month are joined without zero padding, so months 1 to 9 give a five-character
        // key. The seeded 9 becomes 10 with this win.
        string month = Today.Year + "" + Today.Month;
        PlayerData.Instance.MonthDailyInfoDic[month] = 9;
        Game.Run("tap btnDailyChallenge", "wait 1");
        PlayAndWin();

        DailyChallengeWinPanel win = DailyChallengeWinPanel.Instance;
        Assert.Equal("Daily Challenge " + Today.ToString("yyyy/MM/dd"), win.WinDealText.text);
        Assert.Equal("New Best Score,Best Time and Best Moves", win.NewRecordText.text);
        Assert.True(win.RubyImage.gameObject.activeSelf);
        // The value 1 marks a day won on its own date, with the ruby shown. The catch-up test
        // below gets 2 and no ruby.
        Assert.Equal(1, PlayerData.Instance.DayDailyInfoDic[Today.Ticks]);
        Assert.Equal(10, PlayerData.Instance.MonthDailyInfoDic[month]);

        // The calendar from the win panel: the crown flies to the day, the cup grows back.
        Game.Run("tap btnCalendar");
        // Right after the tap the crown has not landed and the cup is at three times its size.
        // After 3 seconds both animations have finished and the temporary cup is gone.
        Assert.False(Day(Today.Day).CompleteIcon1.gameObject.activeSelf);
        Assert.Equal(Vector3.one * 3, DailyChallengePanel.Instance.CurrentCup.transform.localScale);
        Game.Run("wait 3");
        Assert.True(Day(Today.Day).CompleteIcon1.gameObject.activeSelf);
        Assert.Equal(Vector3.one, DailyChallengePanel.Instance.CurrentCup.transform.localScale);
        // A count of 10 is the lowest that gives cup1, as the cups test also shows.
        Assert.Equal("cup1", DailyChallengePanel.Instance.CurrentCup.sprite.name);
        Assert.Null(Engine.FindActive("TempCurrentCup"));
        Assert.Null(Engine.FindActive("DailyChallengeWinPanel(Clone)"));

        // Won again: no second count, the calendar opens without the crown; next game deals afresh.
        Game.Run("tap Day" + Today.Day);
        Assert.Equal("REPLAY", DailyChallengePanel.Instance.PlayText.text);
        PlayAndWin();
        Assert.Equal(10, PlayerData.Instance.MonthDailyInfoDic[month]);
        // btnNext leaves the daily mode and deals an ordinary new game.
        Game.Run("tap btnNext", "wait 3");
        Assert.False(GameData.Instance.DailyChallenge);
        Assert.NotEqual(EasyDeal, string.Join("_", GameData.Instance.PokerCardsListForRestart));
        Assert.Equal(GameState.Playing, GameData.Instance.state);
    }

    [Fact]
    public void InJanuaryADayOfDecemberIsACatchUpCountedUnderItsOwnYearAndKeptAcrossARestart()
    {
        // The server clock is pinned in January, so the left arrow reaches December of the year
        // before.
        StartServer(true, new DateTime(2027, 1, 15, 12, 0, 0));
        BootSynced();
        Game.Run("tap btnDailyChallenge", "wait 1", "tap btnLeft", "tap Day31");
        Assert.Equal("December 31", DailyChallengePanel.Instance.DateText.text);
        PlayAndWin();

        DateTime day = new DateTime(2026, 12, 31);
        // The record is keyed by the played day, not by Today. The value 2 marks a catch-up win,
        // and the month key is that year followed by 12.
        Assert.Equal(2, PlayerData.Instance.DayDailyInfoDic[day.Ticks]);
        Assert.False(DailyChallengeWinPanel.Instance.RubyImage.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.Instance.MonthDailyInfoDic["202612"]);

        Game.Run("tap btnCalendar", "wait 3");
        Assert.Equal("December", DailyChallengePanel.Instance.MonthTitle.text);
        Assert.True(Day(31).CompleteIcon2.gameObject.activeSelf);
        Game.Run("tap btnCup");
        // With one day counted in a 31-day month, the cups are 9 days short of 10, 19 short of 20
        // and 30 short of 31.
        Assert.Equal("9 more days to win the Bronze Cup.\n19 more days to win the Silver Cup.\n30 more days to win the Gold Cup.", Alert());

        // The time sync at the next start keeps last month's count.
        Game.Restart();
        Until(() => TimeManager.Init.SyncComplete);
        Game.Run("tap btnDailyChallenge", "wait 1", "tap btnLeft", "tap btnCup");
        Assert.Equal("9 more days to win the Bronze Cup.\n19 more days to win the Silver Cup.\n30 more days to win the Gold Cup.", Alert());
    }

    [Fact]
    public void OnAServerErrorTheAlertShowsAndNewGamePulses()
    {
        StartServer(false);
        BootSynced();
        Game.Run("tap btnDailyChallenge", "wait 1");
        // The New Game button's pulse is off until the load fails.
        Assert.False(NewGamePage.Instance.btnNewGameEffect.IsEnable);
        Play();
        Until(() => LoadingPanel.Instance == null);
        Assert.Equal("The daily challenge could not be loaded. Please try again later.", Alert());
        Assert.True(NewGamePage.Instance.btnNewGameEffect.IsEnable);
        // A failed load deals no cards.
        Assert.Equal(0, NewGamePage.Instance.DealCardsTotalList.Sum(c => c.Count));
    }

    [Fact]
    public void EachPlayClosesItsLoadingPanelWhenTheDealComes()
    {
        StartServer();
        BootSynced();
        // Twenty plays run in a row, each waiting for its own loading panel to close. A play that
        // leaves one open fails in Until.
        for (int i = 0; i < 20; i++)
        {
            Game.Run("tap btnDailyChallenge", "wait 0.3");
            Play();
            Until(() => LoadingPanel.Instance == null);
            Game.Run("wait 1");
        }
    }

    [Fact]
    public void TheTableButtonOpensTheCalendarOnlyWithTimeSync()
    {
        // The proxy points at a local port the test expects no answer from, so the sync completes
        // unsynced and an alert replaces the calendar.
        WWW.ProxyAddress = "http://127.0.0.1:9";
        Game.Boot();
        Until(() => TimeManager.Init.SyncComplete);
        Game.Run("tap btnDailyChallenge", "wait 1");
        Assert.Equal("The daily challenge needs an internet connection. Please try again later.", Alert());
        Assert.True(DailyChallengePanel.Instance == null);

        // The same test then starts the server and boots again, this time synced.
        StartServer();
        BootSynced();
        Game.Run("tap btnDailyChallenge", "wait 1");
        Assert.True(DailyChallengePanel.Instance.gameObject.activeSelf);
        // The calendar also opens from btnDaily on the new-game page.
        Game.Run("tap DailyChallengePanel(Clone)/Top/btnClose", "tap btnStartGame", "wait 1", "tap btnDaily", "wait 1");
        Assert.True(DailyChallengePanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void TheArrowsGoToLastMonthAndBackAndAlertBeyond()
    {
        StartServer();
        BootSynced();
        DateTime last = Today.AddMonths(-1);
        Game.Run("tap btnDailyChallenge", "wait 1", "tap btnLeft");
        DailyChallengePanel panel = DailyChallengePanel.Instance;
        // The title uses invariant English month names, and one item is active for each day of
        // last month.
        Assert.Equal(CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(last.Month), panel.MonthTitle.text);
        Assert.Equal(DateTime.DaysInMonth(last.Year, last.Month), panel.DailyChallengeItemList.Count(d => d.gameObject.activeSelf));
        Game.Run("tap btnLeft");
        Assert.Equal("Only this month and last month can be played.", Alert());
        // btnOk dismisses the alert before the right arrow returns to this month, and a second
        // right arrow is refused.
        Game.Run("tap btnOk", "tap btnRight");
        Assert.Equal(Today.Month, panel.ReferDateTime.Month);
        Game.Run("tap btnRight");
        Assert.Equal("Next month's challenges are not open yet.", Alert());
    }

    [Fact]
    public void TheHelpPagesTurnWithTheArrows()
    {
        StartServer();
        BootSynced();
        Game.Run("tap btnDailyChallenge", "wait 1", "tap btnHelp");
        DailyHelpPanel help = DailyHelpPanel.Instance;
        Assert.Equal("Every day brings a new deal, and every deal can be won.", help.TipText.text);
        Assert.False(help.BtnLeft.interactable);
        // Two right taps reach the third and last page, whose right arrow is disabled. One left
        // tap goes back to the second page.
        Game.Run("tap DailyHelpPanel(Clone)/Panel/btnRight", "tap DailyHelpPanel(Clone)/Panel/btnRight");
        Assert.StartsWith("Collect crowns", help.TipText.text);
        Assert.True(help.StepList[2].activeSelf);
        Assert.False(help.BtnRight.interactable);
        Game.Run("tap DailyHelpPanel(Clone)/Panel/btnLeft");
        Assert.StartsWith("Win a day's deal", help.TipText.text);
        Game.Run("tap DailyHelpPanel(Clone)/Panel/btnOk", "wait 0.1");
        Assert.True(DailyHelpPanel.Instance == null);
    }

    [Fact]
    public void DayStatesShowTheirIconsAndDaysAfterTodayAreLocked()
    {
        StartServer();
        BootSynced();
        // On the first two days of last month, day 1 gets a crown record (1) and day 2 a catch-up
        // record (2). Day 3 has no record.
        DateTime last = new DateTime(Today.Year, Today.Month, 1).AddMonths(-1);
        PlayerData.Instance.DayDailyInfoDic[last.Ticks] = 1;
        PlayerData.Instance.DayDailyInfoDic[last.AddDays(1).Ticks] = 2;
        Game.Run("tap btnDailyChallenge", "wait 1");
        int days = DateTime.DaysInMonth(Today.Year, Today.Month);
        Assert.True(Day(Today.Day).GetComponent<UnityEngine.UI.Button>().interactable);
        // Every later day of this month must be locked. On the month's last day the range is empty
        // and there is nothing to check.
        Assert.All(Enumerable.Range(Today.Day + 1, days - Today.Day), d => Assert.False(Day(d).GetComponent<UnityEngine.UI.Button>().interactable));
        Assert.True(Day(Today.Day).SelectItem);

        Game.Run("tap btnLeft");
        Assert.True(Day(1).CompleteIcon1.gameObject.activeSelf);
        Assert.True(Day(2).CompleteIcon2.gameObject.activeSelf);
        Assert.True(Day(3).NumberTextGo.activeSelf);
        Assert.False(Day(3).CompleteIcon1.gameObject.activeSelf || Day(3).CompleteIcon2.gameObject.activeSelf);
        Game.Run("tap Day1");
        // A won day shows Solved! and offers a replay.
        Assert.Equal("Solved!", DailyChallengePanel.Instance.NotOpenYetText.text);
        Assert.Equal("REPLAY", DailyChallengePanel.Instance.LandscapePlayText.text);
    }

    [Fact]
    public void TheMonthCountGivesTheCupsInTheCalendarAndTheTrophies()
    {
        StartServer();
        BootSynced();
        string month = Today.Year + "" + Today.Month;
        int days = DateTime.DaysInMonth(Today.Year, Today.Month);
        Game.Run("tap btnDailyChallenge", "wait 1");
        // The counts sit on each side of each threshold: below 10 gives cup0, 10 to 19 gives cup1,
        // 20 up to one short of the month's days gives cup2, and every day gives cup3.
        foreach (var cup in new[] { Tuple.Create(9, "cup0"), Tuple.Create(10, "cup1"), Tuple.Create(19, "cup1"), Tuple.Create(20, "cup2"), Tuple.Create(days - 1, "cup2"), Tuple.Create(days, "cup3") })
        {
            PlayerData.Instance.MonthDailyInfoDic[month] = cup.Item1;
            // The panel is closed and reopened so that it reads the new count.
            Game.Run("tap DailyChallengePanel(Clone)/Top/btnClose", "tap btnDailyChallenge", "wait 1");
            Assert.Equal(cup.Item2, DailyChallengePanel.Instance.CurrentCup.sprite.name);
        }
        PlayerData.Instance.MonthDailyInfoDic[month] = 12;
        Game.Run("tap btnCup");
        // At 12 the bronze cup is won, silver needs 20 - 12 = 8 more days, and gold needs the rest
        // of the month.
        Assert.Equal(string.Format("Bronze Cup won!\n8 more days to win the Silver Cup.\n{0} more days to win the Gold Cup.", days - 12), Alert());

        Game.Run("tap btnOk", "tap btnTrophies", "wait 1");
        MonthPanel trophies = MonthPanel.Instance;
        // Months are indexed from 0 in the list, so this item is the current month.
        MonthItem item = trophies.MonthItemList[Today.Month - 1];
        Assert.Equal("cup1", item.CupIcon.sprite.name);
        Assert.Equal("bg_cup_red", item.ImageBg.image.sprite.name);
        Assert.Equal("bg_month_green", item.MonthBg.sprite.name);
        Assert.Equal(string.Format("12/{0} days solved. 8 more days to win the Silver Cup.", days), trophies.DescText.text);
        Assert.All(trophies.MonthItemList.Skip(Today.Month), m => Assert.False(m.ImageBg.interactable));
        // The January check runs only when the current month is later than February.
        if (Today.Month > 2)
        {
            // January's key is the year followed by 1, and 31 covers every day of January, which
            // gives cup3.
            PlayerData.Instance.MonthDailyInfoDic[Today.Year + "1"] = 31;
            Game.Run("tap MonthPanel(Clone)/Panel/btnClose", "tap btnTrophies", "wait 1");
            MonthItem january = MonthPanel.Instance.MonthItemList[0];
            Assert.Equal("cup3", january.CupIcon.sprite.name);
            Assert.Equal("bg_month_blue", january.MonthBg.sprite.name);
            Game.Run("tap MonthPanel(Clone)/Panel/Months/Month1/btnMonth");
            Assert.Equal("January", MonthPanel.Instance.MonthTitle.text);
            Assert.Equal("Every day solved: all cups won!", MonthPanel.Instance.DescText.text);
        }
    }
}
