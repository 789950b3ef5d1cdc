/*
 * Checks the first launch of a fresh process: the fixed first deal from the bundled file Data/1/74
 * is dealt in draw one while the device turns mid-animation, and a relaunch brings back the same
 * board.
 */
using System.Linq;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Text snapshot of the columns, bottom to top with b after face-down cards, then the stock, so
    /// two boards compare as strings.
    /// </summary>
    private static string Board()
    {
        NewGamePage page = NewGamePage.Instance;
        return string.Join(" ", page.DealCardsTotalList.Select(column => string.Join(",", column.Select(c => c.name + (c.IsBack ? "b" : "")))))
            + " | " + string.Join(",", page.washedCardsList.Select(c => c.name));
    }

    [Fact]
    public void FirstLaunchDealsTheFixedDealAndTheNextStartResumesIt()
    {
        // The player turns the phone while the first deal flies: the screen turns when it ends.
        Game.NewProcess();
        Engine.Boot(Assets.Scenes.Scenes.First);
        // The turn comes half a unit into the deal; afterwards each column starts at y 550 and
        // drops 10 per face-down card, so column 6's top is at 490.
        Game.Run("wait 0.5", "rotate landscape", "wait 4");
        NewGamePage page = NewGamePage.Instance;
        for (int column = 0; column < 7; column++)
        {
            Vector3 slot = page.dealcardbgground[column].transform.localPosition;
            Assert.Equal(new Vector3(slot.x, 550), page.DealCardsTotalList[column][0].transform.localPosition);
            Assert.Equal(new Vector3(slot.x, 550 - 10 * column), page.DealCardsTotalList[column].Last().transform.localPosition);
        }
        // The deal file holds 52 tokens joined by underscores, each written as rank|suit; the last
        // one is the card dealt to column 0.
        string[] deal = Resources.Load<TextAsset>("Data/1/74").text.Split('_');
        for (int column = 0; column < 7; column++)
        {
            Assert.Equal(column + 1, page.DealCardsTotalList[column].Count);
            Assert.False(page.DealCardsTotalList[column].Last().IsBack);
            Assert.All(page.DealCardsTotalList[column].Take(column), c => Assert.True(c.IsBack));
        }
        Assert.Equal(24, page.washedCardsList.Count);
        string[] top = deal[51].Split('|');
        Assert.Equal(top[1] + top[0], page.DealCardsTotalList[0][0].name);
        Assert.Equal(1, GameData.Instance.cardMode);
        string board = Board();

        // The relaunch resumes the saved first deal instead of dealing again.
        Game.Restart();
        Assert.Equal(board, Board());
    }
}
