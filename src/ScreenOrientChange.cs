/*
 * Watches for changes in UI rect size to detect a switch between portrait and landscape, logging
 * the new orientation and storing it. Start records the starting orientation to compare against.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕横竖方向改变检测
/// </summary>
public class ScreenOrientChange : UIBehaviour
{
    int orientation;

    protected override void Start()
    {
        base.Start();
        orientation = (int)Screen.orientation;
    }

    /// <summary>
    /// 屏幕方向改变回调
    /// </summary>
    protected override void OnRectTransformDimensionsChange()
    {
        //只处理横竖方向切换
        base.OnRectTransformDimensionsChange();
        switch (Screen.orientation)
        {
            case ScreenOrientation.Unknown:
            case ScreenOrientation.AutoRotation:
                break;
            default:
                int curOrientation = (int)Screen.orientation;
                // In Unity's enum, values 1 and 2 are the two portrait orientations and 3 and 4
                // are landscape, so only a change between these groups is logged; a turn from
                // LandscapeLeft to LandscapeRight is not.
                if ((orientation <= 2 && curOrientation >= 3) || (orientation >= 3 && curOrientation <= 2))
                {
                    Debug.Log(Screen.orientation);
                    orientation = curOrientation;
                }
                break;
        }

    }
}
