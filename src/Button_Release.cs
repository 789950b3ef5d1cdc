/*
 * Handles pointer release on UI objects. When enabled, it resets the scale to ReleaseScale,
 * invokes OnPointerUpEvent, and then reports a swipe direction through DragAction.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Button_Release : MonoBehaviour, IEventSystemHandler, IPointerUpHandler
{
    public bool IsEnable = true;
    public bool IsSound = true;
    public bool IsAutoScale = true;
    public float ReleaseScale = 1f;

    public UnityEvent OnPointerUpEvent;

    public AudioClip ButtonAudioClip;

    public Action<int> DragAction;

    private void Start()
    {
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        if (!IsEnable)
        {
            return;
        }

        if (IsAutoScale)
        {
            transform.localScale = new Vector3(ReleaseScale, ReleaseScale, ReleaseScale);
        }

        if (OnPointerUpEvent != null)
        {
            OnPointerUpEvent.Invoke();
        }

        // DragAction gets 0 for a plain tap and -1 when the pointer is released to the right of
        // the press point. It gets 1 otherwise, including a drag that ends at the same x.
        if (DragAction != null)
        {
            if (!pointerEventData.dragging)
            {
                DragAction.Invoke(0);
            }
            else if (pointerEventData.position.x > pointerEventData.pressPosition.x)
            {
                DragAction.Invoke(-1);
            }
            else
            {
                DragAction.Invoke(1);
            }
        }
    }

    private void Update()
    {
    }
}
