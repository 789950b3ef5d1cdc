using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The more-games strip: MoreGamePanel and its CanvasScaler on the root; the panel waits
    /// under the bottom edge at y -233 (where Hide sends it) with the close button and the
    /// content row of MoreGameConfig's twelve games, OnClick 1 to 12 in their order.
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
            Transform bottom = UiBuilder.Node("Bottom", root.transform, 0, -520, 720, 0).transform;
            panel.PanelTransform = UiBuilder.Image("Panel", bottom, 0, -233, 720, 233).transform;
            panel.BtnCloseTransform = UiBuilder.Button("btnClose", panel.PanelTransform, 336, 76, panel.OnClick, 0, 60, 60).transform;
            panel.ContentRectTransform = UiBuilder.Node("Content", panel.PanelTransform, 0, -10, 1260, 206).GetComponent<RectTransform>();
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
