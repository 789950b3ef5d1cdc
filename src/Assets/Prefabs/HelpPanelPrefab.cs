using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The help page: HelpPanel and its CanvasScaler on the root, the page text and the close
    /// button (OnClick 0).
    /// </summary>
    public static class HelpPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/HelpPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("HelpPanel");
            HelpPanel panel = root.AddComponent<HelpPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Text("Content", p, 0, 0, "Tap a card to move it to the best place, or drag it. "
                + "Double-tap a card to send it to its foundation; double-tap the table to collect every card that can go. "
                + "Hint shows the possible moves, Undo takes a move back.", 640, 1000);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);
            return root;
        }
    }
}
