// Stand-in for Google Mobile Ads' BannerView: there is no ad network here, so every load answers "No fill" on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            SdkReply.Later(() =>
            {
                if (!destroyed && OnAdFailedToLoad != null)
                {
                    Debug.Log("AdMob banner: No fill");
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        /// <summary>
        /// Nothing is ever loaded, so there is nothing to draw.
        /// </summary>
        public void Show()
        {
        }

        public void Hide()
        {
        }

        /// <summary>
        /// A destroyed banner reports nothing more.
        /// </summary>
        public void Destroy()
        {
            destroyed = true;
        }
    }
}
