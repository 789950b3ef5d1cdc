using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The more-games strip: MoreGamePanel and its CanvasScaler on the root; the panel waits
    /// under the bottom edge at y -233 (where Hide sends it) with the close button and the
    /// content row of MoreGameConfig's twelve games, OnClick 1 to 12 in their order, dragged
    /// sideways where it is wider than the screen.
    /// </summary>
    public static class MoreGamePanel1Prefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/MoreGamePanel1", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("MoreGamePanel1");
            MoreGamePanel panel = root.AddComponent<MoreGamePanel>();
            // Bottom stands on the bottom edge; the panel spans the screen's width.
            RectTransform bottom = UiBuilder.Node("Bottom", root.transform, 0, 0, 0, 0).GetComponent<RectTransform>();
            bottom.anchorMin = Vector2.zero;
            bottom.anchorMax = new Vector2(1, 0);
            bottom.anchoredPosition = new Vector2(0, 120);
            panel.PanelTransform = UiBuilder.Image("Panel", bottom, 0, -233, 0, 233).transform;
            RectTransform strip = panel.PanelTransform.GetComponent<RectTransform>();
            strip.anchorMin = new Vector2(0, 0.5f);
            strip.anchorMax = new Vector2(1, 0.5f);
            panel.BtnCloseTransform = UiBuilder.Button("btnClose", panel.PanelTransform, 336, 76, panel.OnClick, 0, 60, 60).transform;
            panel.ContentRectTransform = UiBuilder.Node("Content", panel.PanelTransform, 0, -10, 1260, 206).GetComponent<RectTransform>();
            UiBuilder.Scroll(panel.PanelTransform.gameObject, panel.ContentRectTransform, true);
            AEAd[] games = MoreGameConfig.MoreGameAds;
            for (int i = 0; i < games.Length; i++)
            {
                UiBuilder.Button(games[i].Name.Replace(" ", ""), panel.ContentRectTransform, -577.5f + 105 * i, 20, panel.OnClick, i + 1, 96, 96)
                    .image.sprite = Resources.Load<Sprite>("Textures/Moregame/" + games[i].Icon);
            }
            return root;
        }
    }
}
