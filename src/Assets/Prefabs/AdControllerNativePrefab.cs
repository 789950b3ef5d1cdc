/*
 * Builds the post-win native ad popup in code, registered under Prefabs/AdControllerNative when
 * the game loads. Build scales the canvas against 480 by 800 and fills the AdControllerNative
 * fields with the parts it creates, while the ADFbNative on the same root gets only the two texts
 * a loaded ad writes into.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The native ad popup after a win: AdControllerNative, ADFbNative, CanvasGroup and
    /// CanvasScaler on the root; the covers, the ad's icon, "title_bg/cover_title/title", the
    /// body, the ad mark, and the close (OnClick 0) and install (OnClick 1) buttons.
    /// </summary>
    public static class AdControllerNativePrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/AdControllerNative", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("AdControllerNative");
            root.GetComponent<CanvasScaler>().referenceResolution = new Vector2(480, 800);
            root.AddComponent<CanvasGroup>();
            ADFbNative native = root.AddComponent<ADFbNative>();
            AdControllerNative popup = root.AddComponent<AdControllerNative>();
            popup.CoverBg1Transform = UiBuilder.Image("cover_bg1", root.transform, 0, 180, 440, 300).transform;
            popup.CoverBg2Transform = UiBuilder.Image("cover_bg2", root.transform, 0, 180, 440, 300).transform;
            popup.IconAdTransform = UiBuilder.Image("icon", root.transform, 0, -170, 100, 100).transform;
            popup.TitleTransform = UiBuilder.Image("title_bg", root.transform, 0, -250, 360, 50).transform;
            Transform cover = UiBuilder.Node("cover_title", popup.TitleTransform, 0, 0, 360, 50).transform;
            // ADFbNative sets this text to the loaded ad's Title; it stays empty until then.
            native.title = UiBuilder.Text("title", cover, 0, 0, "", 360, 50);
            popup.BodyTransform = UiBuilder.Text("body", root.transform, 0, -305, "", 400, 60).transform;
            popup.IconAd = UiBuilder.Image("ad_icon", root.transform, -195, 360, 40, 20).rectTransform;
            popup.BtnClose = UiBuilder.Button("btnClose", root.transform, 206, 360, popup.OnClick, 0, 50, 50).GetComponent<RectTransform>();
            popup.BtnInstall = UiBuilder.Button("btnInstall", root.transform, 0, -340, popup.OnClick, 1, 300, 70).GetComponent<RectTransform>();
            // The install button's label is the text ADFbNative fills with the ad's call to
            // action.
            native.callToAction = UiBuilder.Text("Text", popup.BtnInstall, 0, 0, "", 300, 70);
            return root;
        }
    }
}
