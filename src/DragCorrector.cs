using UnityEngine;

/// <summary>
/// Scales the UI drag threshold by screen density so a drag needs about the same physical distance
/// on every device.
/// </summary>
public class DragCorrector : MonoBehaviour
{
    public int dragTH;
    public int baseTH = 6;
    public int basePPI = 210;


    void Start()
    {
        // Example: 6 * 420 dpi / 210 = 12 pixels. The integer division truncates; a dpi of 0
        // (unknown) is taken as basePPI.
        float dpi = Screen.dpi > 0 ? Screen.dpi : basePPI;
        dragTH = baseTH * (int)dpi / basePPI;

        UnityEngine.EventSystems.EventSystem eventSystem = GetComponent<UnityEngine.EventSystems.EventSystem>();
        if (eventSystem)
            eventSystem.pixelDragThreshold = dragTH;
    }
}
