using System;
using Assets.Scripts.Data;
using UnityEngine;

/// <summary>
/// The screen orientation the layouts follow, in Unity's numbering (1 portrait, 2 portrait upside
/// down, 3 and 4 landscape), so "portrait" is orientation &lt;= 2. Once startCheck is set, a kept
/// watcher object notices a rotation and raises OnOrientationChange.
/// </summary>
public static class DeviceChange
{
    public static int orientation = ReadOrientation();

    public static event Action OnOrientationChange;

    public static bool startCheck;

    private static GameObject watcher;

    /// <summary>
    /// Reads the current orientation and starts the watcher (once; it survives scene loads).
    /// </summary>
    public static void InitScreenSetting()
    {
        orientation = ReadOrientation();
        if (watcher == null)
        {
            watcher = new GameObject("DeviceChange");
            watcher.AddComponent<Watcher>();
            UnityEngine.Object.DontDestroyOnLoad(watcher);
        }
    }

    /// <summary>
    /// false holds the screen in its current orientation (during a deal or the win animation);
    /// true lets it turn again. Only matters while the orientation setting is auto.
    /// </summary>
    public static void ScreenAutoRotateSetting(bool autoRotate)
    {
        int current = ReadOrientation();
        Screen.autorotateToPortrait = autoRotate || current == 1;
        Screen.autorotateToPortraitUpsideDown = autoRotate || current == 2;
        Screen.autorotateToLandscapeLeft = autoRotate || current == 3;
        Screen.autorotateToLandscapeRight = autoRotate || current == 4;
    }

    /// <summary>
    /// Applies CommonSetting.ScreenOrientation: 1 portrait, 2 landscape, 0 auto.
    /// </summary>
    public static void InitAutoRotate()
    {
        switch (CommonSetting.Instance.ScreenOrientation)
        {
            case 1:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case 2:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            default:
                Screen.orientation = ScreenOrientation.AutoRotation;
                break;
        }
    }

    private static int ReadOrientation()
    {
        switch (Screen.orientation)
        {
            case ScreenOrientation.Portrait:
                return 1;
            case ScreenOrientation.PortraitUpsideDown:
                return 2;
            case ScreenOrientation.LandscapeLeft:
                return 3;
            case ScreenOrientation.LandscapeRight:
                return 4;
            default:
                return Screen.width > Screen.height ? 3 : 1;
        }
    }

    private class Watcher : MonoBehaviour
    {
        private void Update()
        {
            if (!startCheck)
            {
                return;
            }
            int current = ReadOrientation();
            if (current != orientation)
            {
                orientation = current;
                if (OnOrientationChange != null)
                {
                    OnOrientationChange();
                }
            }
        }
    }
}
