/*
 * Builds the settings canvas: a SettingPanel on a scrolling page, with buttons bound to
 * panel.OnClick by index and a native ad slot wired to ADFbNative. The option buttons and preview
 * images are stored in the panel's fields so the panel can redraw them. The page is 1280 tall, and
 * its rows run from y 580 at the top bar down to -560 at the footer.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Prefabs
{
    /// <summary>
    /// The settings screen: SettingPanel and its CanvasScaler on the root; the toggle and segment
    /// buttons it draws (BtnWinAnimation ... BtnScreenAuto), the three previews, the remove-ads
    /// label, the native ad slot (ADFbNative with icon, title and call to action) and a button for
    /// each index of OnClick: 0 close, 1 statistics, 2-7 options, 8-10 pickers, 11 rules,
    /// 12 contact, 13 privacy, 14 left hand, 15 remove ads, 17 help, 18 terms, 19-21 orientation.
    /// </summary>
    public static class SettingPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/SettingPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("SettingPanel");
            SettingPanel panel = root.AddComponent<SettingPanel>();
            Transform p = UiBuilder.Page(root);

            // The close button uses the same 300, 580 corner as the other pages.
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);
            UiBuilder.Button("btnStatistics", p, -200, 580, panel.OnClick, 1, 240, 80);

            GameObject nativeSlot = UiBuilder.Image("NativeAd", p, 0, 420, 680, 200).gameObject;
            panel.NativeAd = nativeSlot.AddComponent<ADFbNative>();
            panel.NativeAd.iconImage = UiBuilder.Image("Icon", nativeSlot.transform, -250, 0, 150, 150);
            panel.NativeAd.title = UiBuilder.Text("Title", nativeSlot.transform, 20, 40, "", 360, 60);
            // The cast picks the overload without an index, and because the call is null no
            // listener is added, so the call to action gets no click binding here.
            panel.NativeAd.callToActionButton = UiBuilder.Button("btnCallToAction", nativeSlot.transform, 60, -50, (UnityAction)null, 240, 70);
            panel.NativeAd.callToAction = UiBuilder.Text("Text", panel.NativeAd.callToActionButton.transform, 0, 0, "", 240, 70);

            // A single column of toggles at x 240, each row 80 below the one before: 260, 180,
            // 100, 20.
            panel.BtnWinAnimation = UiBuilder.Button("btnWinAnimation", p, 240, 260, panel.OnClick, 2, 140, 60);
            panel.BtnSound = UiBuilder.Button("btnSound", p, 240, 180, panel.OnClick, 3, 140, 60);
            panel.BtnDraw3 = UiBuilder.Button("btnDraw3", p, 240, 100, panel.OnClick, 4, 140, 60);
            panel.BtnLeftHand = UiBuilder.Button("btnLeftHand", p, 240, 20, panel.OnClick, 14, 140, 60);

            // Segmented rows: cells 140 wide at x 40, 180 and 320, so neighbours touch. Scoring
            // uses indices 5-7 and orientation uses 19-21.
            panel.BtnScoreNone = UiBuilder.Button("btnScoreNone", p, 40, -60, panel.OnClick, 5, 140, 60);
            panel.BtnScoreStanard = UiBuilder.Button("btnScoreStandard", p, 180, -60, panel.OnClick, 6, 140, 60);
            panel.BtnSocreVegas = UiBuilder.Button("btnScoreVegas", p, 320, -60, panel.OnClick, 7, 140, 60);

            panel.BtnPortrait = UiBuilder.Button("btnPortrait", p, 40, -140, panel.OnClick, 19, 140, 60);
            panel.BtnLandscape = UiBuilder.Button("btnLandscape", p, 180, -140, panel.OnClick, 20, 140, 60);
            panel.BtnScreenAuto = UiBuilder.Button("btnScreenAuto", p, 320, -140, panel.OnClick, 21, 140, 60);

            // The picker button is built first and becomes the preview's parent; the panel keeps
            // only the 96 by 130 image, which matches the card size.
            panel.ImageCardBack = UiBuilder.Image("CardBackImage", UiBuilder.Button("btnCardBack", p, -220, -260, panel.OnClick, 8, 140, 160).transform, 0, 0, 96, 130);
            panel.ImageBackground = UiBuilder.Image("BackgroundImage", UiBuilder.Button("btnBackground", p, 0, -260, panel.OnClick, 9, 140, 160).transform, 0, 0, 96, 130);
            panel.ImageCardFace = UiBuilder.Image("CardFaceImage", UiBuilder.Button("btnCardFace", p, 220, -260, panel.OnClick, 10, 140, 160).transform, 0, 0, 96, 130);

            panel.RemoveAdText = UiBuilder.Text("RemoveAdText", p, -150, -380, "Remove Ads", 300, 40);
            panel.BtnRemoveAd = UiBuilder.Button("btnRemoveAd", p, 200, -380, panel.OnClick, 15, 200, 70);

            // Footer rows sit at y -470 and -560; the three 200-wide buttons are 240 apart, which
            // leaves a 40 gap between them.
            UiBuilder.Button("btnRules", p, -240, -470, panel.OnClick, 11, 200, 70);
            UiBuilder.Button("btnHelp", p, 0, -470, panel.OnClick, 17, 200, 70);
            UiBuilder.Button("btnPrivacy", p, 240, -470, panel.OnClick, 13, 200, 70);
            UiBuilder.Button("btnContact", p, -120, -560, panel.OnClick, 12, 200, 70);
            UiBuilder.Button("btnTerms", p, 120, -560, panel.OnClick, 18, 200, 70);
            return root;
        }
    }
}
