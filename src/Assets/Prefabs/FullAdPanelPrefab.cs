using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The full-screen promotion: FullAdPanel and its CanvasScaler on the root, the mask over the
    /// table, the promotion image (a button to its link) and the close button.
    /// </summary>
    public static class FullAdPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/FullAdPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("FullAdPanel");
            FullAdPanel panel = root.AddComponent<FullAdPanel>();
            UiBuilder.Image("Mask", root.transform, 0, 0, 1280, 1280);
            panel.FullAdImage = UiBuilder.Button("btnPromotion", root.transform, 0, 0, panel.OnBtnAdClick, 640, 900).transform;
            panel.BtnCloseTransform = UiBuilder.Button("btnClose", root.transform, 320, 477, panel.OnBtnCloseClick, 70, 70).transform;
            return root;
        }
    }
}
