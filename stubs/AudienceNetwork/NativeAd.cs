// Stand-in for Facebook Audience Network's NativeAd: there is no ad network here, so every load fails on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace AudienceNetwork
{
    public class NativeAd : IDisposable
    {
        private readonly string placementId;
        private bool disposed;

        public Action NativeAdDidLoad;
        public Action<string> NativeAdDidFailWithError;

        public NativeAd(string placementId)
        {
            this.placementId = placementId;
        }

        /// <summary>
        /// Set once an ad has loaded; no ad ever loads here, so they stay null.
        /// </summary>
        public string Title { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }

        public void RegisterGameObjectForManualImpression(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            SdkReply.Later(() =>
            {
                if (!disposed && NativeAdDidFailWithError != null)
                {
                    Debug.Log("Audience Network native ad: No fill for placement " + placementId);
                    NativeAdDidFailWithError("No fill for placement " + placementId);
                }
            });
        }

        /// <summary>
        /// Only a loaded ad has an icon to fetch, and none loads here.
        /// </summary>
        public IEnumerator LoadIconImage(string url)
        {
            yield break;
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
