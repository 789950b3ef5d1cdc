/*
 * Builds an unparented card with no canvas: a root with PokerCard and two scale effects, a Content
 * node with shadow and face, and a Back button calling OnCardbackPressed. The face sends
 * pointer-down to OnSeclected through Button_Press and a completed click to OnClick through a
 * Button, and it carries PokerCardDrag.
 */
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Element;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The card prefab: PokerCard, ScaleEff and ScaleSpecial on the root; Content (shadow, face) at
    /// child 0 and the back at child 1, as PokerCard.Initialize reads them.
    /// </summary>
    public static class NewPokerCardPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/NewPokerCard", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Node("NewPokerCard", null, 0, 0, 96, 130);
            PokerCard card = root.AddComponent<PokerCard>();
            root.AddComponent<ScaleEff>();
            root.AddComponent<ScaleSpecial>();

            // Content must be created before Back, so that Content is child 0 and Back is child 1.
            Transform content = UiBuilder.Node("Content", root.transform, 0, 0, 96, 130).transform;
            UiBuilder.Image("Shadow", content, 0, 0, 100, 134);
            Image face = UiBuilder.Image("Face", content, 0, 0, 96, 130);
            Button_Press press = face.gameObject.AddComponent<Button_Press>();
            press.IsAutoScale = false;
            // Assigned before AddPersistentListener, which needs an event instance to add to.
            press.OnPointerDownEvent = new UnityEngine.Events.UnityEvent();
            UnityEventTools.AddPersistentListener(press.OnPointerDownEvent, card.OnSeclected);
            face.gameObject.AddComponent<PokerCardDrag>();
            Button faceClick = face.gameObject.AddComponent<Button>();
            UnityEventTools.AddPersistentListener(faceClick.onClick, card.OnClick);

            UiBuilder.Button("Back", root.transform, 0, 0, card.OnCardbackPressed, 96, 130);
            return root;
        }
    }
}
