using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The quit panel, placed under UIParent and stretched over it by Show, its backdrop taking
    /// the presses meant for the table: "loading",
    /// and the two views waiting below at y -1000: "ad" (the native ad slot, ADFbNative) and
    /// "prize" (the promotion). OnClick: 0 close, 1 the promotion link, 2 quit.
    /// </summary>
    public static class QuitPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/QuitPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Image("QuitPanel", null, 0, 0, 720, 1280).gameObject;
            RectTransform rect = root.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            QuitPanel panel = root.AddComponent<QuitPanel>();
            UiBuilder.Image("loading", root.transform, 0, 0, 80, 80);

            Transform ad = UiBuilder.Image("ad", root.transform, 0, -1000, 680, 560).transform;
            ADFbNative native = ad.gameObject.AddComponent<ADFbNative>();
            native.title = UiBuilder.Text("Title", ad, 0, 150, "", 500, 60);
            native.callToAction = UiBuilder.Text("CallToAction", ad, 0, 0, "", 300, 80);
            UiBuilder.Button("btnCancel", ad, -160, -200, panel.OnClick, 0, 260, 90);
            UiBuilder.Button("btnQuit", ad, 160, -200, panel.OnClick, 2, 260, 90);
            panel.FBAdNative = native;

            Transform prize = UiBuilder.Image("prize", root.transform, 0, -1000, 680, 560).transform;
            UiBuilder.Button("btnPromotion", prize, 0, 40, panel.OnClick, 1, 600, 260);
            UiBuilder.Button("btnCancel", prize, -160, -200, panel.OnClick, 0, 260, 90);
            UiBuilder.Button("btnQuit", prize, 160, -200, panel.OnClick, 2, 260, 90);
            return root;
        }
    }
}
