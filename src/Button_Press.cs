/*
 * Gives UI objects a press response: when enabled, a pointer down scales the object to PressScale
 * and then invokes OnPointerDownEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Button_Press : MonoBehaviour, IEventSystemHandler, IPointerDownHandler
{
    public bool IsEnable = true;
    public bool IsSound = true;
    /// <summary>
    /// With the defaults, a press grows the object by 10% on every axis; this class never scales it
    /// back.
    /// </summary>
    public bool IsAutoScale = true;
    public float PressScale = 1.1f;

    public UnityEvent OnPointerDownEvent;

    public AudioClip ButtonAudioClip;

    private void Start()
    {
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (!IsEnable)
        {
            return;
        }

        if (IsAutoScale)
        {
            transform.localScale = new Vector3(PressScale, PressScale, PressScale);
        }

        if (OnPointerDownEvent != null)
        {
            OnPointerDownEvent.Invoke();
        }
    }

    private void Update()
    {
    }
}
