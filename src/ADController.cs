/*
 * Wraps the shared AdManager so that one persistent object runs the app's banner and fullscreen
 * ads. The first instance to reach Start survives scene loads and sets up a single Admob provider
 * with banner auto-refresh off. It then asks for a bottom banner and a fullscreen ad and
 * subscribes to the ad events. Later instances destroy themselves before any of that runs.
 * LoadLevelCheck shows or hides the banner, and the player's RemvoeAd flag overrides the caller.
 * RefreshFullAd and the fullscreen-closed handler both go through RequestAdmobFull.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using AdPosition = GoogleMobileAds.Api.AdPosition;
using UnityUtilities.Models;
using Assets.Scripts.Data;
using UnityUtilities;

public class ADController : MonoBehaviour
{
    const float AD_SIZE_DELTA = 0.8f;
    
    private const string AdmobBannerID = "ca-app-pub-0000000000000000/0000000000";
    private const string AdmobInterID = "ca-app-pub-0000000000000000/0000000000";

    /// <summary>
    /// Set by the first Start to run. Other code, such as PlayerData.RemovdAdByApple, reaches the
    /// controller through it.
    /// </summary>
    public static ADController Init;

    /// <summary>
    /// Holds the visibility last asked for through LoadLevelCheck, after the RemvoeAd override is
    /// applied. It is not the provider's real state, which IsBannerVisible reports.
    /// </summary>
    private bool _isShowBanner = false;

    public bool IsFullVisible
    {
        get { return UnityUtilities.AdManager.Instance.IsFullVisible; }
    }

    public bool IsBannerVisible
    {
        get { return UnityUtilities.AdManager.Instance.IsBannerVisible; }
    }

    public bool BannerVisable
    {
        get { return _isShowBanner; }
    }

    void Start()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
            // Returning here stops a duplicate from initializing AdManager a second time and from
            // adding a second set of event handlers.
            return;
        }

	    UnityUtilities.Models.AdSettings settings = new UnityUtilities.Models.AdSettings()
	    {
		    AutoRefreshBanner = false,
		    Providers = new Dictionary<AdProviderName, AdProvider>()
		    {
			    {
				    AdProviderName.Admob,
				    new AdProvider()
				    {
					    Name = AdProviderName.Admob,
					    BannerUnitId = AdmobBannerID,
					    FullscreenUnitId = AdmobInterID
				    }
			    },
		    }
	    };
	    
	    // AdManager.Initialize runs before any use of AdManager.Instance below.
	    UnityUtilities.AdManager.Initialize(settings);
	    AdManager.Instance.RequestBanner(AdProviderName.Admob, AdPosition.Bottom);
	    AdManager.Instance.RequestFullscreen(AdProviderName.Admob);

        AdManager.Instance.BannerFailed  += AdManager_BannerFailed;
	    AdManager.Instance.BannerLoaded += AdManager_BannerLoaded;
		AdManager.Instance.FullScreenFailed  += AdManager_FullScreenFailed;
		AdManager.Instance.FullScreenLoaded  += AdManager_FullScreenLoaded;
		AdManager.Instance.FullScreenClosed  += AdManager_FullScreenClosed;
    }

    void OnLog(string msg)
    {
    }

    IEnumerator DelayShow()
    {
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(0.2f));
	    AdManager.Instance.ShowBanner();
    }
    

    public void LoadLevelCheck(bool isshow, AdPosition position = AdPosition.Bottom)
    {
        OnLog("#### LoadLevelCheck : " + isshow);
        // Once ads are removed, this hides the banner even when the caller passed true.
        if (PlayerData.Instance.RemvoeAd)
        {
            isshow = false;
        }
        _isShowBanner = isshow;
        if (isshow)
        {
	        // The banner is requested again at the given position each time before it is shown, so
	        // callers can move it between the top and the bottom.
	        AdManager.Instance.RequestBanner(AdProviderName.Admob, position);
	        AdManager.Instance.ShowBanner();
        }
        else
        {
	        AdManager.Instance.HideBanner();
        }
    }


    /// <summary>
    /// Only id 1 is handled. Any other id returns false and requests nothing.
    /// </summary>
    public bool RefreshFullAd(int id)
    {
        OnLog("RefreshFullAd : " + id);
        bool result = false;
        switch (id)
        {
            case 1:
                result = RequestAdmobFull();
                break;
            default:
                break;
        }
        return result;
    }

    void AdManager_BannerFailed(AdProviderName _name, string _msg)
    {
		// A failed banner load hides the banner slot instead of leaving it empty on screen.
		AdManager.Instance.HideBanner();
    }

    void AdManager_BannerLoaded(AdProviderName _name)
    {
		OnLog("#### AdManager_BannerLoaded : _name " + _name);
    }

    void AdManager_FullScreenFailed(AdProviderName _name, string _msg)
    {
		OnLog("#### AdManager_FullScreenFailed : " + _msg);
    }

    void AdManager_FullScreenLoaded(AdProviderName _name)
    {
		OnLog("#### AdManager_FullScreenLoaded");
    }

    void AdManager_FullScreenClosed(AdProviderName _name)
    {
		OnLog("#### AdManager_FullScreenClosed");
        RequestAdmobFull(); //request next
    }

    /// <summary>
    /// Returns true only when a fullscreen ad was ready and shown. Otherwise it starts a new
    /// request, so a later call can succeed.
    /// </summary>
    bool RequestAdmobFull()
    {
        OnLog("#### Begin show admob full ad");
        bool result = false;
		if (AdManager.Instance.IsReady(AdProviderName.Admob, AdType.Fullscreen))
        {
            result = true;
	        AdManager.Instance.ShowFullscreen();
        }
        else
        {
            result = false;
			AdManager.Instance.RequestFullscreen(AdProviderName.Admob);
        }
        return result;
    }

    private void OnDestroy()
    {

    }
}
