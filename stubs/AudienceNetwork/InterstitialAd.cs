// Stand-in for Facebook Audience Network's InterstitialAd: there is no ad network here, so every load fails on a later frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        private readonly string placementId;
        private bool disposed;

        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            SdkReply.Later(() =>
            {
                if (!disposed && InterstitialAdDidFailWithError != null)
                {
                    Debug.Log("Audience Network interstitial: No fill for placement " + placementId);
                    InterstitialAdDidFailWithError("No fill for placement " + placementId);
                }
            });
        }

        /// <summary>
        /// Shows only a loaded ad; none loads here.
        /// </summary>
        public bool Show()
        {
            return false;
        }

        /// <summary>
        /// A disposed ad reports nothing more.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }
    }
}
