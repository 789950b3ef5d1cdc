using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The card face picker: CardFacePanel and its CanvasScaler on the root, the two styles (OnClick
    /// 1 normal, 2 big) each with its selection mark SelectImage0/1, and the close button (OnClick 0).
    /// </summary>
    public static class CardFacePanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/CardFacePanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("CardFacePanel");
            CardFacePanel panel = root.AddComponent<CardFacePanel>();
            Transform p = UiBuilder.Page(root);
            UiBuilder.Button("btnClose", p, 300, 580, panel.OnClick, 0, 80, 80);

            Transform normal = UiBuilder.Button("btnNormalFace", p, -150, 0, panel.OnClick, 1, 220, 300).transform;
            UiBuilder.Image("Preview", normal, 0, 0, 192, 260, Resources.Load<Sprite>("Textures/GameScreen/GamePage_Solitaire/card_spade13"));
            panel.SelectImage0 = UiBuilder.Image("SelectImage0", normal, 0, -180, 60, 60).gameObject;
            Transform big = UiBuilder.Button("btnBigFace", p, 150, 0, panel.OnClick, 2, 220, 300).transform;
            UiBuilder.Image("Preview", big, 0, 0, 192, 260, Resources.Load<Sprite>("Textures/GameScreen/GamePage_Solitaire/bigcard_spade13"));
            panel.SelectImage1 = UiBuilder.Image("SelectImage1", big, 0, -180, 60, 60).gameObject;
            return root;
        }
    }
}
