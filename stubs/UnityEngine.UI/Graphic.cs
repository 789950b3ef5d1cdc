// Stand-in for Unity's UI graphics: Graphic, MaskableGraphic, Image, Text, GraphicRaycaster (the Unity engine is not here).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        /// <summary>
        /// Sizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
            RectTransform rect = rectTransform;
            if (sprite != null && rect != null)
            {
                rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;

        /// <summary>
        /// An estimate: the longest line at half the font size per Latin character and a full
        /// font size per wide (CJK) character.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (string line in Lines())
                {
                    float width = 0;
                    foreach (char c in line)
                    {
                        width += c >= '\u2E80' ? fontSize : fontSize * 0.5f;
                    }
                    widest = Math.Max(widest, width);
                }
                return widest;
            }
        }

        public float preferredHeight
        {
            get { return Lines().Length * fontSize * 1.15f; }
        }

        private string[] Lines()
        {
            return (text ?? "").Split('\n');
        }
    }

    /// <summary>
    /// Finds the graphics of its canvas under a screen point: active, enabled, raycastTarget,
    /// not under a CanvasGroup that blocks no raycasts, with the point inside their rect.
    /// </summary>
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<Graphic> graphics = new List<Graphic>();
            Collect(transform, graphics);
            // Later siblings draw on top: topmost first.
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                if (graphic.raycastTarget && UIGroups.BlocksRaycasts(graphic.transform) && Contains(graphic.rectTransform, eventData.position))
                {
                    RaycastResult result = new RaycastResult();
                    result.gameObject = graphic.gameObject;
                    result.depth = i;
                    result.index = resultAppendList.Count;
                    result.screenPosition = eventData.position;
                    resultAppendList.Add(result);
                }
            }
        }

        private static void Collect(Transform node, List<Graphic> graphics)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Graphic graphic in node.GetComponents<Graphic>())
            {
                if (graphic.enabled)
                {
                    graphics.Add(graphic);
                }
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Collect(node.GetChild(i), graphics);
            }
        }

        private static bool Contains(RectTransform rectTransform, Vector2 screenPoint)
        {
            // A rect scaled to nothing covers no point.
            Vector3 scale = rectTransform != null ? rectTransform.lossyScale : Vector3.zero;
            if (scale.x == 0 || scale.y == 0)
            {
                return false;
            }
            Vector3 local = rectTransform.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rectTransform.position.z));
            Rect rect = rectTransform.rect;
            return local.x >= rect.xMin && local.x <= rect.xMax && local.y >= rect.yMin && local.y <= rect.yMax;
        }
    }

    /// <summary>
    /// The CanvasGroups on an object and its parents, as Unity applies them to UI components.
    /// </summary>
    internal static class UIGroups
    {
        internal static bool AllowsInteraction(Transform node)
        {
            return Check(node, g => g.interactable);
        }

        internal static bool BlocksRaycasts(Transform node)
        {
            return Check(node, g => g.blocksRaycasts);
        }

        private static bool Check(Transform node, Func<CanvasGroup, bool> allows)
        {
            for (Transform t = node; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!allows(group))
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
}
