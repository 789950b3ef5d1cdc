// Stand-in for Unity's UI ScrollRect (the Unity engine is not here).
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scrolls its content, a child of this object, whose rect is the viewport: a drag moves the
    /// content along the enabled axes, clamped (no elasticity, no inertia). Where the content is
    /// larger than the viewport it is held so that it covers the viewport; where it is smaller it
    /// is held inside the viewport, placed by its pivot, as Unity's bounds do it.
    /// </summary>
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null || !IsActive())
            {
                return;
            }
            Vector3 scale = transform.lossyScale;
            Vector2 delta = new Vector2(horizontal ? eventData.delta.x / scale.x : 0, vertical ? eventData.delta.y / scale.y : 0);
            content.anchoredPosition = content.anchoredPosition + delta;
            Clamp();
        }

        protected virtual void LateUpdate()
        {
            if (content != null)
            {
                Clamp();
            }
        }

        private void Clamp()
        {
            Rect view = GetComponent<RectTransform>().rect;
            Rect rect = content.rect;
            Vector3 position = content.localPosition;
            Vector2 offset = new Vector2(
                horizontal ? Offset(position.x + rect.xMin, position.x + rect.xMax, content.pivot.x, view.xMin, view.xMax) : 0,
                vertical ? Offset(position.y + rect.yMin, position.y + rect.yMax, content.pivot.y, view.yMin, view.yMax) : 0);
            if (offset.x != 0 || offset.y != 0)
            {
                content.anchoredPosition = content.anchoredPosition + offset;
            }
        }

        // The move that brings the content's bounds (grown to the view's size about the pivot
        // where the content is smaller) to cover the view on one axis.
        private static float Offset(float min, float max, float pivot, float viewMin, float viewMax)
        {
            float excess = (viewMax - viewMin) - (max - min);
            if (excess > 0)
            {
                min -= excess * pivot;
                max += excess * (1 - pivot);
            }
            if (min > viewMin + 0.001f)
            {
                return viewMin - min;
            }
            if (max < viewMax - 0.001f)
            {
                return viewMax - max;
            }
            return 0;
        }
    }
}
