/*
 * Drives the MoPub ad SDK for banner, interstitial and rewarded video ads. The first Init* call
 * starts the SDK. Any Init* call that arrives before startup finishes only sets a flag, and
 * OnSdkInit later replays each flagged type. Each ad type then requests an ad and tracks readiness
 * through MoPubManager events. After a failure it retries once _loadRetryInterval seconds have
 * passed, and after a close or dismissal it requests the next ad. Awake picks _androidAdUnits, and
 * only the first unit of each list is ever requested or shown.
 */
using System;
using UnityEngine;

namespace GameFramework.Services
{
    public class MopubService : AbstractAdService
    {
        [Serializable]
        public class AdUnits
        {
            public string[] banner;
            public string[] interstitial;
            public string[] rewardedVideo;
        }

        [SerializeField] private AdUnits _androidAdUnits;
        [SerializeField] private AdUnits _iosAdUnits;
        [SerializeField] private MoPubBase.AdPosition _bannerPos;
        /// <summary>
        /// Delay in seconds that Invoke waits before a failed ad is requested again.
        /// </summary>
        [SerializeField] private float _loadRetryInterval = 5;

        private bool _isInterstitialAdReady;
        private bool _isRewardBasedVideoAdReady;
        private AdUnits _curPlatformAdUnits;

        /// <summary>
        /// _sdkIniting stops a second InitSdk while the SDK is starting; only OnSdkInit sets
        /// _sdkInitalized.
        /// </summary>
        private bool _sdkIniting;
        private bool _sdkInitalized;

        /// <summary>
        /// These flags record Init* calls made before the SDK was ready, and OnSdkInit acts on each
        /// flag that is set.
        /// </summary>
        private bool _needInitBanner;

        private bool _needInitInterstitial;

        private bool _needInitRewardedVideo;

        public override bool isInterstitialAdReady => _isInterstitialAdReady;

        public override bool isRewardBasedVideoAdReady => _isRewardBasedVideoAdReady;

        /// <summary>
        /// These read index 0, so each array needs at least one entry or they throw; the arrays are
        /// empty only before Awake has assigned _curPlatformAdUnits.
        /// </summary>
        private string _bannerAdUnit => _curPlatformAdUnits.banner[0];
        private string _interstitialAdUnit => _curPlatformAdUnits.interstitial[0];
        private string _rewardedVideoAdUnit => _curPlatformAdUnits.rewardedVideo[0];

        void Awake()
        {
            _curPlatformAdUnits = _androidAdUnits;
        }

        private void InitSdk()
        {
            if (_sdkIniting || _sdkInitalized)
            {
                return;
            }
            // Subscribed before the SDK starts so the completion event is not missed; the guard
            // above keeps it from being added twice.
            MoPubManager.OnSdkInitalizedEvent += OnSdkInit;
            MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration
            {
                AdUnitId = _bannerAdUnit,
                NetworksToInit = new[]
                   {
                       MoPubBase.RewardedNetwork.AdMob,
                       MoPubBase.RewardedNetwork.AppLovin,
                       MoPubBase.RewardedNetwork.Facebook,
                       MoPubBase.RewardedNetwork.Tapjoy,
                       MoPubBase.RewardedNetwork.Unity,
                       MoPubBase.RewardedNetwork.Vungle,
                   }
            });
            MoPubAndroid.InitializeSdk(_bannerAdUnit);
            _sdkIniting = true;
            Debug.Log("Initsdk!!!!");
        }

        private void OnSdkInit(string obj)
        {
            Debug.LogFormat("sdkInit: {0}", obj);
            // Set first because the InternalInit* calls below, and any later Show* calls, check
            // it.
            _sdkInitalized = true;
            if (_needInitBanner)
            {
                InternalInitBanner();
            }

            if (_needInitInterstitial)
            {
                InternalInitInterstitial();
            }

            if (_needInitRewardedVideo)
            {
                InternalInitRewardedVideo();
            }
        }

        public override void InitBanner()
        {
            InitSdk();
            // If the SDK is already up, the banner starts now; otherwise the flag defers it to
            // OnSdkInit.
            if (_sdkInitalized)
            {
                InternalInitBanner();
                return;
            }

            _needInitBanner = true;
        }

        private void InternalInitBanner()
        {
            // The plugin loader gets the whole banner array, even though only the first unit is
            // created.
            MoPubAndroid.LoadBannerPluginsForAdUnits(_curPlatformAdUnits.banner);
            LoadBannerAd();
            MoPubManager.OnAdFailedEvent += OnBannerAdFailed;
        }

        private void LoadBannerAd()
        {
            MoPubAndroid.CreateBanner(_bannerAdUnit, _bannerPos);
            Debug.Log("LoadBannerAd");
        }

        private void OnBannerAdFailed(string adUnitId, string errMsg)
        {
            // Invoke finds the method by its name string, so renaming LoadBannerAd breaks this
            // retry without a compile error; adUnitId is ignored.
            Invoke("LoadBannerAd", _loadRetryInterval);
            Debug.LogFormat("OnBannerAdFailed: {0}", errMsg);
        }
        public override void InitInterstitial()
        {
            InitSdk();
            if (_sdkInitalized)
            {
                InternalInitInterstitial();
                return;
            }

            _needInitInterstitial = true;
        }

        private void InternalInitInterstitial()
        {
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(_curPlatformAdUnits.interstitial);
            // Handlers are attached before the first request so that its loaded or failed result
            // is caught.
            MoPubManager.OnInterstitialLoadedEvent += OnInterstitialAdLoaded;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialAdFailed;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialAdDismissed;
            
            LoadInterstitialAd();
        }

        private void OnInterstitialAdDismissed(string adUnitId)
        {
            _isInterstitialAdReady = false;
            // A dismissed interstitial has been used up, so readiness is cleared and the next one
            // is requested before listeners hear of the close.
            LoadInterstitialAd();
            OnInterstitialAdClose?.Invoke();
            Debug.Log("OnInterstitialAdDismissed");
        }

        private void LoadInterstitialAd()
        {
            MoPubAndroid.RequestInterstitialAd(_interstitialAdUnit);
            Debug.Log("LoadInterstitialAd");
        }

        private void OnInterstitialAdFailed(string adUnitId, string errCode)
        {
            _isInterstitialAdReady = false;
            // Like the banner retry, this depends on the method name string passed to Invoke.
            Invoke("LoadInterstitialAd", _loadRetryInterval);
            Debug.LogFormat("OnInterstitialAdFailed: {0}", errCode);
        }

        private void OnInterstitialAdLoaded(string adUnitId)
        {
            _isInterstitialAdReady = true;
            Debug.Log("OnInterstitialAdLoaded");
        }

        public override void InitRewardBasedVideo()
        {
            InitSdk();
            if (_sdkInitalized)
            {
                InternalInitRewardedVideo();
                return;
            }

            _needInitRewardedVideo = true;
        }

        private void InternalInitRewardedVideo()
        {
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_curPlatformAdUnits.rewardedVideo);
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedAdLoaded;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedAdFailed;
            MoPubManager.OnRewardedVideoClosedEvent += OnRewardedAdClosed;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;

            LoadRewardedVideoAd();
        }

        private void OnRewardedVideoReceivedRewardEvent(string arg1, string arg2, float arg3)
        {
            // Receiving the reward, not closing the video, is what raises
            // OnRewardBasedVideoAdClose.
            OnRewardBasedVideoAdClose?.Invoke();
            Debug.Log("OnRewardedVideoReceivedRewardEvent!!!");
        }

        private void OnRewardedAdClosed(string obj)
        {
            _isRewardBasedVideoAdReady = false;
            // Clears readiness and requests the next video, so ShowRewardBasedVideo does nothing
            // until OnRewardedAdLoaded runs again.
            LoadRewardedVideoAd();
            Debug.Log("OnRewardedAdClosed");
        }

        private void OnRewardedAdLoaded(string adUnitId)
        {
            _isRewardBasedVideoAdReady = true;
            Debug.Log("OnRewardedAdLoaded");
        }

        private void OnRewardedAdFailed(string adUnitId, string errMsg)
        {
            _isRewardBasedVideoAdReady = false;

            Invoke("LoadRewardedVideoAd", _loadRetryInterval);
            Debug.LogFormat("OnRewardedAdFailed: {0}", errMsg);
        }

        private void LoadRewardedVideoAd()
        {
            MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnit);
            Debug.Log("LoadRewardedVideoAd");
        }

        public override void ShowBanner()
        {
            if (!_sdkInitalized)
            {
                return;
            }
            MoPubAndroid.ShowBanner(_bannerAdUnit, true);
        }

        public override void HideBanner()
        {
            MoPubAndroid.ShowBanner(_bannerAdUnit, false);
        }

        public override void ShowInterstitial()
        {
            // Returns silently unless the SDK is up and an interstitial has loaded, leaving
            // readiness as it was.
            if (!_sdkInitalized || !_isInterstitialAdReady)
            {
                return;
            }

            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnit);
        }

        public override void ShowRewardBasedVideo()
        {
            if (!_sdkInitalized || !_isRewardBasedVideoAdReady)
            {
                return;
            }

            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnit);
        }

        public override void DestroyBanner()
        {
            MoPubAndroid.DestroyBanner(_bannerAdUnit);
        }

        public override void DestroyInterstitial()
        {
        }
    }
}
