/*
 * Moves a UI object with the pointer. OnPointerDown records the pointer position converted into a
 * layout space. Each OnDrag converts the current pointer position, passes the difference to
 * OnDragDelta, and then stores the current position as the new start, so every delta is
 * incremental. Subclasses override OnDragDelta to move something else.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Button_Drag : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerDownHandler,
    IPointerUpHandler
{
    public bool IsEnable = true;
    public bool IsAutoScale;
    public float DragScale = 1f;

    public UnityEvent OnDragEvent;

    protected bool draging;
    protected Vector3 startDragPos;

    private float height;

    public virtual void OnDrag(PointerEventData pointerEventData)
    {
        if (!IsEnable)
        {
            return;
        }

        // eligibleForClick turns false once the pointer has moved past the drag threshold, so the
        // scale applies only to a real drag.
        if (!pointerEventData.eligibleForClick && IsAutoScale)
        {
            transform.localScale = new Vector3(DragScale, DragScale, DragScale);
        }

        if (OnDragEvent != null)
        {
            OnDragEvent.Invoke();
        }

        // Reads Input.mousePosition rather than the event's own position.
        Vector3 curPos = GetLocalPos(Input.mousePosition);
        Vector3 delta = curPos - startDragPos;
        OnDragDelta(delta);

        startDragPos = curPos;
    }

    public virtual void OnDragDelta(Vector3 delta)
    {
        transform.localPosition += delta;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!IsEnable)
        {
            return;
        }

        startDragPos = GetLocalPos(Input.mousePosition);
        draging = true;
    }

    /// <summary>
    /// Maps a screen position into a layout with a fixed reference width: 720 for portrait
    /// orientation values (and any value below them), 1280 otherwise. Both axes end up scaled by
    /// the reference width divided by Screen.width. Example: on a portrait screen 1080 pixels wide,
    /// a point 540 pixels right of center gives x = 540 * 720 / 1080 = 360.
    /// </summary>
    protected Vector3 GetLocalPos(Vector3 worldPos)
    {
        Vector3 localPos = worldPos - Config.CurrentScreenCenter;

        if (DeviceChange.orientation <= (int)ScreenOrientation.PortraitUpsideDown)
        {
            localPos.x = localPos.x * 720 / Screen.width;
            height = Screen.height * 720f / Screen.width;
            localPos.y = localPos.y * height / Screen.height;
        }
        else
        {
            localPos.x = localPos.x * 1280 / Screen.width;
            height = Screen.height * 1280f / Screen.width;
            localPos.y = localPos.y * height / Screen.height;
        }

        return localPos;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (!IsEnable)
        {
            return;
        }

        draging = false;
    }
}
