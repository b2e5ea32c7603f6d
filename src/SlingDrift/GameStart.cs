using GameFramework;
using GameFramework.Services;
using System.Collections.Generic;
using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// The level's hub: the car, the track containers, the piece prefabs and the UI. Instance is set
    /// in Awake, so this object must wake before GameManager, LondingMap, MapColor and Curve. The
    /// Json component sits on the same object.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        public static GameStart Instance;
        public GameObject Player;
        [HideInInspector]
        public Move move;
        public Transform Tarcks;//显示中的赛道
        public Transform Prefabs;//赛道池
        public UI ui;
        public GameManager gameManager;
        public InitGrid initGrid;//车库图标
        [HideInInspector]
        public bool isCreate;
        [HideInInspector]
        public bool isUplevel;
        public GameObject Curve90;
        public GameObject Curve180;
        public GameObject Curve360;
        public GameObject Tarck;
        public GameObject Tarcklong;
        public GameObject Finish;
        public GameObject Curve90LongTemp;
        [HideInInspector]
        public List<SpriteRenderer> ArrayMapSprite = new List<SpriteRenderer>();
        public TrailRenderer Effect_tuowei;
        public Sprite BuyButtonSprite1;
        public Sprite BuyButtonSprite2;
        // The three colour sets go together by index; UI picks one of the first four at random.
        public static Color[] ArrayUpColors = new Color[] { new Color(0.98f, 0.45f, 0.52f), new Color(0.36f, 0.62f, 0.98f), new Color(0.55f, 0.85f, 0.45f), new Color(0.99f, 0.72f, 0.3f) };
        public static Color[] ArrayDownColors = new Color[] { new Color(0.55f, 0.2f, 0.45f), new Color(0.15f, 0.25f, 0.55f), new Color(0.15f, 0.45f, 0.35f), new Color(0.6f, 0.3f, 0.2f) };
        public static Color[] ArrayMapColors = new Color[] { new Color(1f, 0.8f, 0.85f), new Color(0.8f, 0.9f, 1f), new Color(0.85f, 1f, 0.8f), new Color(1f, 0.92f, 0.78f) };
        public static AudioSource Bgm;
        public static AudioSource BrakeAudio;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Called first by whichever builds the map (GameManager or LondingMap) in its Awake: takes
        /// the car's Move and the two audio sources, the children "Bgm" and "BrakeAudio", for the
        /// music button.
        /// </summary>
        public void InitLoad()
        {
            move = Player.GetComponent<Move>();
            Bgm = transform.Find("Bgm").GetComponent<AudioSource>();
            BrakeAudio = transform.Find("BrakeAudio").GetComponent<AudioSource>();
        }

        /// <summary>
        /// Plays the level again (retry, or next after a win): the replay event reaches the ad
        /// strategy, then the level's scene is closed and loaded anew, as UI.OffNewGold does.
        /// </summary>
        public void OnLoadScene()
        {
            ui.slingDriftGamePlay.Replay();
            ServiceLocator.gameMgrService.CloseCurGamePlay();
            ui.MainCanvasObj.GetComponent<CommonUIService>().OnloadGamePlay();
        }
    }
}
