using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The privacy policy page: PrivacyPolicyPanel and its CanvasScaler on the root, the page text
    /// and the close button (OnClick 0).
    /// </summary>
    public static class PrivacyPolicyPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/PrivacyPolicyPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("PrivacyPolicyPanel");
            PrivacyPolicyPanel panel = root.AddComponent<PrivacyPolicyPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Text("Content", p, 0, 0, "The game keeps your settings and statistics on this device. "
                + "Its ad and analytics partners may collect device information to show and measure ads.", 640, 1000);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);
            return root;
        }
    }
}
