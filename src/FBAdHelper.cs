/*
 * Wraps one Audience Network interstitial in a singleton component that survives scene loads.
 * LoadAd builds and requests the ad, and the load event sets a flag that ShowFullAd, or Update
 * when auto-show is on, checks before showing. Closing the ad fires the stored callback once, and
 * a load failure goes to ADController.Init.RefreshFullAd instead of the callback.
 */
using AudienceNetwork;
using System;
using UnityEngine;

public class FBAdHelper : MonoBehaviour
{
	private static FBAdHelper _instance;

    private InterstitialAd FullAd = null;
    private Action<bool> FullCallBack;

    private bool AutoShow;
    private bool load;

    public static FBAdHelper Instance
    {
        get
        {
            // AddComponent runs Awake immediately, which stores this instance and marks its object
            // to survive scene loads.
            if (_instance == null)
            {
                GameObject ob = new GameObject("FBAdHelper");
                _instance = ob.AddComponent<FBAdHelper>();
            }
            return _instance;
        }
     }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != gameObject)
        {
            Destroy(gameObject);
        }
    }

	

    private string fullId = string.Empty;


    /// <summary>
    /// Each call disposes the last ad, builds a new one and overwrites the pending callback. With
    /// autoShow set, the ad is shown on the first frame after it loads.
    /// </summary>
    public void LoadAd(bool autoShow, Action<bool> callback)
    {
        fullId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";

        if (FullAd != null)
        {
            FullAd.Dispose();
        }
        FullAd = new InterstitialAd(fullId);
        FullAd.Register(gameObject);

        FullAd.InterstitialAdDidClose += FullAdCallback;
        FullAd.InterstitialAdDidFailWithError += InterstitialAdDidFailWithError;
        FullAd.InterstitialAdDidLoad += InterstitialAdDidLoad;
        FullAd.LoadAd();
        // Overwriting drops any callback from an earlier call without invoking it.
        FullCallBack = callback;

        AutoShow = autoShow;
        load = false;
    }

    private void InterstitialAdDidFailWithError(string error)
    {
        // On failure load stays false and the stored callback is never called.
        ADController.Init.RefreshFullAd(1);
    }

    private void InterstitialAdDidLoad()
    {
        load = true;
    }


    public bool ShowFullAd()
    {
        if (load)
            FullAd.Show();

        return load;
    }

    /// <summary>
    /// Reports true once on close and clears the callback, so a repeated close event cannot invoke
    /// it again.
    /// </summary>
    private void FullAdCallback()
    {
        if (FullCallBack != null)
        {
            FullCallBack(true);
            FullCallBack = null;
        }
    }

    private void Update()
    {
        if (AutoShow && load)
        {
            load = false;
            FullAd.Show();
        }
    }
	

}
