/*
 * Builds the daily challenge win panel in code, registered under Prefabs/DailyChallengeWinPanel
 * when the game loads. Build makes two full copies, one under a 720 by 1280 Portrait node and one
 * under a 1280 by 720 Landscape node. Each copy has its own ScaleEffect, ruby, record texts and
 * buttons, and both sets are stored on DailyChallengeWinPanel. Matching buttons send the same
 * OnClick index: 0 close, 1 calendar, 2 next, 3 more games.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The daily challenge win panel: the mask, the crown above each layout, and the portrait and
    /// landscape panels with their records and the close, calendar, next game and more-games
    /// buttons.
    /// </summary>
    public static class DailyChallengeWinPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/DailyChallengeWinPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("DailyChallengeWinPanel");
            DailyChallengeWinPanel panel = root.AddComponent<DailyChallengeWinPanel>();
            panel.MaskImage = UiBuilder.Image("Mask", root.transform, 0, 0, 1280, 1280);

            Transform portrait = UiBuilder.Node("Portrait", root.transform, 0, 0, 720, 1280).transform;
            panel.PanelTransform = UiBuilder.Image("Panel", portrait, 0, 0, 620, 800).transform;
            // The ScaleEffect sits on the panel image itself, which holds every record and button
            // of this layout.
            panel.ScaleEffect = panel.PanelTransform.gameObject.AddComponent<ScaleEffect>();
            Transform p = panel.PanelTransform;
            panel.RubyImage = UiBuilder.Image("Ruby", p, 200, 300, 60, 60);
            panel.WinDealText = UiBuilder.Text("WinDeal", p, 0, 260, "", 500, 40);
            panel.NewRecordText = UiBuilder.Text("NewRecord", p, 0, 200, "", 500, 40);
            // Records come in pairs, yours at x -120 and best at 120, with rows for score, time
            // and moves 70 apart.
            panel.YourScoreText = UiBuilder.Text("YourScore", p, -120, 120, "", 200, 40);
            panel.BestScoreText = UiBuilder.Text("BestScore", p, 120, 120, "", 200, 40);
            panel.YourTimeText = UiBuilder.Text("YourTime", p, -120, 50, "", 200, 40);
            panel.BestTimeText = UiBuilder.Text("BestTime", p, 120, 50, "", 200, 40);
            panel.YourMoveText = UiBuilder.Text("YourMoves", p, -120, -20, "", 200, 40);
            panel.BestMoveText = UiBuilder.Text("BestMoves", p, 120, -20, "", 200, 40);
            panel.BtnMoreGame = UiBuilder.Button("btnMoreGame", p, 0, -130, panel.OnClick, 3, 500, 120);
            UiBuilder.Button("btnClose", p, -200, -300, panel.OnClick, 0, 160, 80);
            UiBuilder.Button("btnCalendar", p, 0, -300, panel.OnClick, 1, 160, 80);
            UiBuilder.Button("btnNext", p, 200, -300, panel.OnClick, 2, 160, 80);
            // The crown is a child of the root, not of the Portrait node, so its 430 is measured
            // from the canvas centre.
            panel.CrownImage = UiBuilder.Image("Crown", root.transform, 0, 430, 160, 120);

            Transform landscape = UiBuilder.Node("Landscape", root.transform, 0, 0, 1280, 720).transform;
            panel.LandscapePanelTransform = UiBuilder.Image("Panel", landscape, 0, -20, 1000, 560).transform;
            panel.LandscapeScaleEffect = panel.LandscapePanelTransform.gameObject.AddComponent<ScaleEffect>();
            p = panel.LandscapePanelTransform;
            panel.LandscapeRubyImage = UiBuilder.Image("Ruby", p, 400, 220, 60, 60);
            panel.LandscapeWinDealDescText = UiBuilder.Text("WinDeal", p, 0, 220, "", 500, 40);
            panel.LandscapeNewRecordText = UiBuilder.Text("NewRecord", p, 0, 170, "", 500, 40);
            // Landscape puts the records in the left half, at x -300 and -100, leaving the right
            // for the more-games button at 250.
            panel.LandscapeYourScoreText = UiBuilder.Text("YourScore", p, -300, 90, "", 200, 40);
            panel.LandscapeBestScoreText = UiBuilder.Text("BestScore", p, -100, 90, "", 200, 40);
            panel.LandscapeYourTimeText = UiBuilder.Text("YourTime", p, -300, 30, "", 200, 40);
            panel.LandscapeBestTimeText = UiBuilder.Text("BestTime", p, -100, 30, "", 200, 40);
            panel.LandscapeYourMoveText = UiBuilder.Text("YourMoves", p, -300, -30, "", 200, 40);
            panel.LandscapeBestMoveText = UiBuilder.Text("BestMoves", p, -100, -30, "", 200, 40);
            panel.LandscapeBtnMoreGame = UiBuilder.Button("btnMoreGame", p, 250, 30, panel.OnClick, 3, 300, 160);
            UiBuilder.Button("btnClose", p, -250, -200, panel.OnClick, 0, 160, 80);
            UiBuilder.Button("btnCalendar", p, 0, -200, panel.OnClick, 1, 160, 80);
            UiBuilder.Button("btnNext", p, 250, -200, panel.OnClick, 2, 160, 80);
            panel.LandscapeCrownImage = UiBuilder.Image("CrownLandscape", root.transform, 0, 300, 160, 120);
            return root;
        }
    }
}
