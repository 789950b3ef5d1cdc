using System.Collections.Generic;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The background picker: BackGroundPanel and its CanvasScaler on the root, the 12 backgrounds
    /// in a 4x3 grid (CardBackList, each a button of OnClick 0-11; the first six are background_0
    /// tinted with GameConfig.BackgroundColor, as the table draws them), the highlight SelectBgImage
    /// and the close button (OnClick -1).
    /// </summary>
    public static class BackGroundPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/BackGroundPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("BackGroundPanel");
            BackGroundPanel panel = root.AddComponent<BackGroundPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, -1, 80, 80);

            panel.CardBackList = new List<Transform>();
            for (int i = 0; i < 12; i++)
            {
                Button background = UiBuilder.Button("Background" + i, p, -240 + 160 * (i % 4), 300 - 260 * (i / 4), panel.OnClick, i, 140, 240);
                bool tinted = i < GameConfig.BackgroundColor.Length;
                background.image.sprite = Resources.Load<Sprite>("Textures/GameScreen/background_" + (tinted ? 0 : i));
                background.image.color = tinted ? GameConfig.BackgroundColor[i] : Color.white;
                panel.CardBackList.Add(background.transform);
            }
            panel.SelectBgImage = UiBuilder.Image("SelectBgImage", panel.CardBackList[0], 0, 0, 150, 250);
            return root;
        }
    }
}
