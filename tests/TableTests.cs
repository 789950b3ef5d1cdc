/*
 * Plays the table by hand through Game.Run and direct calls on NewGamePage and GameData, then
 * checks card lists, positions, score, moves and panels. Deal builds a deal-file string from
 * partly given columns and stock, and Play loads it the way a replay does, so a test can set up an
 * exact board; NewDeal starts a shuffled one with chosen draw and score modes. Find, Names, Board
 * and Layout turn the page's column, foundation, waste and stock lists into strings that are
 * compared before and after undo, replay and resume.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Play on the table through the game as the host runs it: draw, tap, drag, double-tap,
/// auto-complete, undo, hint, score, game over, save and resume.
/// </summary>
public class TableTests
{
    // Columns bottom to top (null: any card left), and the stock's first cards, top first.
    private static readonly string[][] Moves =
    {
        new[] { "Spade1" }, new[] { "Club11", "Spade2" }, new[] { null, null, "Heart13" }, new[] { null, null, null, "Club10" },
        new[] { null, null, null, null, "Heart9" }, new[] { null, null, null, null, null, "Spade8" },
        new[] { null, null, null, null, null, null, "Heart3" }
    };

    /// <summary>
    /// Spade3 can follow Spade1 and Spade2 home, and Diamond7 fits on Spade8.
    /// </summary>
    private static readonly string[] MovesStock = { "Spade3", "Diamond7" };

    // Nothing can ever move: aces and queens are face down, the stock holds none of them.
    private static readonly string[][] Dead =
    {
        new[] { "Spade2" }, new[] { "Spade1", "Club2" }, new[] { "Heart1", "Club1", "Heart2" },
        new[] { "Diamond1", "Spade12", "Heart12", "Diamond2" }, new[] { "Club12", "Diamond12", null, null, "Spade13" },
        new[] { null, null, null, null, null, "Club13" }, new[] { null, null, null, null, null, null, "Heart13" }
    };

    // Once the stock is drawn, every card can be collected in turn.
    private static readonly string[][] Collectable =
    {
        new[] { "Heart13" }, new[] { "Heart12", "Club13" }, new[] { "Diamond13", "Diamond12", "Diamond11" },
        new[] { "Diamond10", "Diamond9", "Diamond8", "Diamond7" }, new[] { "Club12", "Club11", "Club10", "Club9", "Club8" },
        new[] { "Diamond6", "Diamond5", "Diamond4", "Diamond3", "Diamond2", "Diamond1" },
        new[] { "Club7", "Club6", "Club5", "Club4", "Club3", "Club2", "Club1" }
    };

    /// <summary>
    /// Heart11 down to Heart1, then Spade13 down to Spade1: 24 cards with Heart11 drawn first.
    /// </summary>
    private static readonly string[] CollectableStock = Enumerable.Range(1, 11).Reverse().Select(n => "Heart" + n)
        .Concat(Enumerable.Range(1, 13).Reverse().Select(n => "Spade" + n)).ToArray();

    private static NewGamePage Page
    {
        get { return NewGamePage.Instance; }
    }

    /// <summary>
    /// The 52 tokens of a deal file that deals these columns and this stock.
    /// </summary>
    private static string Deal(string[][] columns, params string[] stockTopFirst)
    {
        string[] suits = { "Spade", "Heart", "Club", "Diamond" };
        // Named cards are reserved; the rest, in the order Spade, Heart, Club, Diamond with ranks
        // 1 to 13, fill the null slots and then the stock.
        HashSet<string> used = new HashSet<string>(columns.SelectMany(c => c).Where(c => c != null).Concat(stockTopFirst));
        Queue<string> rest = new Queue<string>(suits.SelectMany(s => Enumerable.Range(1, 13).Select(n => s + n)).Where(c => !used.Contains(c)));
        // Column j must hold exactly j + 1 entries, bottom first; the nulls are filled as they are
        // met.
        string[][] cols = columns.Select(c => c.Select(x => x ?? rest.Dequeue()).ToArray()).ToArray();
        List<string> stock = stockTopFirst.ToList();
        while (stock.Count < 24)
        {
            stock.Add(rest.Dequeue());
        }
        string[] cards = new string[52];
        // The stock is written in reverse: its top card becomes token 23 and its bottom token 0.
        for (int i = 0; i < 24; i++)
        {
            cards[23 - i] = stock[i];
        }
        // Columns fill from token 51 down, row by row across the columns that deep: row 0 of
        // columns 0 to 6 takes 51 to 45, row 1 of columns 1 to 6 takes 44 to 39, and so on to
        // column 6's top at 24.
        int k = 51;
        for (int row = 0; row < 7; row++)
        {
            for (int j = row; j < 7; j++)
            {
                cards[k--] = cols[j][row];
            }
        }
        // "Heart13" is written as the token "13|Heart".
        return string.Join("_", cards.Select(c => c.TrimStart("SpadeHrtClubDimon".ToCharArray()) + "|" + c.TrimEnd("0123456789".ToCharArray())));
    }

    /// <summary>
    /// Deals the given deal as a replay does (GameOverPanel.OnReStartRelease).
    /// </summary>
    private static void Play(string deal, int draw = 1, int scoreMode = 2)
    {
        GameData data = GameData.Instance;
        data.scoreMode = scoreMode;
        data.cardMode = draw;
        data.StartGameDrawStatue = draw;
        // Modes go in before Intial and the replay fields after it, as in the replay step further
        // down.
        data.Intial();
        // IsRestart with the parsed list makes StartGame lay out exactly these cards; WinningDeal
        // cleared keeps the game over panel's new game an ordinary one.
        data.IsRestart = true;
        data.WinningDeal = false;
        data.PokerCardsListForRestart = deal.Split('_').Select(PokerCardsForRestart.StringToPokerCardsForRestart).ToList();
        Page.StartGame();
        Game.Run("wait 3");
    }

    /// <summary>
    /// A shuffled deal, as the new game menu's random deal starts it.
    /// </summary>
    private static void NewDeal(int draw, int scoreMode = 2)
    {
        // Modes go both to the saved settings and to the running GameData; with no IsRestart,
        // StartGame deals a fresh shuffle.
        CommonSetting.Instance.Draw3 = draw == 3;
        CommonSetting.Instance.ScoreMode = scoreMode;
        GameData data = GameData.Instance;
        data.scoreMode = scoreMode;
        data.cardMode = draw;
        data.StartGameDrawStatue = draw;
        data.DailyChallenge = false;
        data.Intial();
        Page.StartGame();
        Game.Run("wait 3");
    }

    private static void Tap(params string[] names)
    {
        foreach (string name in names)
        {
            // Half a unit lets each card finish its flight before the next tap.
            Game.Run("tap " + name, "wait 0.5");
        }
    }

    // Drags a card so that it lands at (x, y) of the table (Middle's coordinates).
    private static void Drag(string card, float x, float y)
    {
        // The drag point is in the same space as CardBgTransform.position; it is shifted by the
        // target minus the card's local position, so a card at local (0, 250) sent to (100, 280)
        // is dragged 100 right and 30 up.
        Vector3 from = Find(card).mTransform.localPosition;
        Vector3 at = Find(card).CardBgTransform.position;
        Game.Run(string.Format("drag {0} {1} {2}", card, at.x + x - from.x, at.y + y - from.y), "wait 0.5");
    }

    private static void DrawAll()
    {
        // Taps the stock's top card until the stock is empty; the assert fails rather than loop
        // forever if a tap draws nothing.
        while (Page.washedCardsList.Count > 0)
        {
            int left = Page.washedCardsList.Count;
            Tap(Page.washedCardsList.Last().name);
            Assert.True(Page.washedCardsList.Count < left);
        }
    }

    private static PokerCard Find(string name)
    {
        // Single throws when the name is missing or appears twice, so it also checks that the card
        // is in exactly one list.
        return Page.DealCardsTotalList.Concat(Page.CollectionCardsTotalList).SelectMany(c => c)
            .Concat(Page.OpenCardsList).Concat(Page.washedCardsList).Single(c => c.name == name);
    }

    private static string Names(IEnumerable<PokerCard> cards)
    {
        // b marks face-down cards, so a snapshot also catches a card turned over.
        return string.Join(",", cards.Select(c => c.name + (c.IsBack ? "b" : "")));
    }

    private static string Column(int i)
    {
        return Names(Page.DealCardsTotalList[i]);
    }

    private static string Board()
    {
        // Columns, foundations, waste and stock, split by bars.
        return string.Join(" ", Page.DealCardsTotalList.Select(Names)) + " | " + string.Join(" ", Page.CollectionCardsTotalList.Select(Names))
            + " | " + Names(Page.OpenCardsList) + " | " + Names(Page.washedCardsList);
    }

    private static string Layout()
    {
        // Local position and parent name for every card outside the stock.
        return string.Join(" ", Page.DealCardsTotalList.Concat(Page.CollectionCardsTotalList).SelectMany(c => c).Concat(Page.OpenCardsList)
            .Select(c => c.name + c.mTransform.localPosition + c.mTransform.parent.name));
    }

    private static string Top(int column)
    {
        // Throws on an empty column.
        return Page.DealCardsTotalList[column].Last().name;
    }

    [Fact]
    public void StockDrawsOneOrThreeAndRecyclesTheWaste()
    {
        Game.Boot();
        PokerCard top = Page.washedCardsList.Last();
        // In Boot's draw-one deal the stock's top card turns face up onto the waste at (120, 523)
        // and counts as one move.
        Tap(top.name);
        Assert.Equal(new[] { top }, Page.OpenCardsList);
        Assert.False(top.IsBack);
        Assert.Equal(new Vector3(120, 523), top.mTransform.localPosition);
        Assert.Equal(23, Page.washedCardsList.Count);
        Assert.Equal("1", Page.stepCountsNumber.text);

        NewDeal(3);
        List<PokerCard> stock = Page.washedCardsList.ToList();
        Tap(stock.Last().name);
        // Draw three takes the last three stock cards and fans them at x 120, 150 and 180, the
        // last one taken on the right.
        Assert.Equal(stock.Skip(21).Reverse(), Page.OpenCardsList);
        Assert.Equal(new float[] { 120, 150, 180 }, Page.OpenCardsList.Select(c => c.mTransform.localPosition.x));

        // Eight draws of three empty the stock; tapping it then returns all 24 face down at (306,
        // 523) in their first order, and the recycle makes the ninth move.
        DrawAll();
        Assert.Equal(24, Page.OpenCardsList.Count);
        Tap("Stock");
        Assert.Empty(Page.OpenCardsList);
        Assert.Equal(stock, Page.washedCardsList);
        Assert.All(Page.washedCardsList, c => Assert.True(c.IsBack && c.mTransform.localPosition == new Vector3(306, 523)));
        Assert.Equal("9", Page.stepCountsNumber.text);
    }

    [Fact]
    public void VegasRecyclesTwiceInDrawThreeAndNeverInDrawOne()
    {
        Game.Boot();
        NewDeal(1, 3);
        Assert.Equal("-52", Page.scoreValueNumber.text);
        // Draw one Vegas hides the recycle button and shows the disabled stock image from the
        // start.
        Assert.False(Page.btnResetBackCards.gameObject.activeSelf);
        Assert.True(Page.unenableSpritebg.activeSelf);

        NewDeal(3, 3);
        Assert.True(Page.btnResetBackCards.gameObject.activeSelf);
        for (int pass = 0; pass < 2; pass++)
        {
            DrawAll();
            Tap("Stock");
            Assert.Equal(24, Page.washedCardsList.Count);
        }
        Game.Run("wait 1");
        // Two recycles bring the pass count from 3 to 1, and the recycle button goes away.
        Assert.Equal(1, GameData.Instance.flipCardCount);
        Assert.False(Page.btnResetBackCards.gameObject.activeSelf);
        Assert.True(Page.unenableSpritebg.activeSelf);

        // Undoing the last recycle gives the pass back.
        Tap("btnPopStep");
        // Undo puts the 24 cards back on the waste and restores the count to 2 with the button.
        Assert.Equal(24, Page.OpenCardsList.Count);
        Assert.Equal(2, GameData.Instance.flipCardCount);
        Assert.True(Page.btnResetBackCards.gameObject.activeSelf);
    }

    [Fact]
    public void TapSendsACardToItsBestPlaceOrShakesIt()
    {
        Game.Boot();
        // Heart3 leaves column 2 for column 4 at (100, 280) and Spade13 turns up; columns start at
        // y 360, dropping 10 per face-down card and 40 per face-up one.
        Tap("Heart3");
        Assert.Equal("Heart3", Top(4));
        Assert.Equal(new Vector3(100, 280), Find("Heart3").mTransform.localPosition);
        Assert.Equal("Diamond11b,Spade13", Column(2));

        // Diamond7, top of column 3, has nowhere to go, so it stays in its slot at (0, 330).
        Tap("Diamond7");
        Assert.Equal("Diamond9b,Diamond8b,Heart2b,Diamond7", Column(3));
        Assert.Equal(new Vector3(0, 330), Find("Diamond7").mTransform.localPosition);

        // A card that fits a column and a foundation goes to the foundation.
        Play(Deal(Moves, MovesStock));
        Tap("Spade1", "Spade2");
        // Spade2 could also go on Heart3, but the foundation wins.
        Assert.Equal("Spade1,Spade2", Names(Page.CollectionCardsTotalList[0]));
        Assert.Equal("Heart3", Top(6));
    }

    [Fact]
    public void AnAceOnAFoundationStaysThereAndScoresOnce()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        // Further taps leave the ace at (-300, 523) and add no more points, so the score stays 10.
        Tap("Spade1", "Spade1", "Spade1");
        Assert.Equal("Spade1", Names(Page.CollectionCardsTotalList[0]));
        Assert.Equal(new Vector3(-300, 523), Find("Spade1").mTransform.localPosition);
        Assert.Equal("10", Page.scoreValueNumber.text);
        Tap("btnPopStep");
        Assert.Equal("0", Page.scoreValueNumber.text);
    }

    [Fact]
    public void DragMovesACardOrARunAndAnIllegalDropSnapsBack()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        // Spade8, top of column 5, goes to the next face-up slot under Heart9 in column 4, 40
        // below it.
        Drag("Spade8", 100, 280);
        Assert.Equal("Heart9,Spade8", string.Join(",", Page.DealCardsTotalList[4].Skip(4).Select(c => c.name)));
        // Heart9 moves as a run with Spade8 onto Club10 in column 3, and column 4 turns its new
        // top up.
        Drag("Heart9", 0, 290);
        Assert.Equal("Club10,Heart9,Spade8", string.Join(",", Page.DealCardsTotalList[3].Skip(3).Select(c => c.name)));
        Assert.Equal(new Vector3(0, 250), Find("Spade8").mTransform.localPosition);
        Assert.False(Page.DealCardsTotalList[4].Last().IsBack);

        // x -100 is column 2, whose top is Heart13; the drop is illegal and Heart3 returns to
        // (300, 300).
        Drag("Heart3", -100, 300);
        Assert.Equal("Heart3", Top(6));
        Assert.Equal(new Vector3(300, 300), Find("Heart3").mTransform.localPosition);

        Drag("Spade1", -300, 523);
        Assert.Equal("Spade1", Names(Page.CollectionCardsTotalList[0]));
        Assert.Equal(new Vector3(-300, 523), Find("Spade1").mTransform.localPosition);
        // A card dropped on a foundation is tapped like any other afterwards.
        Drag("Spade2", -300, 523);
        Tap("Spade2");
        Assert.Equal("Spade2", Top(6));

        // A second finger taps the empty column while the king is held.
        PokerCard king = Find("Heart13");
        EventSystem.SimulatePointerDown(king.CardBgTransform.position);
        Game.Run("wait 0.1");
        // The empty column 0 is clicked while Heart13 is still pressed; the king ends in that
        // column at (-300, 360), and the later release leaves it there.
        Page.dealcardbgground[0].onClick.Invoke();
        EventSystem.SimulatePointerUp(king.CardBgTransform.position);
        Game.Run("wait 0.5");
        Assert.Equal("Heart13", Column(0));
        Assert.Equal(new Vector3(-300, 360), king.mTransform.localPosition);
    }

    [Fact]
    public void DoubleTapSendsACardHomeAndADoubleTapOnTheTableCollectsWhatCanGo()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        // The run Heart3-Spade2 has nowhere to go; a double-tap on it sends its top card home.
        Tap("Spade1");
        // Spade2 leaves the foundation for Heart3 in column 6, one face-up step below it.
        Drag("Spade2", 300, 260);
        Game.Run("tap Heart3", "tap Heart3", "wait 0.5");
        Assert.Equal("Spade1,Spade2", Names(Page.CollectionCardsTotalList[0]));
        Assert.Equal("Heart3", Top(6));

        Play(Deal(Moves, MovesStock));
        Tap("Spade3");
        // After Spade3 is drawn, a double-tap on the background sends Spade1, Spade2 and Spade3
        // home and empties the waste: one draw plus three collections make 4 moves.
        Game.Run("tap GameBg", "tap GameBg", "wait 2");
        Assert.Equal("Spade1,Spade2,Spade3", Names(Page.CollectionCardsTotalList[0]));
        Assert.Empty(Page.OpenCardsList);
        Assert.Equal("4", Page.stepCountsNumber.text);
    }

    [Fact]
    public void AutoCompletePromptAndButtonCollectEverything()
    {
        Game.Boot();
        Play(Deal(Collectable, CollectableStock));
        // Once the stock is drawn every card left can go home, so the prompt opens.
        DrawAll();
        Assert.True(AutoCompeltePanel.Instance.PanelTransform.gameObject.activeSelf);
        Tap("Panel/btnAutoComplete");
        // Six units cover the flights; then each foundation holds 13.
        Game.Run("wait 6");
        Assert.All(Page.CollectionCardsTotalList, f => Assert.Equal(13, f.Count));
        // The win's animation, then its panel, closed by the player.
        Game.Run("wait 12", "tap WinPanel(Clone)/Panel/btnClose", "wait 1");

        Play(Deal(Collectable, CollectableStock));
        DrawAll();
        // Later hides the prompt and leaves a button in the bottom bar, raised to y 150, that does
        // the same.
        Tap("btnLater");
        Game.Run("wait 0.5");
        Assert.False(AutoCompeltePanel.Instance.PanelTransform.gameObject.activeSelf);
        Assert.Equal(150, Page.btnAutoComplete.localPosition.y);
        Tap("Bottom/btnAutoComplete");
        Game.Run("wait 6");
        Assert.All(Page.CollectionCardsTotalList, f => Assert.Equal(13, f.Count));
    }

    [Fact]
    public void UndoTakesBackEachKindOfMoveAndItsScore()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        string start = Board();
        Assert.False(Page.btnPopStep.interactable);

        // Draw; column to foundation; column to foundation turning a card up.
        Tap("Spade3", "Spade1", "Spade2");
        // Two cards home at 10 each plus 5 for turning Club11 up make 25; the draw scores nothing.
        Assert.Equal("25", Page.scoreValueNumber.text);
        Tap("btnPopStep");
        Assert.Equal("10", Page.scoreValueNumber.text);
        // Undoing Spade2's move also turns Club11 face down again.
        Assert.True(Page.DealCardsTotalList[1][0].IsBack);
        Assert.Equal("Spade2", Top(1));
        Tap("btnPopStep", "btnPopStep");
        Assert.Equal(start, Board());
        Assert.Equal("0", Page.scoreValueNumber.text);
        Assert.False(Page.btnPopStep.interactable);

        // Foundation to column; waste to foundation; column to column; waste to column.
        Tap("Spade1", "Spade2");
        Drag("Spade2", 300, 260);
        // Taking Spade2 back from the foundation to a column drops the score from 25 to 15; undo
        // restores 25.
        Assert.Equal("15", Page.scoreValueNumber.text);
        Tap("btnPopStep");
        Assert.Equal("Spade1,Spade2", Names(Page.CollectionCardsTotalList[0]));
        Assert.Equal("25", Page.scoreValueNumber.text);
        // Spade3 drawn and sent home adds 10; the undo returns it to the waste and the score to
        // 25.
        Tap("Spade3", "Spade3", "btnPopStep");
        Assert.Equal("Spade3", Page.OpenCardsList.Last().name);
        Assert.Equal("25", Page.scoreValueNumber.text);
        string before = Board();
        Tap("Spade8", "Diamond7", "Diamond7");
        Assert.Equal("Heart9,Spade8,Diamond7", string.Join(",", Page.DealCardsTotalList[4].Skip(4).Select(c => c.name)));
        // Spade8 onto Heart9 turns a card up (+5), Diamond7 is drawn, then goes onto Spade8 from
        // the waste (+5): 35.
        Assert.Equal("35", Page.scoreValueNumber.text);
        Tap("btnPopStep", "btnPopStep", "btnPopStep");
        Assert.Equal(before, Board());
        Assert.Equal("25", Page.scoreValueNumber.text);

        // Recycle.
        DrawAll();
        string waste = Names(Page.OpenCardsList);
        // Undoing a recycle puts the whole waste back in order and leaves the stock empty.
        Tap("Stock", "btnPopStep");
        Assert.Equal(waste, Names(Page.OpenCardsList));
        Assert.Empty(Page.washedCardsList);
    }

    [Fact]
    public void HintShowsEachMoveInTurnAndWithNoneTheGameOverPanel()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        Game.Run("tap btnHint", "wait 0.1");
        // The Moves deal has four hints; each one shown places one marker under
        // CheckStorageTransform.
        Assert.Equal("Hint 1/4", Page.HintDescText.text);
        Assert.Equal(1, Page.CheckStorageTransform.childCount);
        Game.Run("wait 1.25");
        // The next hint is showing by 1.35 after the tap, and five units later the text is
        // cleared.
        Assert.Equal("Hint 2/4", Page.HintDescText.text);
        Game.Run("wait 5");
        Assert.Equal("", Page.HintDescText.text);

        Play(Deal(Dead));
        Game.Run("tap btnHint", "wait 0.1");
        // The dead deal still reports one hint while its stock is full; once the stock is drawn,
        // the game over panel opens.
        Assert.Equal("Hint 1/1", Page.HintDescText.text);
        DrawAll();
        Assert.True(GameOverPanel.Instance.gameObject.activeSelf);
        Tap("btnContinue");
        Assert.False(GameOverPanel.Instance.gameObject.activeSelf);
        // Continue hides the panel; a hint request with no move left opens it again.
        Tap("btnHint");
        Assert.True(GameOverPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void ScoreTimeAndMovesShowOnTheTable()
    {
        Game.Boot();
        Game.Run("wait 2");
        // The clock stays at zero until the first move.
        Assert.Equal("00:00:00", Page.clockValueNumber.text);
        Tap("Heart3");
        Game.Run("wait 2");
        Assert.Equal("00:00:02", Page.clockValueNumber.text);
        Assert.Equal("1", Page.stepCountsNumber.text);
        // Heart3's move turns Spade13 up, worth 5, and counts as one move.
        Assert.Equal("5", Page.scoreValueNumber.text);
    }

    [Theory]
    [InlineData(1, "0")]
    [InlineData(2, "35")]
    [InlineData(3, "-42")]
    public void EachScoreModeCountsTheMovesItsOwnWay(int scoreMode, string score)
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock), 1, scoreMode);
        // Two to the foundation (one turns a card up), one turning a card up, one from the waste.
        Tap("Spade1", "Spade2", "Spade8", "Spade3", "Diamond7", "Diamond7");
        // Mode 1 scores nothing; mode 2 gives 10 and 10 home plus 5, 5 and 5, totalling 35; mode 3
        // starts at -52 and reaches -42, gaining only from the two cards home.
        Assert.Equal(score, Page.scoreValueNumber.text);
        Assert.Equal(score == "0" ? 0 : int.Parse(score), GameData.Instance.score);
    }

    [Fact]
    public void ColumnsTakeOneRankLowerOfTheOtherColourAndFoundationsTheNextOfTheSuit()
    {
        Game.Boot();
        Play(Deal(new[]
        {
            new[] { "Spade9" }, new[] { null, "Heart9" }, new[] { null, null, "Heart8" }, new[] { null, null, null, "Club8" },
            new[] { null, null, null, null, "Heart1" }, new[] { null, null, null, null, null, "Spade2" },
            new[] { null, null, null, null, null, null, "Club13" }
        }));
        // Heart8 goes on Spade9 and Club8 on Heart9; Spade2 and Club13 stay put, Heart1 goes home,
        // and Spade2 still stays with its ace not out.
        Tap("Heart8", "Club8", "Spade2", "Club13", "Heart1", "Spade2");
        Assert.Equal("Spade9,Heart8", Column(0));
        Assert.Equal("Heart9,Club8", string.Join(",", Page.DealCardsTotalList[1].Skip(1).Select(c => c.name)));
        Assert.Equal("Spade2", Top(5));
        Assert.Equal("Club13", Top(6));
        Assert.Equal("Heart1", Names(Page.CollectionCardsTotalList[0]));
    }

    [Fact]
    public void ADealIsLaidOutInItsCardOrderAndAReplayDealsItAgain()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        Assert.Equal("Spade1", Column(0));
        Assert.Equal("Club11b,Spade2", Column(1));
        Assert.Equal("Heart3", Top(6));
        Assert.Equal(new Vector3(300, 300), Find("Heart3").mTransform.localPosition);
        // The stock's last entries are its top: Diamond7, then Spade3 drawn first.
        Assert.Equal(new[] { "Diamond7", "Spade3" }, Page.washedCardsList.Skip(22).Select(c => c.name));

        NewDeal(1);
        string board = Board();
        // A shuffled deal keeps its card order in PokerCardsListForRestart; after a draw,
        // IsRestart deals the same board again and keeps that list.
        List<PokerCardsForRestart> order = GameData.Instance.PokerCardsListForRestart.ToList();
        Tap(Page.washedCardsList.Last().name);
        GameData.Instance.Intial();
        GameData.Instance.IsRestart = true;
        Page.StartGame();
        Game.Run("wait 3");
        Assert.Equal(board, Board());
        Assert.Equal(order.Select(c => c.ToString()), GameData.Instance.PokerCardsListForRestart.Select(c => c.ToString()));
    }

    [Fact]
    public void GameOverPanelReplaysTheDealOrStartsANewOne()
    {
        Game.Boot();
        Play(Deal(Dead));
        string deal = Board();
        DrawAll();
        // Replay deals the same board again and resets the move count.
        Tap("GameOverPanel(Clone)/Panel/btnReplay");
        Assert.False(GameOverPanel.Instance.gameObject.activeSelf);
        Assert.Equal(deal, Board());
        Assert.Equal("0", Page.stepCountsNumber.text);

        // The player waits for the deal to end.
        Game.Run("wait 3");
        DrawAll();
        // New game deals a different board with a full stock and the state back to Playing.
        Tap("GameOverPanel(Clone)/Panel/btnNewGame");
        Game.Run("wait 1");
        Assert.NotEqual(deal, Board());
        Assert.Equal(24, Page.washedCardsList.Count);
        Assert.Equal(GameState.Playing, GameData.Instance.state);

        // After a winning deal, the new game is another winning deal (a bundled one here).
        Play(Deal(Dead));
        GameData.Instance.WinningDeal = true;
        DrawAll();
        Tap("GameOverPanel(Clone)/Panel/btnNewGame");
        Game.Run("wait 3");
        Assert.True(GameData.Instance.WinningDeal);
        Assert.NotEqual(deal, Board());
        Assert.Equal(24, Page.washedCardsList.Count);
    }

    [Fact]
    public void PauseSavesThePlayedBoardAndTheNextStartResumesIt()
    {
        Game.Boot();
        Play(Deal(Moves, MovesStock));
        // Seven moves, the last sending Spade3 home from the waste; the clock runs for two units.
        Tap("Spade1", "Spade2", "Spade8", "Spade3", "Diamond7", "Diamond7", "Spade3");
        Game.Run("wait 2");
        string board = Board();
        string layout = Layout();
        string[] texts = { Page.scoreValueNumber.text, Page.clockValueNumber.text, Page.stepCountsNumber.text };

        Game.Run("pause");
        // Boot(true) starts again from what the pause saved: board, positions, texts and the seven
        // undo steps come back.
        Game.Boot(true);
        Assert.Equal(board, Board());
        Assert.Equal(layout, Layout());
        Assert.Equal(texts, new[] { Page.scoreValueNumber.text, Page.clockValueNumber.text, Page.stepCountsNumber.text });
        Assert.Equal(7, Page.StepActions.Count);

        // The restored undo history works: the last step returns Spade3 to the waste.
        Tap("btnPopStep");
        Assert.Equal("Spade3", Page.OpenCardsList.Last().name);
        Assert.Equal("Spade1,Spade2", Names(Page.CollectionCardsTotalList[0]));
    }
}
