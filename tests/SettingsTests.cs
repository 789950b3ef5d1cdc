/*
 * Drives the settings page and the panels it opens by sending tap, wait, drag, rotate, pause,
 * resume and back commands through Game.Run after Game.Boot, then reads sprites, local positions,
 * texts and saved data. Game.Restart checks that a choice outlasts a relaunch, and Logged captures
 * console output so that link and purchase calls, which only print, can be asserted on. Two tests
 * change static state outside the game, the store's PaysForTests flag and a handler on the
 * orientation event, and set it back before they end.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Settings and its panels (jobs 17 to 22): options, statistics, pickers, pages, remove ads,
/// rotation and left hand, through the game as the host runs it.
/// </summary>
public class SettingsTests
{
    /// <summary>
    /// Read on each use rather than cached, so after a Restart it returns the page instance that
    /// exists then.
    /// </summary>
    private static NewGamePage Page
    {
        get { return NewGamePage.Instance; }
    }

    /// <summary>
    /// Name of the sprite on the active object with that name; the settings toggles show their
    /// state this way, for example btn_on or btn_off.
    /// </summary>
    private static string Sprite(string name)
    {
        return Engine.FindActive(name).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Local position, relative to the parent, so layout checks compare against table coordinates
    /// such as (-300, 523) for the first foundation in portrait.
    /// </summary>
    private static Vector3 At(string name)
    {
        return Engine.FindActive(name).transform.localPosition;
    }

    /// <summary>
    /// Runs the commands and returns everything they wrote to the console.
    /// </summary>
    private static string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Standard output goes to the buffer; the finally restores it even when a command throws,
        // so later output reaches the real console again.
        Console.SetOut(log);
        try
        {
            Game.Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Random deal from the new game menu; the three-unit wait lets the dealing animation end
    /// before the table is read.
    /// </summary>
    private static void NewDeal()
    {
        Game.Run("tap btnStartGame", "wait 1", "tap btnRandomDeal", "wait 3");
    }

    [Fact]
    public void OptionsAreKeptAfterARestartAndDrawAndScoreApplyToTheNextDeal()
    {
        Game.Boot();
        // One visit flips four options: win animation and sound off, draw three on, Vegas scoring
        // selected.
        Game.Run("tap btnSetting", "wait 1", "tap btnWinAnimation", "tap btnSound", "tap btnDraw3", "tap btnScoreVegas");
        Assert.Equal("btn_off", Sprite("btnWinAnimation"));
        Assert.Equal("btn_right_blue", Sprite("btnScoreVegas"));
        Game.Run("tap btnClose", "wait 1");
        // The running game still has score mode 2 after the page closes; the new draw and score
        // choices only take effect on the next deal.
        Assert.Equal(2, GameData.Instance.scoreMode);

        // After the relaunch these values come from saved settings, not from the objects that were
        // changed above.
        Game.Restart();
        CommonSetting setting = CommonSetting.Instance;
        Assert.False(setting.WinAnimation);
        Assert.False(setting.IsSound);
        Assert.True(setting.Draw3);
        Assert.Equal(3, setting.ScoreMode);
        Game.Run("tap btnSetting", "wait 1");
        Assert.Equal("btn_off", Sprite("btnSound"));
        Assert.Equal("btn_on", Sprite("btnDraw3"));
        // Standard shows the unselected white sprite because Vegas stayed selected.
        Assert.Equal("btn_middle_white", Sprite("btnScoreStandard"));
        Game.Run("tap btnClose", "wait 1");
        NewDeal();
        Assert.Equal(3, GameData.Instance.cardMode);
        Assert.Equal(3, GameData.Instance.StartGameDrawStatue);
        Assert.Equal("-52", Page.scoreValueNumber.text);
        // Vegas draw three starts at -52 with a pass count of 3; each recycle lowers it by one, as
        // the table tests trace down to 1.
        Assert.Equal(3, GameData.Instance.flipCardCount);
    }

    [Theory]
    [InlineData("btnScoreNone", 0, -1)]
    [InlineData("btnScoreVegas", -52, 1)]
    public void EachScoreModeStartsTheNextDealWithItsScoreAndPasses(string button, int score, int passes)
    {
        Game.Boot();
        Game.Run("tap btnSetting", "wait 1", "tap " + button, "tap btnClose", "wait 1");
        NewDeal();
        Assert.Equal(score, GameData.Instance.score);
        // None starts at 0 with a pass count of -1; Vegas in draw one starts at -52 with 1, so its
        // stock cannot be recycled.
        Assert.Equal(passes, GameData.Instance.flipCardCount);
    }

    [Fact]
    public void StatisticsShowBothDrawModesAndResetOnlyWhenConfirmed()
    {
        Game.Boot();
        // Boot's own deal and this one make two draw-one plays.
        NewDeal();
        Game.Run("tap btnSetting", "wait 1", "tap btnStatistics", "wait 1");
        StatisticsPanel panel = StatisticsPanel.Instance;
        // The deal in play is left out, so of one finished play none is won and one is lost, and
        // the win rate is 0 of 1.
        Assert.Equal("0 (0%)", panel.WonText1.text);
        Assert.Equal("1", panel.LostText1.text);
        Assert.Equal("0", panel.LostText3.text);

        // Reset only asks first; cancelling hides the message and leaves the two plays untouched.
        Game.Run("tap btnReset", "wait 1");
        Assert.True(panel.MessagePanelTransform.gameObject.activeSelf);
        Game.Run("tap btnCancel", "wait 1");
        Assert.False(panel.MessagePanelTransform.gameObject.activeSelf);
        Assert.Equal(2, PlayerData.Instance.OneCardPlayCounts);

        // Confirming clears the counters; Won then shows a bare 0 with no percentage, and the best
        // Vegas score falls back to -52.
        Game.Run("tap btnReset", "wait 1", "tap btnConfirm", "wait 1");
        Assert.Equal("0", panel.WonText1.text);
        Assert.Equal("0", panel.LostText1.text);
        Assert.Equal("-52", panel.HighVegasScoreText1.text);
        Game.Run("tap StatisticsPanel(Clone)/Panel/btnClose", "wait 1");
        // Closing the panel destroys it, so its Instance compares equal to null.
        Assert.True(StatisticsPanel.Instance == null);
        // The relaunch shows that the cleared counts were saved.
        Game.Restart();
        Assert.Equal(0, PlayerData.Instance.OneCardPlayCounts);
    }

    [Fact]
    public void StatisticsCountTheGameInPlayAsNotLostAndNeverShowFewerPlaysThanWins()
    {
        Game.Boot();
        PlayerData data = PlayerData.Instance;
        // Counts are written straight into PlayerData; draw three has more wins (2) than plays
        // (1).
        data.OneCardPlayCounts = 5;
        data.OneCardWonCounts = 3;
        data.OneCardBestTime = 125;
        data.ThreeCardsPlayCounts = 1;
        data.ThreeCardsWonCounts = 2;
        data.ThreeCardWinStreak = 2;
        Game.Run("tap btnSetting", "wait 1", "tap btnStatistics", "wait 1");
        StatisticsPanel panel = StatisticsPanel.Instance;
        // Draw one: 5 plays less the one in play leaves 4 finished, 3 won is 75% and 1 is lost;
        // 125 seconds shows as 00:02:05.
        Assert.Equal("3 (75%)", panel.WonText1.text);
        Assert.Equal("1", panel.LostText1.text);
        Assert.Equal("00:02:05", panel.ShortWinTimeText1.text);
        // Draw three has no game in play; its plays are raised to the 2 wins, giving 100% and none
        // lost, and the raised count is written back to PlayerData.
        Assert.Equal("2 (100%)", panel.WonText3.text);
        Assert.Equal("0", panel.LostText3.text);
        Assert.Equal("2", panel.LongWinStreakText3.text);
        Assert.Equal(2, data.ThreeCardsPlayCounts);
    }

    [Fact]
    public void PickersChangeTheTableAtOnceAndAreKept()
    {
        Game.Boot();
        Game.Run("tap btnSetting", "wait 1", "tap btnCardBack", "wait 1", "tap CardBack5", "wait 1");
        // Column 6's bottom card is face down, so the chosen back shows at once; the back image is
        // the card's second child.
        Assert.Equal("bg_cardback_5", Page.DealCardsTotalList[6][0].transform.GetChild(1).GetComponent<Image>().sprite.name);
        Game.Run("tap CardBackPanel(Clone)/Panel/btnClose", "wait 1", "tap btnCardFace", "wait 1", "tap btnNormalFace", "wait 1");
        // Column 0's only card is face up; the face sprite is the second child of its first child.
        Assert.Equal("card_spade5", Page.DealCardsTotalList[0][0].transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite.name);
        Game.Run("tap CardFacePanel(Clone)/Panel/btnClose", "wait 1", "tap btnBackground", "wait 1", "tap Background3", "wait 1");
        // Background3 keeps the background_0 sprite and tints it with the colour at index 3 of
        // GameConfig.BackgroundColor, while Background7 swaps in its own sprite.
        Assert.Equal("background_0", Page.GameBg.sprite.name);
        Assert.Equal(GameConfig.BackgroundColor[3], Page.GameBg.color);
        Game.Run("tap Background7", "wait 1");
        Assert.Equal("background_7", Page.GameBg.sprite.name);
        Game.Run("tap BackGroundPanel(Clone)/Panel/btnClose", "wait 1");
        // The settings page previews show the choices; the face preview uses the spade 13 of the
        // chosen face set.
        Assert.Equal("bg_cardback_5", Sprite("CardBackImage"));
        Assert.Equal("card_spade13", Sprite("CardFaceImage"));
        Assert.Equal("background_7", Sprite("BackgroundImage"));

        // All three choices are read back after the relaunch.
        Game.Restart();
        Assert.Equal("background_7", Page.GameBg.sprite.name);
        Assert.Equal("card_spade5", Page.DealCardsTotalList[0][0].transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("bg_cardback_5", Page.DealCardsTotalList[6][0].transform.GetChild(1).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PagesOpenAndCloseAndSupportAndTermsPrintTheirLinks()
    {
        Game.Boot();
        Game.Run("tap btnSetting", "wait 1", "tap btnRules", "wait 1");
        Assert.True(RulesPanel.Instance.gameObject.activeSelf);
        Game.Run("tap RulesPanel(Clone)/Panel/btnClose", "wait 1", "tap btnHelp", "wait 1");
        Assert.True(RulesPanel.Instance == null);
        Assert.True(HelpPanel.Instance.gameObject.activeSelf);
        // back closes Help just as the close buttons close the other panels, each time leaving the
        // settings page open beneath.
        Game.Run("back", "wait 1", "tap btnPrivacy", "wait 1");
        Assert.True(HelpPanel.Instance == null);
        Assert.True(PrivacyPolicyPanel.Instance.gameObject.activeSelf);
        Game.Run("tap PrivacyPolicyPanel(Clone)/Panel/btnClose", "wait 1");
        Assert.True(PrivacyPolicyPanel.Instance == null);
        Assert.True(SettingPanel.Instance.gameObject.activeSelf);

        // Contact and Terms only print an OpenURL line, so the captured console is how their links
        // are checked; the mail subject is URL-encoded.
        string log = Logged("tap btnContact", "tap btnTerms");
        Assert.Contains("OpenURL: mailto:support@solitaire-app.example?subject=Solitaire%20-%20Support%20", log);
        Assert.Contains("OpenURL: http://www.solitaire-app.example/terms-of-service.html", log);
    }

    [Fact]
    public void RemoveAdsEndsUnpaidAndAPaidAnswerOnlyNoticesAndReports()
    {
        Game.Boot();
        Game.Run("tap btnSetting", "wait 1");
        // With the default store the purchase is declined and ad removal stays off.
        Assert.Contains("OnPurchaseFailed:PaymentDeclined", Logged("tap btnRemoveAd", "wait 1"));
        Assert.False(PlayerData.Instance.RemvoeAd);

        // With PaysForTests set the store approves the purchase; the finally clears it even if the
        // run throws, so other tests keep getting declines.
        StandInStore.PaysForTests = true;
        string log;
        try
        {
            log = Logged("tap btnRemoveAd", "wait 1");
        }
        finally
        {
            StandInStore.PaysForTests = false;
        }
        // The approved answer reports a purchase event for removeads and shows the thank-you
        // alert, yet leaves RemvoeAd false.
        Assert.Contains("AppsFlyer event af_purchase: af_content_id=removeads", log);
        Assert.Equal("Thank you! The ads have been removed.", Engine.FindActive("AlertPanel(Clone)/Panel/TitleText").GetComponent<Text>().text);
        Assert.False(PlayerData.Instance.RemvoeAd);
    }

    /// <summary>
    /// Rows give the days until expiry, whether the check comes from pause and resume rather than a
    /// relaunch, and whether removal is still on afterwards: one day past expiry turns it off on
    /// both paths, thirty days ahead keeps it.
    /// </summary>
    [Theory]
    [InlineData(-1, false, false)]
    [InlineData(30, false, true)]
    [InlineData(-1, true, false)]
    public void AnExpiredAdRemovalIsTurnedOffAtStartAndResume(int days, bool resume, bool kept)
    {
        Game.Boot();
        PlayerData.Instance.RemvoeAd = true;
        PlayerData.Instance.AdExpirationDate = DateTime.UtcNow.AddDays(days);
        // Saved first, since the restart branch starts the game again from stored data.
        PlayerData.Instance.Save();
        if (resume)
        {
            Game.Run("pause", "resume");
        }
        else
        {
            Game.Restart();
        }
        Assert.Equal(kept, PlayerData.Instance.RemvoeAd);
    }

    [Fact]
    public void InLandscapeTheSettingsPageScrollsToItsLowestOptionAndBackToItsClose()
    {
        Game.Boot();
        Game.Run("rotate landscape", "wait 1", "tap btnSetting", "wait 1");
        // In landscape the page is taller than the screen, so a tap on Terms at its bottom is
        // refused as off screen.
        Assert.Contains("btnTerms is not on the screen", Logged("tap btnTerms"));
        // Dragging the panel to y 700 brings the lowest option into view; dragging to y 20 returns
        // to the top, where Close is.
        Assert.Contains("OpenURL: http://www.solitaire-app.example/terms-of-service.html", Logged("drag SettingPanel(Clone)/Panel 640 700", "tap btnTerms"));
        Game.Run("drag SettingPanel(Clone)/Panel 640 20", "tap btnClose", "wait 1");
        Assert.False(SettingPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void RotationLaysOutTheTableAndAnOpenPanelAfterADeal()
    {
        Game.Boot();
        NewDeal();
        // A counter on the static OnOrientationChange event checks that each turn raises it once;
        // it is removed at the end so it stops counting in later tests.
        int raised = 0;
        Action count = () => raised++;
        DeviceChange.OnOrientationChange += count;
        Game.Run("tap btnSetting", "wait 1", "rotate landscape", "wait 1");
        Assert.Equal(1, raised);
        Assert.Equal(3, DeviceChange.orientation);
        for (int i = 0; i < 4; i++)
        {
            // Landscape stacks the four foundations down the left side at x -580: y 550, 400, 250
            // and 100.
            Assert.Equal(new Vector3(-580, 550 - 150 * i), At("Foundation" + i));
        }
        // Column tops stay aligned with their empty slots and move from y 360 in portrait to 550.
        Assert.Equal(Page.dealcardbgground[3].transform.localPosition.x, Page.DealCardsTotalList[3][0].transform.localPosition.x);
        Assert.Equal(550, Page.DealCardsTotalList[3][0].transform.localPosition.y);
        // The open settings panel also swaps its CanvasScaler reference resolution, 1280 by 720
        // here and 720 by 1280 back in portrait.
        Assert.Equal(new Vector2(1280, 720), SettingPanel.Instance.GetComponent<CanvasScaler>().referenceResolution);

        Game.Run("rotate portrait", "wait 1");
        Assert.Equal(2, raised);
        Assert.Equal(new Vector3(-300, 523), At("Foundation0"));
        Assert.Equal(360, Page.DealCardsTotalList[3][0].transform.localPosition.y);
        Assert.Equal(new Vector2(720, 1280), SettingPanel.Instance.GetComponent<CanvasScaler>().referenceResolution);
        DeviceChange.OnOrientationChange -= count;
    }

    [Fact]
    public void OrientationSettingHoldsTheScreenAndIsKept()
    {
        Game.Boot();
        // The landscape lock lays the table out for landscape at once, with the device still
        // upright.
        Game.Run("tap btnSetting", "wait 1", "tap btnLandscape", "wait 1");
        Assert.Equal(new Vector3(-580, 550), At("Foundation0"));
        Game.Run("back", "wait 1");

        Game.Restart();
        // On relaunch the saved lock turns the screen to LandscapeLeft and the landscape layout
        // follows.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(new Vector3(-580, 550), At("Foundation0"));
        // Auto follows the device again, so the layout goes back to portrait and then to landscape
        // on a turn; the portrait lock then ignores a later turn.
        Game.Run("tap btnSetting", "wait 1", "tap btnScreenAuto", "wait 1");
        Assert.Equal(new Vector3(-300, 523), At("Foundation0"));
        Game.Run("rotate landscape", "wait 1");
        Assert.Equal(new Vector3(-580, 550), At("Foundation0"));
        Game.Run("tap btnPortrait", "wait 1", "rotate landscape", "wait 1");
        Assert.Equal(new Vector3(-300, 523), At("Foundation0"));
    }

    /// <summary>
    /// Each row gives the orientation and the drag point where Spade1 is dropped; in both it lands
    /// on the second foundation of the mirrored table.
    /// </summary>
    [Theory]
    [InlineData(false, 560, 1163)]
    [InlineData(true, 1220, 480)]
    public void LeftHandMirrorsTheTableAndCardsStillGoToTheFoundations(bool landscape, int x, int y)
    {
        Game.Boot();
        if (landscape)
        {
            Game.Run("rotate landscape", "wait 1");
        }
        // Stock position before the switch; left hand mirrors its x to the other side.
        Vector3 stock = At("Stock");
        Game.Run("tap btnSetting", "wait 1", "tap btnLeftHand");
        if (landscape)
        {
            // The page is taller than the screen: the player scrolls up to its close button.
            Game.Run("drag SettingPanel(Clone)/Panel 640 20");
        }
        Game.Run("tap btnClose", "wait 1");
        Assert.Equal(-stock.x, At("Stock").x);
        // Foundations move to the right: 300 in portrait and 580 in landscape, mirroring -300 and
        // -580.
        Assert.Equal(landscape ? 580 : 300, At("Foundation0").x);
        // These taps, in this order, play Boot's deal until Spade1 is free to drag; each gets 0.4
        // to finish its move.
        foreach (string card in new[] { "Club3", "Club11", "Club5", "Heart9", "Club7", "Club8", "Spade6", "Club12", "Spade3", "Heart11", "Diamond2", "Spade12", "Spade7", "Spade1" })
        {
            Game.Run("tap " + card, "wait 0.4");
        }
        Game.Run(string.Format("drag Spade1 {0} {1}", x, y), "wait 1");
        // Spade1 is the only card on the second foundation and sits exactly on its slot.
        Assert.Equal("Spade1", Page.CollectionCardsTotalList[1].Single().name);
        Assert.Equal(At("Foundation1"), At("Spade1"));
        // A tap on Spade2 finds the same mirrored foundation.
        Game.Run("tap Spade2", "wait 1");
        Assert.Equal("Spade2", Page.CollectionCardsTotalList[1].Last().name);

        Game.Restart();
        // The relaunch comes up in portrait with left hand kept, so the first foundation stays
        // mirrored at 300 in both rows.
        Assert.Equal(300, At("Foundation0").x);
    }
}
