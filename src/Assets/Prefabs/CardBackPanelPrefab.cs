using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The card back picker: CardBackPanel and its CanvasScaler on the root, the 25 backs in a
    /// 5x5 grid (CardBackList, each a button of OnClick 0-24), the highlight SelectBgImage that
    /// moves under the chosen back, and the close button (OnClick -1).
    /// </summary>
    public static class CardBackPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/CardBackPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("CardBackPanel");
            CardBackPanel panel = root.AddComponent<CardBackPanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, -1, 80, 80);

            panel.CardBackList = new List<Transform>();
            for (int i = 0; i < 25; i++)
            {
                Transform back = UiBuilder.Button("CardBack" + i, p, -260 + 130 * (i % 5), 360 - 170 * (i / 5), panel.OnClick, i, 110, 150).transform;
                back.GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/GameScreen/GamePage_Solitaire/bg_cardback_" + i);
                panel.CardBackList.Add(back);
            }
            panel.SelectBgImage = UiBuilder.Image("SelectBgImage", panel.CardBackList[0], 0, 0, 120, 160);
            return root;
        }
    }
}
