using System;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

public enum NativeType
{
    Facebook
}

/// <summary>
/// Where a native ad is shown; each place has its own placement id.
/// </summary>
public enum NativeRequestType
{
    Menu,
    Quit,
    Win,
    Mode,
    Pause,
    Setting
}

/// <summary>
/// Fills a native-ad slot (icon, title, call to action) with a Facebook native ad and reports the
/// outcome through NativeSuccessed or NativeFailed.
/// </summary>
public class ADFbNative : MonoBehaviour
{
    public static readonly Dictionary<NativeRequestType, string> FbNativeID = new Dictionary<NativeRequestType, string>()
    {
        { NativeRequestType.Menu, "YOUR_FB_NATIVE_MENU_PLACEMENT_ID" },
        { NativeRequestType.Quit, "YOUR_FB_NATIVE_QUIT_PLACEMENT_ID" },
        { NativeRequestType.Win, "YOUR_FB_NATIVE_WIN_PLACEMENT_ID" },
        { NativeRequestType.Mode, "YOUR_FB_NATIVE_MODE_PLACEMENT_ID" },
        { NativeRequestType.Pause, "YOUR_FB_NATIVE_PAUSE_PLACEMENT_ID" },
        { NativeRequestType.Setting, "YOUR_FB_NATIVE_SETTING_PLACEMENT_ID" },
    };

    public Action<NativeType> NativeSuccessed;
    public Action<NativeType, string> NativeFailed;

    public Image iconImage;
    public Text title;
    public Text callToAction;
    public Button callToActionButton;

    private NativeAd nativeAd;

    /// <summary>
    /// Takes the ad preloaded by the place's native ad manager if it has one ready (that reports at
    /// once); otherwise loads one for the place, which reports when the network answers.
    /// </summary>
    public void LoadFbNative(NativeRequestType type)
    {
        DisposeAd();

        FBNativeAdManager manager = ManagerFor(type);
        NativeAd ready = manager != null ? manager.ShowNativeAd() : null;
        if (ready != null)
        {
            nativeAd = ready;
            OnNativeAdDidLoad();
            return;
        }

        nativeAd = new NativeAd(FbNativeID[type]);
        nativeAd.RegisterGameObjectForManualImpression(gameObject);
        nativeAd.NativeAdDidLoad = OnNativeAdDidLoad;
        nativeAd.NativeAdDidFailWithError = OnNativeAdDidFailWithError;
        nativeAd.LoadAd();
    }

    /// <summary>
    /// Win and Quit have no preloading manager.
    /// </summary>
    private static FBNativeAdManager ManagerFor(NativeRequestType type)
    {
        switch (type)
        {
            case NativeRequestType.Menu:
                return MenuNativeAdManager.Instance;
            case NativeRequestType.Mode:
                return ModeNativeAdManager.Instance;
            case NativeRequestType.Pause:
                return PauseNativeAdManager.Instance;
            case NativeRequestType.Setting:
                return SettingNativeAdManager.Instance;
            default:
                return null;
        }
    }

    private void OnNativeAdDidLoad()
    {
        if (title != null)
        {
            title.text = nativeAd.Title;
        }
        if (callToAction != null)
        {
            callToAction.text = nativeAd.CallToAction;
        }
        if (NativeSuccessed != null)
        {
            NativeSuccessed(NativeType.Facebook);
        }
    }

    private void OnNativeAdDidFailWithError(string error)
    {
        DisposeAd();
        if (NativeFailed != null)
        {
            NativeFailed(NativeType.Facebook, error);
        }
    }

    private void DisposeAd()
    {
        if (nativeAd != null)
        {
            nativeAd.Dispose();
            nativeAd = null;
        }
    }

    void OnDestroy()
    {
        DisposeAd();
    }
}
