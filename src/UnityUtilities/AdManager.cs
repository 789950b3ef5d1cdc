/*
 * Wraps Google Mobile Ads banner and interstitial ads behind one component. Initialize attaches
 * the instance to the Initializer object and stores the settings, and it must run before other
 * calls read _adSettings. Each request builds a view, subscribes the handlers below and issues a
 * load. The handlers then update the loaded and shown flags, show the ad when the caller asked for
 * it, and forward results through the public Action fields. Flags such as _bannerVisible record
 * the caller's wish, so a load that finishes later still follows it.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityUtilities.Models;

namespace UnityUtilities {
    /// <summary>
    /// 广告控制类
    /// </summary>
    public class AdManager : MonoBehaviour {
        private AdManager() {
        }

        /// <summary>
        /// 静态实例
        /// </summary>
        public static AdManager Instance { get; private set; }
        /// <summary>
        /// Raised from the ad event handlers with the provider, which the handlers always pass as
        /// Admob, plus the error message for failures; each is invoked only when set.
        /// </summary>
        public Action<AdProviderName> BannerLoaded;
        public Action<AdProviderName, string> BannerFailed;
        public Action<AdProviderName> FullScreenLoaded;
        public Action<AdProviderName, string> FullScreenFailed;
        public Action<AdProviderName> FullScreenClosed;

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        private static bool _initialized = false;

        /// <summary>
        /// 广告配置
        /// </summary>
        private AdSettings _adSettings;

        private BannerView _currentBanner;
        /// <summary>
        /// The caller's wish to see the banner, kept across requests; _bannerShown tracks whether
        /// Show or Hide was last applied to the current view.
        /// </summary>
        private bool _bannerVisible = false;
        private bool _bannerShown = false;
        private bool _bannerLoading = false;
        private bool _bannerLoaded = false;
        private float _bannerLastRequestTime;

        private InterstitialAd _currentFullscreen;
        private bool _fullScreenLoaded;
        /// <summary>
        /// Set by RequestFullscreen; when true, the load handler shows the interstitial as soon as
        /// it loads.
        /// </summary>
        private bool _showFullscreenAfterLoaded = false;

        private bool _videoInitialized = false;

        /// <summary>
        /// Reports _bannerShown, which ShowBanner sets even before the current banner has finished
        /// loading.
        /// </summary>
        public bool IsBannerVisible {
            get {
                return _bannerShown;
            }
        }

        /// <summary>
        /// True between the interstitial's opening and closing events.
        /// </summary>
        public bool IsFullVisible { get; private set; }

        /// <summary>
        /// A second call returns early because _initialized is static, so this method adds only one
        /// component.
        /// </summary>
        public static void Initialize(AdSettings settings) {
            if (_initialized) {
                return;
            }

            // AdManager has no Awake, so Instance is set only here, on the Initializer's
            // GameObject.
            Instance = Initializer.Instance.gameObject.AddComponent<AdManager>();

            Instance._adSettings = settings;

            _initialized = true;
            Debugger.Debug("AdManager initialized.");
        }

        public void ShowHomeAd(string backgroundColor = null, float bannerHeight = 0) {
            var color = backgroundColor == null ? "ffffff" : (backgroundColor[0] == '#' ? backgroundColor.Substring(1) : backgroundColor);
            var uriBuilder = new UriBuilder(_adSettings.HomeAdUrl);

            var s = string.Format("color={0}&name={1}", color, PackageManager.GetPackageName());
            uriBuilder.Query = string.IsNullOrEmpty(uriBuilder.Query) ? s : string.Format("{0}&{1}", uriBuilder.Query, s);

            var ratio = (Screen.height - Mathf.Abs(bannerHeight)) / Screen.width;
            var width = ratio.GreaterThan(1f) ? 602f : 957f;
            var height = ratio.GreaterThan(1f) ? 957f : 602f;
            var wh = height / width;
            var w = width;
            var h = height;
            var sp = 0f;
            var ep = 0f;

            if (ratio > wh) {
                w = Screen.width * 0.9f;
                h = w * wh;
                sp = (Screen.height - Mathf.Abs(bannerHeight) - h) * 0.5f;
                ep = (Screen.height - Mathf.Abs(bannerHeight) - h) * 0.5f;
                sp -= bannerHeight;
                ep += bannerHeight;
            }
            else {
                h = (Screen.height - Mathf.Abs(bannerHeight)) * 0.9f;
                w = h * (1 / wh);
                sp = (Screen.height - Mathf.Abs(bannerHeight) - h) * 0.5f;
                ep = (Screen.height - Mathf.Abs(bannerHeight) - h) * 0.5f;
                sp -= bannerHeight;
                ep += bannerHeight;
            }
        }

        /// <summary>
        /// Each request destroys the current banner, with its events and flags, and builds a new
        /// one, so a new load is always issued. _bannerVisible decides whether it shows once loaded.
        /// </summary>
        public void RequestBanner(AdProviderName provider, AdPosition position) {
            // UnSubscribeEvents runs before the reference is dropped, so the old view's events no
            // longer reach handlers that act on _currentBanner; the reset flags make IsReady and
            // IsBannerVisible report false until the new view loads.
            if (_currentBanner != null) {
                _currentBanner.Hide();
                UnSubscribeEvents(_currentBanner);
                _currentBanner = null;
                _bannerLoaded = false;
                _bannerShown = false;
            }
            this.lastPos = position;
            switch (provider) {
                case AdProviderName.Admob:
                    if (_currentBanner == null) {
                        _currentBanner = new BannerView(_adSettings[provider].BannerUnitId, AdSize.Banner, position);
                        SubscribeEvents(_currentBanner);
                    }
                    var admobRequest = new AdRequest.Builder().Build();
                    // The outcome arrives later through banner_AdLoaded or banner_AdFailedToLoad,
                    // not from this call.
                    _currentBanner.LoadAd(admobRequest);
                    _bannerLastRequestTime = Time.realtimeSinceStartup;
                    break;
                default:
                    Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
                    break;
            }
        }

        private AdPosition lastPos;

        /// <summary>
        /// Records the wish first so a banner still loading is shown by banner_AdLoaded; an
        /// existing view is shown at once.
        /// </summary>
        public void ShowBanner() {
            _bannerVisible = true;
            if (_currentBanner != null) {
                _currentBanner.Show();
                _bannerShown = true;
                Debugger.Debug("AdManager banner shown.");
            }
        }

        /// <summary>
        /// Clears the wish so a banner that loads later stays hidden; Hide is called only when the
        /// view was shown.
        /// </summary>
        public void HideBanner() {
            _bannerVisible = false;
            if (_currentBanner != null && _bannerShown) {
                _currentBanner.Hide();
                _bannerShown = false;
                Debugger.Debug("AdManager banner hidden.");
            }
        }

        public void RequestFullscreen(AdProviderName provider, bool autoShow) {
            // Lets callers pass autoShow without naming the percentage argument.
            RequestFullscreen(provider, 100, autoShow);
        }

        public void RequestFullscreen(AdProviderName provider, int percentage = 100, bool autoShow = false) {
            // Unlike RequestBanner, fullscreen requests are first checked against the configured
            // providers and their ad types.
            if (!ValidateProvider(provider, AdType.Fullscreen)) {
                Debugger.Debug(string.Format("AdManager doesn't support {0} fullscreen or AdSettings error.", provider));
                return;
            }
            Debugger.Debug("AdManager request fullscreen.");

            // The loaded flag is cleared before the new load so ShowFullscreen and IsReady do not
            // act on a stale ad.
            _fullScreenLoaded = false;
            _showFullscreenAfterLoaded = autoShow;

            switch (provider) {
                case AdProviderName.Admob:
                    // The interstitial is reused until Fullscreen_AdClosed destroys it and nulls
                    // the field, after which the next request builds and subscribes a new one.
                    if (_currentFullscreen == null) {
                        _currentFullscreen = new InterstitialAd(_adSettings[provider].FullscreenUnitId);
                        SubscribeEvents(_currentFullscreen);
                    }
                    var admobRequest = new AdRequest.Builder().Build();
                    _currentFullscreen.LoadAd(admobRequest);
                    break;
                default:
                    Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
                    break;
            }
        }

        public void ShowFullscreen() {
            // Does nothing until Fullscreen_AdLoaded has set the flag, which RequestFullscreen and
            // Fullscreen_AdClosed clear.
            if (!_fullScreenLoaded) {
                return;
            }
                _currentFullscreen.Show();
            Debugger.Debug("AdManager fullscreen shown.");
        }

        public void InitVideo(AdProviderName provider) {
            if (!ValidateProvider(provider, AdType.Video)) {
                Debugger.Debug(string.Format("AdManager doesn't support {0} video or AdSettings error.", provider));
                return;
            }
            Debugger.Debug("AdManager request video.");

                // Subscribes once per instance; later calls only validate and log.
                if (!_videoInitialized) {
                SubscribeEvents();
                _videoInitialized = true;
            }
        }

        public void ShowVideo(bool reward = false)
        {
        }

        public void PauseVideo()
        {

        }

        public void ResumeVideo()
        {

        }

        /// <summary>
        /// Only Admob banner and fullscreen readiness is tracked; every other provider or type
        /// reports false.
        /// </summary>
        public bool IsReady(AdProviderName provider, AdType type)
        {
            switch (provider) {
            case AdProviderName.Admob:
                switch (type) {
                case AdType.Banner:
                    return _bannerLoaded;
                case AdType.Fullscreen:
                    return _fullScreenLoaded;
                default:
                    return  false;
            }
            default:
                    return false;
            }
        }

        #region Listeners
        #region Banner Ad

        private void SubscribeEvents(BannerView banner) {
            banner.OnAdLoaded += banner_AdLoaded;
            banner.OnAdFailedToLoad += banner_AdFailedToLoad;
        }

        /// <summary>
        /// Handlers are removed before the view is destroyed, so no further callbacks from it reach
        /// them.
        /// </summary>
        private void UnSubscribeEvents(BannerView banner) {
            banner.OnAdLoaded -= banner_AdLoaded;
            banner.OnAdFailedToLoad -= banner_AdFailedToLoad;
            banner.Destroy();
        }

        private void SubscribeEvents(InterstitialAd fullscreen) {
            fullscreen.OnAdLoaded += Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad += Fullscreen_AdFailedToLoad;
            fullscreen.OnAdClosed += Fullscreen_AdClosed;
            fullscreen.OnAdOpening += Fullscreen_AdOpened;
        }

        private void UnSubscribeEvents(InterstitialAd fullscreen) {
            fullscreen.OnAdLoaded -= Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad -= Fullscreen_AdFailedToLoad;
            fullscreen.OnAdClosed -= Fullscreen_AdClosed;
            fullscreen.OnAdOpening -= Fullscreen_AdOpened;
            fullscreen.Destroy();
        }

        private void SubscribeEvents()
        {
        }

        private void banner_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
            _bannerLoading = false;
            if (BannerFailed != null) {
                BannerFailed(AdProviderName.Admob, e.Message);
            }
            Debugger.Debug("AdManager banner load failed.");
        }

        /// <summary>
        /// Applies the latest ShowBanner or HideBanner wish to the newly loaded view, then notifies
        /// BannerLoaded.
        /// </summary>
        private void banner_AdLoaded(object sender, System.EventArgs e) {
            _bannerLoading = false;
            _bannerLoaded = true;
            if (_bannerVisible) {
                _currentBanner.Show();
                _bannerShown = true;
            }
            else {
                _currentBanner.Hide();
                _bannerShown = false;
            }
            if (BannerLoaded != null) {
                BannerLoaded(AdProviderName.Admob);
            }
            Debugger.Debug("AdManager banner loaded.");
        }

        #endregion

        #region FullScreen Ad
        private void Fullscreen_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
            if (FullScreenFailed != null) {
                FullScreenFailed(AdProviderName.Admob, e.Message);
            }
            Debugger.Debug("AdManager fullscreen load failed.");
        }

        /// <summary>
        /// Shows at once when the request asked for autoShow; otherwise the ad waits for
        /// ShowFullscreen.
        /// </summary>
        private void Fullscreen_AdLoaded(object sender, System.EventArgs e) {
            _fullScreenLoaded = true;
            if (_showFullscreenAfterLoaded) {
                _currentFullscreen.Show();
            }
            if (FullScreenLoaded != null) {
                FullScreenLoaded(AdProviderName.Admob);
            }
            Debugger.Debug("AdManager fullscreen loaded.");
        }

        private void Fullscreen_AdOpened(object sender, EventArgs e)
        {
            IsFullVisible = true;
            Debugger.Debug("AdManager fullscreen opened.");
        }

        /// <summary>
        /// The closed interstitial is destroyed and the field nulled, so IsReady reports false and
        /// the next RequestFullscreen builds a new ad.
        /// </summary>
        private void Fullscreen_AdClosed(object sender, EventArgs e) {
            IsFullVisible = false;
            _fullScreenLoaded = false;
            _currentFullscreen.Destroy();
            _currentFullscreen = null;
            if (FullScreenClosed != null) {
                FullScreenClosed(AdProviderName.Admob);
            }

            Debugger.Debug("AdManager fullscreen closed.");
        }
        #endregion

        #region Video Ad

        /// <summary>
        /// 视频广告加载成功后通知
        /// </summary>
        /// <param name="ready"></param>
        private void Video_AdPlayable(bool ready) {
            Debugger.Debug("AdManager video loaded.");
        }

        /// <summary>
        /// 视频广告播放前通知
        /// </summary>
        private void Video_AdStarted()
        {
            Debugger.Debug("AdManager video started.");
        }

        /// <summary>
        /// The action name is lowered first, so any casing of click matches. The link puts the utm
        /// values into a referrer whose separators are already percent-encoded, and every listed
        /// key must be in the dictionary or the indexer throws.
        /// </summary>
        private void HomeAd_Action(string action, Dictionary<string, object> paramaters) {
            switch (action.ToLowerInvariant()) {
                case "click":
                    var packageName = paramaters["packageId"].ToString();
                    var utmSource = paramaters["utmSource"].ToString();
                    var utmMedium = paramaters["utmMedium"].ToString();
                    var utmTerm = paramaters["utmTerm"].ToString();
                    var utmContent = paramaters["utmContent"].ToString();
                    var utmCampaign = paramaters["utmCampaign"].ToString();
                    var anid = paramaters["anid"].ToString();

                    var url = string.Format("https://play.google.com/store/apps/details?id={0}&referrer=utm_source%3D{1}%26utm_medium%3D{2}%26utm_term%3D{3}%26utm_content%3D{4}%26utm_campaign%3D{5}%26anid%3D{6}", packageName, utmSource, utmMedium, utmTerm, utmContent, utmCampaign, anid);
                    if (!string.IsNullOrEmpty(url)) {
                        Application.OpenURL(url);
                    }
                    break;

                default:

                    break;
            }
        }

        private void HomeAd_Closed() {
        }

        /// <summary>
        /// 视频广告播放广告log
        /// </summary>
        /// <param name="message"></param>
        private void Video_AdLog(string message)
        {
            Debugger.Debug(message);
        }

        #endregion
        #endregion

        #region Utilities

        /// <summary>
        /// False when the settings, the provider table or the provider entry is missing; otherwise
        /// the provider's own entry decides whether it supports the ad type.
        /// </summary>
        private bool ValidateProvider(AdProviderName provider, AdType type) {
            if (_adSettings == null || _adSettings.Providers == null || !_adSettings.Providers.ContainsKey(provider)) {
                return false;
            }

            return _adSettings.Providers[provider].SupportAdType(type);
        }
        #endregion
    }
}
