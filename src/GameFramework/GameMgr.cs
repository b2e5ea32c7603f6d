/*
 * Starts app-wide services and manages one additively loaded gameplay scene at a time. Awake
 * registers itself, the ad service and the purchase service with ServiceLocator and starts
 * purchase initialization. Ads are set up in the purchase callback, depending on whether the
 * no-ads product is owned. LoadGamePlay loads a scene additively, makes it active, resolves its
 * AbstractGamePlay and stores it, which also hands it to the ad strategy. CloseCurGamePlay unloads
 * that scene. The services used here are looked up on this same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameFoundation.Services;
using GameFramework.Services;
using GameFramework.Strategy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace GameFramework {
    public class GameMgr : MonoBehaviour, Services.IGameMgrService {
        [SerializeField]
        private int _targetFrameRate = 60;
        [SerializeField]
        private UnityEvent _loadGamePlay;
        [SerializeField]
        private UnityEvent _closeGamePlay;
        
        private IPurchaseService _purchaseService;
        private AbstractAdService _adService;
        private ShowAdStrategy _showAdStrategy;
        private AbstractGamePlay _curGamePlay;
        private Scene? _curGamePlayScene;

        public AbstractGamePlay curGamePlay {
            get { return _curGamePlay; }
            // Keeps ShowAdStrategy pointing at the current game play whenever that changes.
            private set {
                _curGamePlay = value;
                if (_showAdStrategy != null) {
                    _showAdStrategy.curGamePlay = _curGamePlay;
                }
            }
        }
        
        private void Awake() {
            ServiceLocator.gameMgrService = this;
            Application.targetFrameRate = _targetFrameRate;            
            
            // Null when no ad service component is on this GameObject; AdInit then does nothing.
            _adService = GetComponent<AbstractAdService>();
            ServiceLocator.adService = _adService;
            _showAdStrategy = GetComponent<ShowAdStrategy>();
            
            _purchaseService = GetComponent<GameFoundation.Services.UnityPurchaseService>();
            if (_purchaseService != null) {
                Debug.Log("---");
                ServiceLocator.purchaseService = _purchaseService;
                // Ads are initialized only from PurchaseServiceInitResult, so without a purchase
                // service here this class sets none of them up.
                _purchaseService.Init(PurchaseServiceInitResult);
            }
            
            GameAnalyticsSDK.GameAnalytics.Initialize();
        }

        private void AdInit()
        {
            if (_adService == null) {
                return;
            }
            
            _adService.InitBanner();
            _adService.InitInterstitial();
            _adService.InitRewardBasedVideo();
        }

        private void PurchaseServiceInitResult(string err)
        {
            // On a purchase error the no-ads state is unknown, so all ad formats are set up.
            if (!string.IsNullOrEmpty(err)) {
                Debug.LogErrorFormat("------> Purchase init error: {0}", err);
                AdInit();
                return;
            }
            
            // The product id is the app identifier plus ".noad". When that product is owned, only
            // rewarded video is initialized, and banner and interstitial are not.
            var noAd = Application.identifier + ".noad";
            var bNoAd = _purchaseService.HaveProduct(noAd);
            if (bNoAd) {
                if (_adService != null) {
                    _adService.InitRewardBasedVideo();
                }
            }
            else {
                AdInit();   
            }
        }
        
        private AbstractGamePlay FindGamePlay(Scene scene)
        {
            // Only root objects named exactly "GamePlay" count. The result is null when there is
            // no such object or it has no AbstractGamePlay.
            var gamePlay = scene.GetRootGameObjects().FirstOrDefault(x => x.name == "GamePlay");
            if (gamePlay == null) {
                return null;
            }

            return gamePlay.GetComponent<AbstractGamePlay>();
        }
        
        public void LoadGamePlay(string sceneName, System.Action<AbstractGamePlay> cb = null)
        {
            StartCoroutine(CoLoadGamePlay(sceneName, cb));
        }

        public void LoadGamePlay(string sceneName, System.Func<Scene, AbstractGamePlay> cb)
        {
            StartCoroutine(CoLoadGamePlay(sceneName, cb));   
        }

        private IEnumerator CoLoadGamePlay(string sceneName, System.Action<AbstractGamePlay> cb)
        {
            // Adapts the callback: it finds the game play, passes it to cb, raises _loadGamePlay,
            // then returns it to be stored as curGamePlay. The Func overload does not raise
            // _loadGamePlay.
            yield return CoLoadGamePlay(sceneName, scene =>
            {
                var gamePlay = FindGamePlay(scene);
                cb?.Invoke(gamePlay);
                _loadGamePlay.Invoke();
                return gamePlay;
            });
        }
        
        private IEnumerator CoLoadGamePlay(string sceneName, System.Func<Scene, AbstractGamePlay> cb)
        {
            var operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // The scene can be looked up only after the async load completes.
            yield return operation;
            var gamePlayScene = SceneManager.GetSceneByName(sceneName);
            _curGamePlayScene = gamePlayScene;
            // Objects created afterwards go into this scene because it is now active.
            SceneManager.SetActiveScene(gamePlayScene);
            var gamePlay = cb(gamePlayScene);
            curGamePlay = gamePlay;
        }

        public void CloseCurGamePlay()
        {
            StartCoroutine(UnloadCurGamePlayScene());
        }
        
        private IEnumerator UnloadCurGamePlayScene()
        {
            // Without a loaded scene nothing happens and _closeGamePlay is not raised.
            if (_curGamePlayScene == null) {
                yield break;
            }

            var operation = SceneManager.UnloadSceneAsync(_curGamePlayScene.Value);
            yield return operation;
            // curGamePlay keeps its reference after the scene is unloaded.
            _curGamePlayScene = null;
            _closeGamePlay.Invoke();
        }
    }

}
