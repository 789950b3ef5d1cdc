// Stand-in for Google Mobile Ads' InterstitialAd: there is no ad network here, so every load answers "No fill" on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            SdkReply.Later(() =>
            {
                if (!destroyed && OnAdFailedToLoad != null)
                {
                    Debug.Log("AdMob interstitial: No fill");
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        /// <summary>
        /// Nothing is ever loaded, so nothing opens.
        /// </summary>
        public void Show()
        {
        }

        /// <summary>
        /// A destroyed ad reports nothing more.
        /// </summary>
        public void Destroy()
        {
            destroyed = true;
        }
    }
}
