// Stand-in for the Vungle video ad SDK (plugin 3.x, before placements): there is no ad network here, so no ad is ever available.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;

    static Vungle()
    {
        // The events are the SDK's and outlive scenes; a test's Reset starts them afresh.
        Engine.Resetting += () =>
        {
            adPlayableEvent = null;
            onAdFinishedEvent = null;
            onLogEvent = null;
        };
    }

    /// <summary>
    /// On a later frame the SDK reports that no ad is cached.
    /// </summary>
    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        SdkReply.Later(() =>
        {
            if (onLogEvent != null)
            {
                onLogEvent("No ad available");
            }
            if (adPlayableEvent != null)
            {
                adPlayableEvent(false);
            }
        });
    }

    public static bool isAdvertAvailable()
    {
        Debug.Log("Vungle: no ad available");
        return false;
    }

    public static void setSoundEnabled(bool isEnabled)
    {
    }

    /// <summary>
    /// With no ad available there is nothing to play.
    /// </summary>
    public static void playAdWithOptions(Dictionary<string, object> options)
    {
    }
}

public class AdFinishedEventArgs : EventArgs
{
}
