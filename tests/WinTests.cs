/*
 * Tests the end of a game, starting from a saved board where a single card is left to play.
 * NearlyWon rewrites the save, reboots so that the game resumes it, and dismisses the
 * auto-complete offer. Each test then plays the last card and checks the state changes, the win
 * animation and its timing, the single result panel, and the records kept for each draw and
 * scoring mode. The panel helpers read the panel from the page's UI root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

public class WinTests
{
    private static NewGamePage Page
    {
        get { return NewGamePage.Instance; }
    }

    /// <summary>
    /// Boots on a save that holds a nearly won board, resumed as the game resumes a saved game:
    /// every card on the foundations (spades, hearts, clubs, diamonds) but the king of hearts,
    /// face up on column 0. Score 500, 150 moves, 350 seconds.
    /// </summary>
    private static void NearlyWon(bool animation, int draw = 1, int scoreMode = 2, Action<PlayerData> records = null)
    {
        Game.Boot();
        // The running session is ended before its game data is rewritten, and the data is saved
        // again and rebooted afterwards.
        Engine.SendApplicationQuit();
        GameData data = GameData.Instance;
        // There are thirteen card lists. Lists 9 to 12 hold the four foundations in suit order,
        // and each card's Id is its place in the pile, n − 1.
        data.PokerCardOptionsLists = Enumerable.Range(0, 13).Select(i => new List<PokerCardOptions>()).ToList();
        Suit[] suits = { Suit.Spade, Suit.Heart, Suit.Club, Suit.Diamond };
        for (int f = 0; f < 4; f++)
        {
            for (int n = 1; n <= 13; n++)
            {
                bool last = suits[f] == Suit.Heart && n == 13;
                // Only the king of hearts goes to list 2, with Id 0 and column 0. Every other card
                // goes to foundation column 7 + f.
                data.PokerCardOptionsLists[last ? 2 : 9 + f].Add(new PokerCardOptions { Id = last ? 0 : n - 1, CardSuit = suits[f], CardNumber = n, CardColumn = last ? 0 : 7 + f });
            }
        }
        // Clearing stepActions means the resumed game has no undo history left over from the first
        // boot.
        data.stepActions.Clear();
        data.IsContinue = true;
        data.state = GameState.Playing;
        // The draw count is stored both as the current card mode and as the mode the game started
        // in.
        data.cardMode = draw;
        data.StartGameDrawStatue = draw;
        data.scoreMode = scoreMode;
        data.score = 500;
        data.steps = 150;
        data.playTotalTime = 350;
        data.Save();
        CommonSetting.Instance.WinAnimation = animation;
        CommonSetting.Instance.Save();
        // The records callback runs on the booted player data and is saved before the restart, so
        // it acts as the stored best values.
        if (records != null)
        {
            records(PlayerData.Instance);
            PlayerData.Instance.Save();
        }
        PlayerPrefs.Save();
        Game.Boot(true);
        // The resumed board offers auto-complete; the player says later.
        Game.Run("tap btnLater", "wait 0.5");
    }

    private static int WinPanels()
    {
        // This counts only direct children of the UI root with the clone name, so a second panel
        // would show up as 2.
        return Page.UIParent.Cast<Transform>().Count(t => t.name == "WinPanel(Clone)");
    }

    private static string PanelText(string name)
    {
        return Page.UIParent.Find("WinPanel(Clone)/Panel/" + name).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void TapWinsWithTextAnimationAndOnePanelOfRecords()
    {
        NearlyWon(true);
        Game.Run("tap Heart13", "wait 0.1");
        // The winning move sets the state to Win, shows the text and enables the mask at once, all
        // before any animation starts.
        Assert.Equal(GameState.Win, GameData.Instance.state);
        Assert.True(Page.WinText.gameObject.activeSelf);
        Assert.Equal("You Win!", Page.WinText.text);
        Assert.True(Page.maskForWin.enabled);

        Game.Run("wait 1.2");
        Assert.NotNull(Page.UIParent.GetComponent<GameOverAnimation>());
        // The animation removes itself when it finishes. Only then does the single panel appear
        // and the state move to LevelClear.
        Game.Run("wait 10");
        Assert.Null(Page.UIParent.GetComponent<GameOverAnimation>());
        Assert.False(Page.WinText.gameObject.activeSelf);
        Assert.Equal(1, WinPanels());
        Assert.Equal(GameState.LevelClear, GameData.Instance.state);
        // Standard scoring: 500 + 10 for the king + 700000 / 350 s.
        Assert.Equal("2510", PanelText("YourScore"));
        Assert.Equal("2510", PanelText("BestScore"));
        // Time 350 s shows as 05:50, and moves are the 150 saved plus the king's move.
        Assert.Equal("05:50", PanelText("BestTime"));
        Assert.Equal("151", PanelText("BestMoves"));
        Assert.Equal("New Best Score,Best Time and Best Moves", PanelText("NewRecord"));
        Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
        Assert.Equal(1, PlayerData.Instance.OneCardWinStreak);
    }

    [Theory]
    [InlineData("drag Heart13 160 1163")]
    [InlineData("tap Heart13", "tap Heart13")]
    [InlineData("tap GameBg", "tap GameBg")]
    public void DropDoubleTapAndAutoCollectEachGiveOnePanelAfterTheWait(params string[] win)
    {
        NearlyWon(false);
        // Each input sequence plays the king. With the animation off, the panel appears between
        // 1.2 s and 2.2 s after the move.
        Game.Run(win);
        Game.Run("wait 1.2");
        Assert.Equal(GameState.Win, GameData.Instance.state);
        Assert.Equal(0, WinPanels());
        Game.Run("wait 1");
        Assert.Equal(1, WinPanels());
        Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
        Assert.Equal("2510", PanelText("YourScore"));
    }

    [Theory]
    [InlineData(typeof(SquareAnimation), "0,0,0,0,0")]
    [InlineData(typeof(OlympicAnimation), "11,11,10,10,10")]
    [InlineData(typeof(CardsRotateAnimation), "52")]
    [InlineData(typeof(FourCircleAnimation), "13,13,13,13")]
    [InlineData(typeof(CardsFallAnimation), "52")]
    public void EachAnimationLaysOutTheCardsAndEndsInWinGame(Type type, string cardsPerArea)
    {
        NearlyWon(false);
        // The panel shown after the normal win is closed first, so the count afterwards reflects
        // only the panel that the added animation opens.
        Game.Run("tap Heart13", "wait 2", "tap WinPanel(Clone)/Panel/btnClose", "wait 0.5");
        Assert.Equal(0, WinPanels());

        // As StartWinGameAnimation adds it.
        GameOverAnimation animation = (GameOverAnimation)Page.UIParent.gameObject.AddComponent(type);
        animation.StartEffect();
        Game.Run("wait 0");
        Transform areas = Page.AnimationTransform;
        // The numbers are child counts per animation area after one frame. Their sum is 52, except
        // for the square animation, whose five areas start out empty.
        Assert.Equal(cardsPerArea, string.Join(",", areas.Cast<Transform>().Select(a => a.childCount)));

        Game.Run("wait 10");
        // Unity's overloaded equality reports a destroyed component as null, which shows that the
        // animation removed itself.
        Assert.True(animation == null);
        Assert.Equal(0, areas.childCount);
        Assert.False(Page.maskForWin.enabled);
        Assert.Equal(1, WinPanels());
    }

    [Fact]
    public void RecordsKeepTheBestAndCountPerDrawMode()
    {
        NearlyWon(false, 1, 2, p =>
        {
            p.OneCardStandardHighScore = 5000;
            p.OneCardBestTime = 100;
            p.OneCardBestStep = 200;
            p.OneCardWinStreak = 2;
        });
        Game.Run("tap Heart13", "wait 2");
        Assert.Equal("2510", PanelText("YourScore"));
        // The stored 5000 and 100 s are better than this game's 2510 and 350 s, so they stay. Only
        // 151 moves beats 200.
        Assert.Equal("5000", PanelText("BestScore"));
        Assert.Equal("01:40", PanelText("BestTime"));
        Assert.Equal("151", PanelText("BestMoves"));
        Assert.Equal("New Best Moves", PanelText("NewRecord"));
        Assert.Equal(3, PlayerData.Instance.OneCardWinStreak);

        // Vegas adds no time bonus; draw three keeps its own records.
        NearlyWon(false, 3, 3);
        Game.Run("tap Heart13", "wait 2");
        // Scoring mode 3 adds only 5 for the king and no time bonus: 500 + 5 = 505.
        Assert.Equal("505", PanelText("YourScore"));
        Assert.Equal(505, PlayerData.Instance.ThreeCardsVegasHighScore);
        Assert.Equal(350, PlayerData.Instance.ThreeCardBestTime);
        Assert.Equal(1, PlayerData.Instance.ThreeCardsWonCounts);
        Assert.Equal(1, PlayerData.Instance.ThreeCardWinStreak);
        // The draw-three win is counted only in the three-card records, so the one-card win count
        // stays at 0.
        Assert.Equal(0, PlayerData.Instance.OneCardWonCounts);
    }

    [Theory]
    [InlineData("btnClose")]
    [InlineData("btnNewGame")]
    [InlineData("btnNextGame")]
    public void PanelButtons(string button)
    {
        NearlyWon(false);
        Game.Run("tap Heart13", "wait 2", "tap WinPanel(Clone)/Panel/" + button, "wait 2");
        Assert.Equal(0, WinPanels());
        // Cards still in play are the dealt columns plus the stock.
        int onTable = Page.DealCardsTotalList.Sum(c => c.Count) + Page.washedCardsList.Count;
        int collected = Page.CollectionCardsTotalList.Sum(c => c.Count);
        switch (button)
        {
            case "btnClose":
                Assert.Equal(52, collected);
                break;
            case "btnNewGame":
                // A new game leaves both the table and the foundations empty and turns on the
                // new-game button effect.
                Assert.Equal(0, onTable + collected);
                Assert.True(Page.btnNewGameEffect.IsEnable);
                break;
            default:
                // The next game deals all 52 cards and returns the state to Playing.
                Assert.Equal(52, onTable);
                Assert.Equal(GameState.Playing, GameData.Instance.state);
                break;
        }
    }

    [Fact]
    public void AWinSavedBeforeItsPanelIsRecordedAtTheNextStartOnce()
    {
        NearlyWon(true);
        // The restart comes 0.5 s after the move, before the panel appears. The saved Win is then
        // recorded at startup and the state moved to LevelClear, with no panel shown.
        Game.Run("tap Heart13", "wait 0.5");
        Game.Restart();
        Assert.Equal(GameState.LevelClear, GameData.Instance.state);
        Assert.Equal(0, WinPanels());
        PlayerData p = PlayerData.Instance;
        // The values are wins, best score, best time, best moves and win streak, in that order,
        // all taken from the interrupted game.
        Assert.Equal(new[] { 1, 2510, 350, 151, 1 }, new[] { p.OneCardWonCounts, p.OneCardStandardHighScore, p.OneCardBestTime, p.OneCardBestStep, p.OneCardWinStreak });

        Game.Restart();
        // The state is already LevelClear, so a second restart does not count the same win again.
        Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
    }
}
