/*
 * Builds the daily challenge calendar in code, registered under Prefabs/DailyChallengePanel when
 * the game loads. Build puts a DailyChallengePanel on a new canvas and hands it every part it
 * makes: masks for both orientations, the top bar, the month row, the day grid and both play
 * areas. Panel buttons call its OnClick with an index: 0 close, 1 help, 2 and 3 the month arrows,
 * 4 cup, 5 play, 6 trophies. The day cells call their own DailyChallengeItem instead.
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The daily challenge calendar: top bar, the month with its arrows, cup and 31 day cells
    /// (DailyChallengeItem, DateNumber 1..31, laid out by the panel from the first cell), and the
    /// play area for portrait (Bottom1) and landscape (Bottom2).
    /// </summary>
    public static class DailyChallengePanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/DailyChallengePanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("DailyChallengePanel");
            DailyChallengePanel panel = root.AddComponent<DailyChallengePanel>();

            panel.MaskForVectical = UiBuilder.Image("Mask", root.transform, 0, 0, 720, 1280).gameObject;
            panel.MaskForLandscape = UiBuilder.Image("MaskLandscape", root.transform, 0, 0, 1280, 720).gameObject;

            panel.TopTransform = UiBuilder.Node("Top", root.transform, 0, 581, 720, 120).transform;
            panel.Title = UiBuilder.Text("Title", panel.TopTransform, 0, 0, "Daily Challenge", 300, 50);
            panel.DailyChallengeIcon = UiBuilder.Image("Icon", panel.TopTransform, -200, 0, 60, 60);
            UiBuilder.Button("btnClose", panel.TopTransform, -310, 0, panel.OnClick, 0, 80, 80);
            UiBuilder.Button("btnHelp", panel.TopTransform, 310, 0, panel.OnClick, 1, 80, 80);

            panel.MiddleTransform = UiBuilder.Node("Middle", root.transform, 0, 0, 720, 900).transform;
            panel.MonthTitle = UiBuilder.Text("MonthTitle", panel.MiddleTransform, 0, 420, "", 300, 50);
            panel.BtnLeft = UiBuilder.Button("btnLeft", panel.MiddleTransform, -220, 420, panel.OnClick, 2, 80, 80);
            panel.BtnRight = UiBuilder.Button("btnRight", panel.MiddleTransform, 220, 420, panel.OnClick, 3, 80, 80);
            panel.CurrentCup = UiBuilder.Button("btnCup", panel.MiddleTransform, -250, 330, panel.OnClick, 4, 100, 100).image;
            UiBuilder.Button("btnTrophies", panel.MiddleTransform, 250, 330, panel.OnClick, 6, 100, 100);

            Transform days = UiBuilder.Node("Days", panel.MiddleTransform, 0, 0, 700, 500).transform;
            panel.DailyChallengeItemList = new List<DailyChallengeItem>();
            for (int day = 1; day <= 31; day++)
            {
                int cell = day - 1;
                // Seven cells a row, 95 apart across and 72 down from (-285, 230): day 10 is cell
                // 9, column 2, row 1, so it sits at (-95, 158). No click action is passed here.
                Button button = UiBuilder.Button("Day" + day, days, -285 + 95 * (cell % 7), 230 - 72 * (cell / 7), (UnityEngine.Events.UnityAction)null, 80, 64);
                DailyChallengeItem item = button.gameObject.AddComponent<DailyChallengeItem>();
                // The click goes to this day's own item, stored as a persistent listener in the
                // button's event.
                UnityEventTools.AddPersistentListener(button.onClick, item.OnClick);
                // DateNumber matches the label text, 1 to 31.
                item.DateNumber = day;
                item.NumberBg = button.image;
                item.CompleteIcon1 = UiBuilder.Image("CompleteIcon1", button.transform, 0, 0, 60, 50);
                item.CompleteIcon2 = UiBuilder.Image("CompleteIcon2", button.transform, 0, 0, 60, 50);
                item.NumberTextGo = UiBuilder.Text("Number", button.transform, 0, 0, day.ToString(), 60, 40).gameObject;
                panel.DailyChallengeItemList.Add(item);
            }

            panel.Bottom1Transform = UiBuilder.Node("Bottom", root.transform, 0, -420, 720, 300).transform;
            panel.DateText = UiBuilder.Text("Date", panel.Bottom1Transform, 0, 80, "", 400, 40);
            panel.NotOpenYetText = UiBuilder.Text("Status", panel.Bottom1Transform, 0, 30, "", 400, 40);
            // Both play buttons send OnClick 5, and only their labels are kept; the landscape area
            // sits right of centre at x 380.
            panel.PlayText = UiBuilder.Text("Text", UiBuilder.Button("btnPlay", panel.Bottom1Transform, 0, -60, panel.OnClick, 5, 300, 90).transform, 0, 0, "PLAY");

            panel.Bottom2Transform = UiBuilder.Node("BottomLandscape", root.transform, 380, 0, 400, 600).transform;
            panel.LandscapeDateText = UiBuilder.Text("Date", panel.Bottom2Transform, 0, 80, "", 400, 40);
            panel.LandscapeNotOpenYetText = UiBuilder.Text("Status", panel.Bottom2Transform, 0, 30, "", 400, 40);
            panel.LandscapePlayText = UiBuilder.Text("Text", UiBuilder.Button("btnPlay", panel.Bottom2Transform, 0, -60, panel.OnClick, 5, 300, 90).transform, 0, 0, "PLAY");
            return root;
        }
    }
}
