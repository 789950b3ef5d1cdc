using UnityEngine;
using UnityEngine.Events;

namespace Assets.Prefabs
{
    /// <summary>
    /// The new game menu: NewGamePanel and its CanvasScaler on the root, the mask, and the panel
    /// (waiting below the bottom edge at y -443, where Hide sends it) with the native ad slot and the
    /// buttons of OnClick: 0 close, 1 random deal, 2 replay, 3 winning deal, 4 daily challenge.
    /// </summary>
    public static class NewGamePanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/NewGamePanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("NewGamePanel");
            NewGamePanel panel = root.AddComponent<NewGamePanel>();
            panel.UIMask = UiBuilder.Image("UIMask", root.transform, 0, 0, 1280, 1280).gameObject;
            // The panel's y is taken from the bottom edge, in either orientation.
            RectTransform bottom = UiBuilder.Node("Bottom", root.transform, 0, 0, 720, 0).GetComponent<RectTransform>();
            bottom.anchorMin = bottom.anchorMax = new Vector2(0.5f, 0);
            bottom.anchoredPosition = Vector2.zero;
            panel.PanelTransform = UiBuilder.Image("Panel", bottom, 0, -443, 720, 620).transform;
            Transform p = panel.PanelTransform;

            GameObject nativeSlot = UiBuilder.Image("NativeAd", p, 0, 170, 680, 200).gameObject;
            ADFbNative native = nativeSlot.AddComponent<ADFbNative>();
            native.iconImage = UiBuilder.Image("Icon", nativeSlot.transform, -250, 0, 150, 150);
            native.title = UiBuilder.Text("Title", nativeSlot.transform, 20, 40, "", 360, 60);
            native.callToActionButton = UiBuilder.Button("btnCallToAction", nativeSlot.transform, 60, -50, (UnityAction)null, 240, 70);
            native.callToAction = UiBuilder.Text("Text", native.callToActionButton.transform, 0, 0, "", 240, 70);
            panel.Native = native;

            UiBuilder.Button("btnClose", p, 300, 270, panel.OnClick, 0, 80, 80);
            UiBuilder.Button("btnRandomDeal", p, -170, 0, panel.OnClick, 1, 320, 90);
            UiBuilder.Button("btnReplay", p, 170, 0, panel.OnClick, 2, 320, 90);
            UiBuilder.Button("btnWinningDeal", p, -170, -120, panel.OnClick, 3, 320, 90);
            UiBuilder.Button("btnDaily", p, 170, -120, panel.OnClick, 4, 320, 90);
            return root;
        }
    }
}
