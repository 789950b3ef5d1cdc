/*
 * Registers a builder that assembles the win panel in code under the name "Prefabs/WinPanel", and
 * fills a WinPanel component's fields with the objects it makes. The builder makes a full-size
 * mask, a node for particles, and two complete copies of the records panel, one portrait and one
 * landscape. Each copy has its own ScaleEffect and the same four buttons. Every button reports to
 * the one WinPanel.OnClick with its index, so both layouts share one handler.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The win panel: WinPanel on a root that stretches over its parent, the mask, the particles,
    /// and the portrait and landscape panels with their ScaleEffect, records and the close (0),
    /// new game (1), next game (2) and more-games (3) buttons.
    /// </summary>
    public static class WinPanelPrefab
    {
        /// <summary>
        /// Unity runs this static method at startup because of the attribute, so the builder is
        /// registered without any scene object.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/WinPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("WinPanel");
            RectTransform rect = root.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            WinPanel panel = root.AddComponent<WinPanel>();
            // The mask is created before the particles and panels, so as an earlier sibling it
            // draws beneath them.
            UiBuilder.Image("UIMask", root.transform, 0, 0, 1280, 1280);
            panel.PariticeSystem = UiBuilder.Node("ParticleSystem", root.transform, 0, 0, 720, 720);

            panel.PanelTransform = UiBuilder.Image("Panel", root.transform, 0, 0, 620, 800).transform;
            // ScaleEffect keeps the scale this panel has the first time StartEffect runs, and pops
            // the panel in from 30% of that scale.
            panel.ScaleEffect = panel.PanelTransform.gameObject.AddComponent<ScaleEffect>();
            Transform p = panel.PanelTransform;
            panel.WinDealDescText = UiBuilder.Text("WinDealDesc", p, 0, 260, "", 500, 40);
            panel.NewRecordText = UiBuilder.Text("NewRecord", p, 0, 200, "", 500, 40);
            // The records sit in three rows 70 apart, with the player's value at x -120 and the
            // best at x 120.
            panel.YourScoreText = UiBuilder.Text("YourScore", p, -120, 120, "", 200, 40);
            panel.BestScoreText = UiBuilder.Text("BestScore", p, 120, 120, "", 200, 40);
            panel.YourTimeText = UiBuilder.Text("YourTime", p, -120, 50, "", 200, 40);
            panel.BestTimeText = UiBuilder.Text("BestTime", p, 120, 50, "", 200, 40);
            panel.YourMoveText = UiBuilder.Text("YourMoves", p, -120, -20, "", 200, 40);
            panel.BestMoveText = UiBuilder.Text("BestMoves", p, 120, -20, "", 200, 40);
            // Only the more-games button is kept in a field; close, new game and next game are
            // reached only through the index passed to OnClick.
            panel.BtnMoreGame = UiBuilder.Button("btnMoreGame", p, 0, -130, panel.OnClick, 3, 500, 120);
            UiBuilder.Button("btnClose", p, -200, -300, panel.OnClick, 0, 160, 80);
            UiBuilder.Button("btnNewGame", p, 0, -300, panel.OnClick, 1, 160, 80);
            UiBuilder.Button("btnNextGame", p, 200, -300, panel.OnClick, 2, 160, 80);

            panel.LandscapePanelTransform = UiBuilder.Image("LandscapePanel", root.transform, 0, -20, 1000, 560).transform;
            panel.LandscapeScaleEffect = panel.LandscapePanelTransform.gameObject.AddComponent<ScaleEffect>();
            // p now points at the landscape panel, so the calls below mirror the portrait ones
            // with wider spacing.
            p = panel.LandscapePanelTransform;
            panel.LandscapeWinDealDescText = UiBuilder.Text("WinDealDesc", p, 0, 220, "", 500, 40);
            panel.LandscapeNewRecordText = UiBuilder.Text("NewRecord", p, 0, 170, "", 500, 40);
            panel.LandscapeYourScoreText = UiBuilder.Text("YourScore", p, -300, 90, "", 200, 40);
            panel.LandscapeBestScoreText = UiBuilder.Text("BestScore", p, -100, 90, "", 200, 40);
            panel.LandscapeYourTimeText = UiBuilder.Text("YourTime", p, -300, 30, "", 200, 40);
            panel.LandscapeBestTimeText = UiBuilder.Text("BestTime", p, -100, 30, "", 200, 40);
            panel.LandscapeYourMoveText = UiBuilder.Text("YourMoves", p, -300, -30, "", 200, 40);
            panel.LandscapeBestMoveText = UiBuilder.Text("BestMoves", p, -100, -30, "", 200, 40);
            panel.LandscapeBtnMoreGame = UiBuilder.Button("btnMoreGame", p, 250, 30, panel.OnClick, 3, 300, 160);
            UiBuilder.Button("btnClose", p, -250, -200, panel.OnClick, 0, 160, 80);
            UiBuilder.Button("btnNewGame", p, 0, -200, panel.OnClick, 1, 160, 80);
            UiBuilder.Button("btnNextGame", p, 250, -200, panel.OnClick, 2, 160, 80);
            return root;
        }
    }
}
