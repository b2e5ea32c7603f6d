/*
 * Base class for ad providers. As a MonoBehaviour, GameMgr can find it on its GameObject and call
 * the Init methods. It exposes readiness flags and settable actions for reacting when an
 * interstitial or rewarded video closes.
 */
using System;
using UnityEngine;

namespace GameFramework.Services {
    public abstract class AbstractAdService : MonoBehaviour, IAdService {
        public Action OnInterstitialAdClose { get; set; }
        public Action OnRewardBasedVideoAdClose { get; set; }

        public abstract bool isInterstitialAdReady { get; }
        public abstract bool isRewardBasedVideoAdReady { get; }

        public abstract void InitBanner();
        public abstract void InitInterstitial();
        public abstract void InitRewardBasedVideo();
        public abstract void ShowBanner();
        public abstract void HideBanner();
        public abstract void ShowInterstitial();
        public abstract void ShowRewardBasedVideo();
        public abstract void DestroyBanner();
        public abstract void DestroyInterstitial();
    }
}
