using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The alert popup: AlertPanel and the CanvasScaler it sets on the root, a mask, the panel with
    /// its title text and the OK button (OnClick 0).
    /// </summary>
    public static class AlertPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/AlertPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("AlertPanel");
            AlertPanel panel = root.AddComponent<AlertPanel>();
            UiBuilder.Image("UIMask", root.transform, 0, 0, 1280, 1280);
            panel.PanelTransform = UiBuilder.Image("Panel", root.transform, 0, 0, 600, 360).transform;
            panel.TitleText = UiBuilder.Text("TitleText", panel.PanelTransform, 0, 60, "", 540, 160);
            UiBuilder.Button("btnOk", panel.PanelTransform, 0, -110, panel.OnClick, 0, 200, 80);
            return root;
        }
    }
}
