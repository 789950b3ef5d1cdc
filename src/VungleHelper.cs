/*
 * Wraps the Vungle video ad SDK in a persistent singleton. Start initialises the SDK with the
 * per-platform app ids and subscribes to its events. The playable event keeps vungleEnable current
 * and raises OnAdEnableAction, and PlayAd asks the SDK again before playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityUtilities;
using Assets.Scripts.Data;

public class VungleHelper : MonoBehaviour {

    public static VungleHelper Instance;

    public System.Action OnAdEnableAction;

    private bool vungleEnable=false;

    private string AndroidId = "YOUR_VUNGLE_ANDROID_APP_ID";
    private string iOSId = "YOUR_VUNGLE_IOS_APP_ID";
    private string WpId = "YOUR_VUNGLE_WP_APP_ID";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        Vungle.init(AndroidId, iOSId, WpId);
        Vungle.adPlayableEvent += Vungle_adPlayableEvent;
        Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
        Vungle.onLogEvent += Vungle_onLogEvent;
    }

    private void Vungle_onLogEvent(string obj)
    {
        
    }

    private void Vungle_onAdFinishedEvent(AdFinishedEventArgs obj)
    {
        
    }

    private void Vungle_adPlayableEvent(bool obj)
    {
        vungleEnable = obj;
        Debug.Log("#### Vungle enable:" + obj);
        if (OnAdEnableAction != null)
            OnAdEnableAction();
    }

    public bool AdPlayable()
    {
        return vungleEnable;
    }

    /// <summary>
    /// Availability is re-read from the SDK rather than taken from the cached flag, and sound
    /// follows CommonSetting. The flag is cleared after any attempt, and the SDK's answer is
    /// returned, so true means a play was requested.
    /// </summary>
    public bool PlayAd(string reason="")
    {
        var OriEnable = Vungle.isAdvertAvailable();
        vungleEnable = OriEnable;
        if (vungleEnable)
        {
            var userData = new Dictionary<string, object>();
            userData["orientation"] = 1;
            Vungle.setSoundEnabled(CommonSetting.Instance.IsSound);
            Vungle.playAdWithOptions(userData);
        }
        vungleEnable = false;
        return OriEnable;
    }

}
