using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The rules page: RulesPanel and its CanvasScaler on the root, the page text and the close
    /// button (OnClick 0).
    /// </summary>
    public static class RulesPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/RulesPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("RulesPanel");
            RulesPanel panel = root.AddComponent<RulesPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Text("Content", p, 0, 0, "Build the four foundations up by suit from Ace to King. "
                + "On the seven columns, build down in alternating colours; only a King goes to an empty column. "
                + "Turn cards from the stock one or three at a time.", 640, 1000);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);
            return root;
        }
    }
}
