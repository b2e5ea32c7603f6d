using System;
using GameFramework.Services;
using UnityEngine;

namespace GameFramework.Strategy
{
    public class ShowAdStrategy : MonoBehaviour
    {
        [Serializable]
        public struct PlatformStrategyConfig
        {
            public int restartCnt;
            public int playDuration;
        }

        [SerializeField] private PlatformStrategyConfig _androidStrategy;
        [SerializeField] private PlatformStrategyConfig _iosStrategy;
        private AbstractGamePlay _curGamePlay;
        private AbstractAdService _adService;
        private PlatformStrategyConfig _curStrategyCfg;
        private int _curReplayCnt;
        private float _curTime;
        private bool _isRePlayToShowAd;

        public AbstractGamePlay curGamePlay
        {
            set
            {
                if (_curGamePlay != null)
                {
                    RemoveListenerToGamePlay(_curGamePlay);
                }

                _curGamePlay = value;
                // While disabled, OnEnable subscribes it.
                if (isActiveAndEnabled)
                {
                    AddListenerToGamePlay(_curGamePlay);
                }
            }
        }

        public bool willShowPopupAd
        {
            get
            {
                return _adService.isInterstitialAdReady && (_curReplayCnt >= _curStrategyCfg.restartCnt ||
                       Time.time - _curTime > _curStrategyCfg.playDuration);
            }
        }

        void OnEnable()
        {
            _curTime = Time.time;
            if (_curGamePlay != null)
            {
                AddListenerToGamePlay(_curGamePlay);
            }
        }

        private void Start()
        {
            _adService = GetComponent<AbstractAdService>();
            if (_adService == null)
            {
                Debug.LogError("Require ad service!");
                return;
            }

            _adService.OnInterstitialAdClose += OnInterstitialAdClose;

#if UNITY_IOS
            _curStrategyCfg = _iosStrategy;
#else
            _curStrategyCfg = _androidStrategy;
#endif
        }

        private void OnInterstitialAdClose()
        {
            if (_isRePlayToShowAd)
            {
                _isRePlayToShowAd = false;
                _curGamePlay.Play();
            }
        }

        void OnDisable()
        {
            if (_curGamePlay != null)
            {
                RemoveListenerToGamePlay(_curGamePlay);
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                _curTime = Time.time;
            }
        }

        void OnGamePlayWin()
        {
            TryShowAd();
        }

        void OnGamePlayFail()
        {
            TryShowAd();
        }

        void OnGamePlayReplay()
        {
            _curReplayCnt++;
            _isRePlayToShowAd = _curReplayCnt >= _curStrategyCfg.restartCnt;

            TryShowAd();
        }

        private void AddListenerToGamePlay(AbstractGamePlay gamePlay)
        {
            gamePlay.winEv += OnGamePlayWin;
            gamePlay.failEv += OnGamePlayFail;
            gamePlay.replayEv += OnGamePlayReplay;
        }

        private void RemoveListenerToGamePlay(AbstractGamePlay gamePlay)
        {
            gamePlay.winEv -= OnGamePlayWin;
            gamePlay.failEv -= OnGamePlayFail;
            gamePlay.replayEv -= OnGamePlayReplay;
        }

        private void TryShowAd()
        {
            if (!willShowPopupAd)
            {
                return;
            }

            _curReplayCnt = 0;
            _curTime = Time.time;
            _adService.ShowInterstitial();
        }
    }
}
