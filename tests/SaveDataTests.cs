/*
 * Each test writes through an object's Save and PlayerPrefs.Save, then Game.NewProcess(true)
 * clears the statics but keeps the save folder, so the next Instance is read back from the stored
 * strings. The tests cover round trips of GameData, PlayerData and CommonSetting, a saved
 * ScoreMode of 0 that reads back as 2, and stored strings that cannot be read, which yield fresh
 * objects rather than an exception.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// The saved data kept through PlayerPrefs in Security's format and read back by a new process.
/// </summary>
public class SaveDataTests
{
    [Fact]
    public void GameDataKeepsTheBoardTheRestartDealAndTheSteps()
    {
        // NewProcess without keepData starts on a new, empty save folder.
        Game.NewProcess();
        GameData data = GameData.Instance;
        data.state = GameState.Pause;
        data.score = 35;
        data.scoreMode = 2;
        data.cardMode = 3;
        // Restart cards are parsed from number|suit strings.
        data.PokerCardsListForRestart = new List<PokerCardsForRestart>
        {
            PokerCardsForRestart.StringToPokerCardsForRestart("1|Spade"),
            PokerCardsForRestart.StringToPokerCardsForRestart("13|Diamond")
        };
        data.PokerCardOptionsLists = new List<List<PokerCardOptions>> { new List<PokerCardOptions> { new PokerCardOptions { CardSuit = Suit.Heart, CardNumber = 7, CardColumn = 3, Isback = true } } };
        data.stepActions.Add(new Assets.Scripts.Component.Element.StepAction { From = -2, To = -1, CardCount = 1 });
        data.Save();
        // PlayerPrefs.Save writes the strings into the folder that the next NewProcess keeps.
        PlayerPrefs.Save();

        Game.NewProcess(true);
        GameData read = GameData.Instance;
        // This is a new instance, so the values below come from the stored string and not from
        // memory.
        Assert.NotSame(data, read);
        Assert.Equal(GameState.Pause, read.state);
        Assert.Equal(35, read.score);
        Assert.Equal(3, read.cardMode);
        Assert.Equal(2, read.PokerCardsListForRestart.Count);
        Assert.Equal(Suit.Diamond, read.PokerCardsListForRestart[1].CardSuit);
        Assert.Equal(13, read.PokerCardsListForRestart[1].CardNumber);
        Assert.Equal(Suit.Heart, read.PokerCardOptionsLists[0][0].CardSuit);
        Assert.True(read.PokerCardOptionsLists[0][0].Isback);
        Assert.Equal(-2, read.stepActions[0].From);
        // This checks the stored text itself, not only the round trip.
        Assert.DoesNotContain("<", PlayerPrefs.GetString("GameData"));
    }

    [Fact]
    public void PlayerDataKeepsDayAndMonthRecords()
    {
        Game.NewProcess();
        PlayerData player = PlayerData.Instance;
        // Day records are keyed by a date's ticks, and month records by a year-and-month string.
        long day = new DateTime(2026, 12, 1).Ticks;
        player.DayDailyInfoDic[day] = 2;
        player.MonthDailyInfoDic["202612"] = 5;
        player.OneCardWonCounts = 4;
        player.Save();
        PlayerPrefs.Save();

        Game.NewProcess(true);
        Assert.Equal(2, PlayerData.Instance.DayDailyInfoDic[day]);
        Assert.Equal(5, PlayerData.Instance.MonthDailyInfoDic["202612"]);
        Assert.Equal(4, PlayerData.Instance.OneCardWonCounts);
    }

    [Fact]
    public void CommonSettingKeepsChoicesAndFillsDefaultsOfOldSaves()
    {
        Game.NewProcess();
        CommonSetting.Instance.Draw3 = true;
        CommonSetting.Instance.LeftHand = true;
        // A saved 0 does not survive: the reload gives 2, the same value a bad save falls back to.
        CommonSetting.Instance.ScoreMode = 0;
        CommonSetting.Instance.Save();
        PlayerPrefs.Save();

        Game.NewProcess(true);
        Assert.True(CommonSetting.Instance.Draw3);
        Assert.True(CommonSetting.Instance.LeftHand);
        Assert.Equal(2, CommonSetting.Instance.ScoreMode);
        // After the reload UserId is filled in, even though the test never set it.
        Assert.False(string.IsNullOrEmpty(CommonSetting.Instance.UserId));
    }

    [Fact]
    public void BadSavedStringsFallBackToFreshData()
    {
        Game.NewProcess();
        PlayerPrefs.SetString("GameData", "not a save");
        PlayerPrefs.SetString("CommonSetting", "not a save");
        PlayerPrefs.SetString("PlayerData", "not a save");
        PlayerPrefs.Save();
        // Every stored string is unreadable, and the reload must still give usable objects.
        Game.NewProcess(true);

        Assert.Equal(GameState.LevelClear, GameData.Instance.state);
        Assert.Equal(0, GameData.Instance.score);
        Assert.Equal(2, CommonSetting.Instance.ScoreMode);
        Assert.Equal(0, PlayerData.Instance.OneCardWonCounts);
        Assert.NotNull(PlayerData.Instance.DayDailyInfoDic);
    }
}
