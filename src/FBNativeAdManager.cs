/*
 * Keeps one preloaded Audience Network native ad per component. Start requests it, the load event
 * marks it ready and fetches its icon, and ShowNativeAd hands the ready ad to the caller and
 * immediately requests the next. Failed loads are disposed and retried by Update after 30 seconds.
 * The type field selects the placement id from ADFbNative.FbNativeID.
 */
using UnityEngine;
using AudienceNetwork;

/// <summary>
/// FB原生广告
/// </summary>
public class FBNativeAdManager : MonoBehaviour
{
    private NativeAd NextMenuNativeAd;

    /// <summary>
    /// A value of -1 means no retry is pending.
    /// </summary>
    private float MenuNativeAdNextLoadDelay = -1f;    //重新请求时间

    private bool IsMenuNativeAdNextLoad;              //是否加载完

    private int MenuNativeAdErrorCount = 0;           //加载失败次数

    public NativeRequestType type;

    [HideInInspector]
    public string AdId = string.Empty;

    public virtual void Start()
    {
        LoadNextNativeAd();
    }

    //加载广告信息
    private void LoadNextNativeAd()
    {
        if (IsMenuNativeAdNextLoad) return;

        //加载广告
        LoadNativeAd();
    }

    //加载广告信息
    public virtual void LoadNativeAd()
    {
        AdId = ADFbNative.FbNativeID[type];

        // A request in flight or an ad already held makes this call a no-op.
        if (NextMenuNativeAd == null)
        {
            IsMenuNativeAdNextLoad = false;
            NextMenuNativeAd = new NativeAd(AdId);
            NextMenuNativeAd.RegisterGameObjectForManualImpression(gameObject);
            NextMenuNativeAd.NativeAdDidLoad = OnNativeAdNextDidLoad;
            NextMenuNativeAd.NativeAdDidFailWithError = OnNativeAdNextDidFailWithError;
            NextMenuNativeAd.LoadAd();
        }
    }


    //缓存广告图片
    public void OnNativeAdNextDidLoad()
    {
        IsMenuNativeAdNextLoad = true;
        StartCoroutine(NextMenuNativeAd.LoadIconImage(NextMenuNativeAd.IconImageURL));
    } 
    
    public void OnNativeAdNextDidFailWithError(string error)
    {
        IsMenuNativeAdNextLoad = false;
        MenuNativeAdErrorCount++;
        Debug.Log("load native error");

        // Update zeroes the count before each retry, so a failure is normally retried after 30
        // seconds. This early return keeps the failed ad and schedules nothing, and it only
        // happens when two failures are counted without that reset.
        if (MenuNativeAdErrorCount >= 2)
        { 
            return;
        }

        NextMenuNativeAd.Dispose();
        NextMenuNativeAd = null;
        MenuNativeAdNextLoadDelay = 30f;
    } 
    
    //展示广告
    public NativeAd ShowNativeAd()
    {
        if (!IsMenuNativeAdNextLoad || NextMenuNativeAd == null)
        {
            return null;
        }

        // Ownership passes to the caller: the field is cleared, so OnDestroy will not dispose the
        // returned ad.
        NativeAd nativeAd = NextMenuNativeAd;
        NextMenuNativeAd = null;
        IsMenuNativeAdNextLoad = false;
        MenuNativeAdErrorCount = 0;
        MenuNativeAdNextLoadDelay = -1f;

        //开始加载下一个原生广告
        LoadNativeAd();
        return nativeAd;
    }

    private void Update()
    {
        if (MenuNativeAdNextLoadDelay > 0f)
        {
            MenuNativeAdNextLoadDelay -= Time.deltaTime;
            if (MenuNativeAdNextLoadDelay <= 0f)
            {
                Debug.Log("Request another request...");
                MenuNativeAdErrorCount = 0;
                LoadNativeAd();
            }
        }
    }


    void OnDestroy()
    {
        if (NextMenuNativeAd != null)
        {
            NextMenuNativeAd.Dispose();
            NextMenuNativeAd = null;
        }
    }
}
