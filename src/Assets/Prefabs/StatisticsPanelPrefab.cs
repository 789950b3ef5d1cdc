using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The statistics screen: StatisticsPanel and its CanvasScaler on the root, the seven texts of
    /// each draw mode (draw one on the left, draw three on the right), the reset confirmation (mask
    /// and dialog) and the buttons of OnClick: 0 close, 1 reset, 2 confirm, 3 cancel.
    /// </summary>
    public static class StatisticsPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/StatisticsPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("StatisticsPanel");
            StatisticsPanel panel = root.AddComponent<StatisticsPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);

            Text[] one = Column("DrawOne", p, -180);
            panel.WonText1 = one[0];
            panel.LostText1 = one[1];
            panel.ShortWinTimeText1 = one[2];
            panel.FewWinMoveText1 = one[3];
            panel.HighStandardScoreText1 = one[4];
            panel.HighVegasScoreText1 = one[5];
            panel.LongWinStreakText1 = one[6];
            Text[] three = Column("DrawThree", p, 180);
            panel.WonText3 = three[0];
            panel.LostText3 = three[1];
            panel.ShortWinTimeText3 = three[2];
            panel.FewWinMoveText3 = three[3];
            panel.HighStandardScoreText3 = three[4];
            panel.HighVegasScoreText3 = three[5];
            panel.LongWinStreakText3 = three[6];

            UiBuilder.Button("btnReset", p, 0, -450, panel.OnClick, 1, 240, 80);

            panel.MessagePanelMask = UiBuilder.Image("MessageMask", root.transform, 0, 0, 1280, 1280).gameObject;
            panel.MessagePanelTransform = UiBuilder.Image("MessagePanel", root.transform, 0, 0, 600, 360).transform;
            UiBuilder.Button("btnConfirm", panel.MessagePanelTransform, -140, -110, panel.OnClick, 2, 200, 80);
            UiBuilder.Button("btnCancel", panel.MessagePanelTransform, 140, -110, panel.OnClick, 3, 200, 80);
            return root;
        }

        /// <summary>
        /// Won, lost, best time, fewest moves, standard and Vegas high score, win streak.
        /// </summary>
        private static Text[] Column(string name, Transform parent, float x)
        {
            Transform column = UiBuilder.Node(name, parent, x, 0, 320, 900).transform;
            string[] names = { "Won", "Lost", "BestTime", "FewestMoves", "StandardHighScore", "VegasHighScore", "WinStreak" };
            Text[] texts = new Text[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                texts[i] = UiBuilder.Text(names[i], column, 0, 300 - i * 100, "", 300, 40);
            }
            return texts;
        }
    }
}
