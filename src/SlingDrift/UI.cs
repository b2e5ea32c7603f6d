/*
 * Runs the SlingDrift screen layer. InitObject finds panels, texts and buttons by path once at
 * start, InitColor tints the background and map sprites with one of four palette entries, and
 * Update scrolls two background textures every frame. Menu buttons start normal or endless runs
 * and open the vehicle and coin shops. Pause, fail, finish and continue work by toggling panels
 * and setting the isStart and isCreate flags on GameStart.Instance. Coins live in PlayerPrefs
 * through GoldSum and change on vehicle purchases, level ends, rewarded videos and store
 * purchases.
 */
using GameFramework;
using GameFramework.Services;
using GameFoundation.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SlingDrift
{
    public class UI : MonoBehaviour
    {
        /// <summary>
        /// Receives the rewarded-video requests from OnContinueButton and OnNextButton through
        /// OnPlayVideo, together with the handler to call, either ReliveCarPoint or
        /// OnLoadSceneActi.
        /// </summary>
        public SlingDriftGamePlay slingDriftGamePlay;

        /// <summary>
        /// Reads and writes the "Gold" PlayerPrefs key directly, so every change is saved at once
        /// and a missing key reads as 0. The setter does not touch GoldText, so callers that stay
        /// on screen refresh the label themselves.
        /// </summary>
        public int GoldSum {
            get
            {
                return PlayerPrefs.GetInt("Gold");
            }
            set
            {
                PlayerPrefs.SetInt("Gold", value);
            }
        }

        /// <summary>
        /// Horizontal scroll speed of the Tx material, in texture units per second, applied by
        /// AlterColor.
        /// </summary>
        [HideInInspector]
        public float TxTime;

        /// <summary>
        /// Counter raised by one in each SliderNum call; it is shown as the endless number and also
        /// drives the slider fill.
        /// </summary>
        [HideInInspector]
        public float CurveNum;

        /// <summary>
        /// Denominator of the slider fill, e.g. CurveNum 3 with CurveNumMax 12 gives a fill of
        /// 0.25.
        /// </summary>
        [HideInInspector]
        public float CurveNumMax;

        /// <summary>
        /// While true, Update calls AlterColor every frame; OffGame clears it after the Tx
        /// fade-out.
        /// </summary>
        [HideInInspector]
        public bool isShowTx;

        [HideInInspector]
        public GameObject Tx;

        [HideInInspector]
        public GameObject BackUp;

        [HideInInspector]
        public GameObject BackDown;

        [HideInInspector]
        public GameObject Backs;

        private GameObject SettingBtn;

        private Text CurveNumText;

        private Text CountdownText;

        private Text FinishText;

        private Text GoldText;

        private Text PerfectText;

        private Text BuyText;

        private Text UiEndlessText;

        private Text UiNewSlingText;

        private Image SliderSprite;

        private Image BackUpSprite;

        private Image BackDownSprite;

        private Image BuySprite;

        private GameObject UiEndlessNum;

        private GameObject UiCarShopButton;

        private GameObject UiStartButton;

        private GameObject UiEndlessButton;

        private GameObject UiSlider;

        private GameObject UiCarShop;

        private GameObject UiFinish;

        private GameObject UiFail;

        private GameObject UiCountdown;

        private GameObject UiPause;

        private GameObject UiPauseButton;

        private GameObject UiShop;

        private GameObject UiOnShopButton;

        private GameObject UiOffShopButton;

        private Material BackUpMl;

        private Material BackDownMl;

        /// <summary>
        /// 0 means buyable, 1 means owned (choose) and 2 means locked for lack of coins, as set by
        /// SetBuyButton. OffCarShopButton and OffCarShopObj both branch on it.
        /// </summary>
        private int BuyButtonState;

        /// <summary>
        /// Price of the vehicle last shown as buyable, cached so OffCarShopButton can deduct it
        /// without another lookup.
        /// </summary>
        private int GoldSling;

        [HideInInspector]
        public GameObject UiFinishVideo;

        [HideInInspector]
        public GameObject UiFailVideo;

        [HideInInspector]
        public Animator PerfectAnimator;

        [HideInInspector]
        public GameObject UiPlayer;

        [HideInInspector]
        public int PerfectMax;

        [HideInInspector]
        public GameObject MainCanvasObj;

        private GameObject OffCarShopButtonObj;

        private GameObject NewGold;

        private GameObject NextButton;

        private GameObject VideoButton;

        /// <summary>
        /// Set true by ReliveCarPoint and false just before the relive video is requested.
        /// </summary>
        private bool isRelive;

        /// <summary>
        /// Palette index 0 to 3 into the GameStart up, down and map colour arrays.
        /// </summary>
        private int colorNum;

        /// <summary>
        /// OnCountdown shows each entry for one second, so a countdown lasts four seconds.
        /// </summary>
        private string[] CountdownTexts = new string[]{"3", "2", "1", "GO"};

        /// <summary>
        /// Menu widgets animated by OnAnimation at run start, kept in the order InitObject adds
        /// them.
        /// </summary>
        private List<GameObject> Uis = new List<GameObject>();

        /// <summary>
        /// Maps a vehicle sprite name to its price, filled by InitObject from UiSprites order.
        /// </summary>
        private Dictionary<string, int> SlingPrice = new Dictionary<string, int>();

        /// <summary>
        /// Entry i is the price for UiSprites[i]. The array needs at least as many entries as
        /// UiSprites, or the InitObject loop throws IndexOutOfRangeException.
        /// </summary>
        private int[] PriceNum = new int[]{1800, 0, 150, 300, 600, 600, 600, 1200, 1200, 1200, 1200, 1800, 1800, 1800};

        /// <summary>
        /// Values above 3 wrap to 0, so stepping up from 3 cycles back to palette entry 0.
        /// </summary>
        public int ColorNum
        {
            get
            {
                return this.colorNum;
            }
            set
            {
                if (value > 3)
                {
                    this.colorNum = 0;
                }
                else
                {
                    this.colorNum = value;
                }
            }
        }

        /// <summary>
        /// Empties the map sprite list before Start, so InitColor and AlterColor only tint sprites
        /// added to it after this point.
        /// </summary>
        private void Awake()
        {
            GameStart.Instance.ArrayMapSprite.Clear();
        }

        private void Start()
        {
            // InitObject must run first because InitColor and InitUiPoint use the references it
            // fills in.
            this.InitObject();
            this.InitColor();
            this.InitUiPoint();
        }

        /// <summary>
        /// Runs the palette fade while isShowTx is set. Then scrolls the two background materials
        /// at different vertical speeds, e.g. after 10 seconds the up offset has moved 1.0 and the
        /// down offset 0.8.
        /// </summary>
        private void Update()
        {
            if (this.isShowTx)
            {
                this.AlterColor();
            }
            this.BackUpMl.mainTextureOffset = this.BackUpMl.mainTextureOffset + new Vector2(0f, 0.1f * Time.deltaTime);
            this.BackDownMl.mainTextureOffset = this.BackDownMl.mainTextureOffset + new Vector2(0f, 0.08f * Time.deltaTime);
        }

        /// <summary>
        /// Hides the vehicle shop and its close button, then gives the three menu buttons back
        /// their clicks, which OnCarShopButton had taken away.
        /// </summary>
        public void OffCarShopObj()
        {
            this.OffCarShopButtonObj.SetActive(false);
            this.UiCarShop.SetActive(false);
            // Closing chooses an owned vehicle under the pointer, but never buys one.
            if (this.BuyButtonState != 0)
            {
                this.OffCarShopButton();
            }
            this.UiCarShopButton.GetComponent<Button>().enabled = true;
            this.UiStartButton.GetComponent<Button>().enabled = true;
            this.UiEndlessButton.GetComponent<Button>().enabled = true;
        }

        /// <summary>
        /// Each Find path must exist, otherwise reading gameObject or GetComponent on the null
        /// result throws and the later init steps never run.
        /// </summary>
        private void InitObject()
        {
            this.MainCanvasObj = GameObject.Find("Canvas");
            this.SettingBtn = this.MainCanvasObj.transform.Find("MainPanel/SettingBtn").gameObject;
            this.SettingBtn.SetActive(true);
            this.UiShop = base.transform.Find("Shop").gameObject;
            this.UiOnShopButton = base.transform.Find("Gold/BuygoldButton").gameObject;
            this.UiOffShopButton = base.transform.Find("OffShopButton").gameObject;
            this.Backs = GameObject.Find("Backs");
            this.BackUp = this.Backs.transform.Find("Up").gameObject;
            this.BackDown = this.Backs.transform.Find("Down").gameObject;
            this.Tx = this.Backs.transform.Find("Tx").gameObject;
            this.UiCarShopButton = base.transform.Find("CarShopButton").gameObject;
            this.UiStartButton = base.transform.Find("Start/Start").gameObject;
            this.UiEndlessButton = base.transform.Find("Start/Endless").gameObject;
            // A saved level of 5 or less, including a missing key read as 0, hides the endless
            // mode button.
            if (PlayerPrefs.GetInt("SlingDriftLevel") <= 5)
            {
                this.UiEndlessButton.SetActive(false);
            }
            this.UiSlider = base.transform.Find("Slider").gameObject;
            this.UiCarShop = base.transform.Find("CarShop").gameObject;
            this.UiPause = base.transform.Find("Pause").gameObject;
            this.UiFinish = base.transform.Find("Finish").gameObject;
            this.BuySprite = base.transform.Find("CarShop/BuyButton/").GetComponent<Image>();
            this.BuyText = this.BuySprite.GetComponentInChildren<Text>(true);
            this.FinishText = base.transform.Find("Finish/Finish/Text").GetComponent<Text>();
            this.UiPauseButton = base.transform.Find("PauseButton").gameObject;
            this.UiFail = base.transform.Find("Fail").gameObject;
            this.UiCountdown = base.transform.Find("Countdown").gameObject;
            this.UiEndlessNum = base.transform.Find("EndlessNum").gameObject;
            this.UiEndlessText = this.UiEndlessNum.transform.Find("Num").GetComponent<Text>();
            this.SliderSprite = base.transform.Find("Slider/SliderSprite").GetComponent<Image>();
            this.CountdownText = base.transform.Find("Countdown/CountdownText").GetComponent<Text>();
            this.CurveNumText = base.transform.Find("Slider/SliderNum/Num").GetComponent<Text>();
            this.UiNewSlingText = this.UiCarShop.transform.Find("NewVehicle").GetComponent<Text>();
            this.Uis.Add(this.UiCarShopButton);
            this.Uis.Add(this.UiStartButton);
            this.Uis.Add(this.UiEndlessButton);
            this.Uis.Add(this.UiSlider);
            this.Uis.Add(this.UiEndlessNum);
            this.UiFinishVideo = base.transform.Find("Finish/Video").gameObject;
            this.UiFailVideo = base.transform.Find("Fail/VideoSprite").gameObject;
            this.PerfectAnimator = base.transform.Find("Perfect").GetComponent<Animator>();
            this.PerfectText = base.transform.Find("Perfect").GetComponent<Text>();
            // The label shows the next level, e.g. saved level 4 displays 5.
            this.CurveNumText.text = (PlayerPrefs.GetInt("SlingDriftLevel") + 1).ToString();
            this.BackUpSprite = this.BackUp.GetComponent<Image>();
            this.BackDownSprite = this.BackDown.GetComponent<Image>();
            this.BackUpMl = this.BackUpSprite.material;
            this.BackDownMl = this.BackDownSprite.material;
            this.GoldText = base.transform.Find("Gold/GoldText").GetComponent<Text>();
            this.GoldText.text = this.GoldSum.ToString();
            this.NewGold = base.transform.Find("NewGold").gameObject;
            this.NextButton = this.UiFinish.transform.Find("Next/NextButton").gameObject;
            this.VideoButton = this.UiFinish.transform.Find("Video/VideoButton").gameObject;
            this.OffCarShopButtonObj = base.transform.Find("OffCarShopButton").gameObject;
            // Pairs the i-th UI sprite name with the i-th price; a repeated sprite name would make
            // Dictionary.Add throw ArgumentException.
            for (int i = 0; i < GameStart.Instance.initGrid.UiSprites.Count; i++)
            {
                this.SlingPrice.Add(GameStart.Instance.initGrid.UiSprites[i].name, this.PriceNum[i]);
            }
        }

        /// <summary>
        /// Screens at least twice as tall as wide move the gold, pause and setting buttons to other
        /// anchored positions. For example, 1080x2340 (ratio 2.17) moves them, while 1080x1920
        /// (ratio 1.78) keeps the scene layout.
        /// </summary>
        private void InitUiPoint()
        {
            if ((float)Screen.height / (float)Screen.width >= 2f)
            {
                this.GoldText.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(90f, -146f);
                base.transform.Find("PauseButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(-94f, -146f);
                this.SettingBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-141f, -210f);
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so the palette index is 0, 1, 2
        /// or 3 and always valid for the colour arrays.
        /// </summary>
        private void InitColor()
        {
            this.colorNum = UnityEngine.Random.Range(0, 4);
            this.BackUpSprite.GetComponent<Image>().color = GameStart.ArrayUpColors[this.colorNum];
            this.BackDownSprite.GetComponent<Image>().color = GameStart.ArrayDownColors[this.colorNum];
            foreach (SpriteRenderer Element in GameStart.Instance.ArrayMapSprite)
            {
                Element.color = GameStart.ArrayMapColors[this.colorNum];
            }
            GameStart.Instance.Effect_tuowei.startColor = GameStart.ArrayUpColors[this.colorNum];
        }

        /// <summary>
        /// The state i comes from the saved "&lt;sprite&gt;Buy" flag: 0 means not owned, 1 means
        /// owned. State 2 is a locked button set here when coins are short. BuyButtonState keeps the
        /// final state for OffCarShopButton.
        /// </summary>
        public void SetBuyButton(int i, string name, GameObject uiPlayer)
        {
            if (i == 0)
            {
                // A name that is not in SlingPrice throws KeyNotFoundException here. Only the
                // unowned state looks the name up, so other states may pass an empty string.
                int intPrice = this.SlingPrice[name];
                this.GoldSling = intPrice;
                this.BuyText.text = intPrice.ToString();
                // Coins short of the price demote the button to locked, e.g. a 300 price with 250
                // coins becomes state 2.
                if (this.GoldSum < intPrice)
                {
                    i = 2;
                }
            }
            if (i == 2)
            {
                this.BuySprite.GetComponent<Button>().enabled = false;
                this.BuySprite.color = Color.black;
            }
            else
            {
                this.BuySprite.GetComponent<Button>().enabled = true;
                this.BuySprite.color = Color.white;
                // State 0 keeps the price text set above; state 1 replaces it with CHOOSE and
                // swaps the sprite.
                if (i == 0)
                {
                    this.BuySprite.sprite = GameStart.Instance.BuyButtonSprite1;
                }
                else if (i == 1)
                {
                    this.BuyText.text = "CHOOSE";
                    this.BuySprite.sprite = GameStart.Instance.BuyButtonSprite2;
                }
            }
            // Stores the state after any demotion, so a locked button makes OffCarShopButton do
            // nothing but hide the close button.
            this.BuyButtonState = i;
            this.UiPlayer = uiPlayer;
        }

        public void SetPerfectText()
        {
            // For example, PerfectMax 3 shows " PERFECT x3".
            this.PerfectText.text = " PERFECT x" + this.PerfectMax;
        }

        public void SliderNum()
        {
            // Both the endless counter text and the slider fill come from the same CurveNum value.
            this.CurveNum += 1f;
            this.UiEndlessText.text = this.CurveNum.ToString();
            this.SliderSprite.fillAmount = this.CurveNum / this.CurveNumMax;
        }

        /// <summary>
        /// Starts the Tx animator; OffGame then hides Tx after 2 seconds, stops the animator,
        /// resets its colour and ends the fade.
        /// </summary>
        public void OffTx()
        {
            this.Tx.GetComponent<Animator>().enabled = true;
            StartCoroutine(this.OffGame(this.Tx, 2f));
        }

        public void OnFinish()
        {
            // Shows the saved level value as read at the moment the finish panel opens.
            this.FinishText.text = PlayerPrefs.GetInt("SlingDriftLevel").ToString();
            this.UiFinish.SetActive(true);
        }

        /// <summary>
        /// Each call eases the map, up and down colours toward the palette entry colorNum by
        /// 0.5*deltaTime. At 60 fps that closes about 0.83% of the remaining gap per frame.
        /// </summary>
        public void AlterColor()
        {
            this.Tx.GetComponent<Image>().material.mainTextureOffset = this.Tx.GetComponent<Image>().material.mainTextureOffset + new Vector2(this.TxTime * Time.deltaTime, 0f);
            // Only the first map sprite is eased; the loop below copies its colour to the rest, so
            // the list must hold at least one sprite, or this index throws.
            GameStart.Instance.ArrayMapSprite[0].color = Color.Lerp(GameStart.Instance.ArrayMapSprite[0].color, GameStart.ArrayMapColors[this.colorNum], 0.5f * Time.deltaTime);
            this.BackUpSprite.GetComponent<Image>().color = Color.Lerp(this.BackUpSprite.GetComponent<Image>().color, GameStart.ArrayUpColors[this.colorNum], 0.5f * Time.deltaTime);
            this.BackDownSprite.GetComponent<Image>().color = Color.Lerp(this.BackDownSprite.GetComponent<Image>().color, GameStart.ArrayDownColors[this.colorNum], 0.5f * Time.deltaTime);
            foreach (SpriteRenderer Element in GameStart.Instance.ArrayMapSprite)
            {
                Element.color = GameStart.Instance.ArrayMapSprite[0].color;
            }
            GameStart.Instance.Effect_tuowei.startColor = GameStart.ArrayUpColors[this.colorNum];
        }

        /// <summary>
        /// After the four countdown steps, hides the panel and sets move.isStart and isCreate, so
        /// the player and map creation resume together.
        /// </summary>
        private IEnumerator OnCountdown()
        {
            int i = 0;
            while (true)
            {
                if (i >= this.CountdownTexts.Length)
                {
                    break;
                }
                this.CountdownText.text = this.CountdownTexts[i];
                yield return new WaitForSeconds(1f);
                i++;
            }
            this.UiCountdown.SetActive(false);
            GameStart.Instance.move.isStart = true;
            GameStart.Instance.isCreate = true;
        }

        /// <summary>
        /// Runs as the rewarded-video close callback. It clears the trail, blast effect and hit
        /// colour, puts the sprite back under the move object, and places the player at the
        /// resurrection point at z -2 with TargetEulerAngle. Then it runs the countdown.
        /// </summary>
        private void ReliveCarPoint()
        {
            this.isRelive = true;
            GameStart.Instance.move.StartCoroutine(GameStart.Instance.move.TrailsDestroy(GameStart.Instance.move.TempTrail, 0f));
            GameStart.Instance.Player.transform.Find("Effect_blast").gameObject.SetActive(false);
            GameStart.Instance.Player.GetComponent<SpriteRenderer>().color = Color.white;
            this.UiFail.SetActive(false);
            this.UiCountdown.SetActive(true);
            GameStart.Instance.move.OninitBool();
            GameStart.Instance.move.PlayerSprite.transform.parent = GameStart.Instance.move.transform;
            GameStart.Instance.move.PlayerSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
            GameStart.Instance.move.PlayerSprite.transform.localPosition = Vector3.zero;
            // A visible resurrection counter whose isColor flag is false is renewed, and the
            // slider advances by one.
            if (GameStart.Instance.move.ResurrectionNum.activeSelf && !GameStart.Instance.move.ResurrectionNum.GetComponent<NumTextMesh>().isColor)
            {
                GameStart.Instance.move.ResurrectionNum.GetComponent<NumTextMesh>().OnRenew();
                GameStart.Instance.ui.SliderNum();
            }
            GameStart.Instance.Player.transform.position = new Vector3(GameStart.Instance.move.ResurrectionPoints.position.x, GameStart.Instance.move.ResurrectionPoints.position.y, -2f);
            GameStart.Instance.Player.transform.localEulerAngles = new Vector3(0f, 0f, GameStart.Instance.move.TargetEulerAngle);
            StartCoroutine(this.OnCountdown());
            // Unsubscribes itself, since Delegate.Remove matches on target and method, so later
            // video closes do not revive again.
            ServiceLocator.adService.OnRewardBasedVideoAdClose = (Action)Delegate.Remove(ServiceLocator.adService.OnRewardBasedVideoAdClose, new Action(this.ReliveCarPoint));
        }

        /// <summary>
        /// The fail path revives only through the rewarded-video callback; the pause path resumes
        /// straight through the countdown.
        /// </summary>
        public void OnContinueButton(bool isFail)
        {
            if (isFail)
            {
                this.isRelive = false;
                this.slingDriftGamePlay.OnPlayVideo(new Action(this.ReliveCarPoint));
            }
            else
            {
                this.UiPause.SetActive(false);
                this.UiCountdown.SetActive(true);
                StartCoroutine(this.OnCountdown());
            }
        }

        public void OnRetryButton()
        {
            GameStart.Instance.OnLoadScene();
        }

        public void OnPauseButton()
        {
            // OnCountdown sets these two flags back when play resumes.
            GameStart.Instance.move.isStart = false;
            this.UiPause.SetActive(true);
            GameStart.Instance.isCreate = false;
        }

        public void OnFail()
        {
            this.UiFail.SetActive(true);
            GameStart.Instance.isCreate = false;
        }

        /// <summary>
        /// Reward for watching the video on the finish panel. It locks Next and Video so the reward
        /// cannot be claimed twice during the 4-second wait, and adds 50 coins, e.g. 200 becomes
        /// 250. Then it unsubscribes itself from the ad close callback.
        /// </summary>
        private void OnLoadSceneActi()
        {
            this.NextButton.GetComponent<Button>().enabled = false;
            this.VideoButton.GetComponent<Button>().enabled = false;
            this.NewGold.SetActive(true);
            // OffNewGold runs 4 seconds later and leaves the level.
            base.Invoke("OffNewGold", 4f);
            GoldSum += 50;
            this.GoldText.text = this.GoldSum.ToString();
            ServiceLocator.adService.OnRewardBasedVideoAdClose = (Action)Delegate.Remove(ServiceLocator.adService.OnRewardBasedVideoAdClose, new Action(this.OnLoadSceneActi));
        }

        /// <summary>
        /// Hides the coin popup, closes the current gameplay through the game manager service and
        /// asks the CommonUIService on the main Canvas to load gameplay again.
        /// </summary>
        private void OffNewGold()
        {
            this.NewGold.SetActive(false);
            ServiceLocator.gameMgrService.CloseCurGamePlay();
            this.MainCanvasObj.GetComponent<CommonUIService>().OnloadGamePlay();
        }

        public void OnNextButton(bool isVideoButton)
        {
            // The video path pays out in OnLoadSceneActi only once the ad closes; the plain path
            // adds 25 coins and reloads the scene at once.
            if (isVideoButton)
            {
                this.VideoButton.GetComponent<Button>().enabled = false;
                this.slingDriftGamePlay.OnPlayVideo(new Action(this.OnLoadSceneActi));
            }
            else
            {
                this.GoldSum += 25;
                GameStart.Instance.OnLoadScene();
            }
        }

        /// <summary>
        /// Opens the coin store panel and its close button.
        /// </summary>
        public void OnShopButton()
        {
            this.UiShop.SetActive(true);
            this.UiOffShopButton.SetActive(true);
        }

        public void OnCarShopButton()
        {
            // Makes the new-vehicle label fully transparent, so it shows only while UiSlingColor
            // fades it in.
            this.UiNewSlingText.color = new Color(0f, 0f, 1f, 0f);
            this.OffCarShopButtonObj.SetActive(true);
            this.UiCarShop.SetActive(true);
            // Menu buttons stay disabled until a choice or OffCarShopObj re-enables them.
            this.OnButtonEnabled(false);
        }

        public void OffShopButton()
        {
            this.UiShop.SetActive(false);
            this.OffCarShopButtonObj.SetActive(false);
            this.UiOffShopButton.SetActive(false);
        }

        /// <summary>
        /// Despite the name, this is the buy/choose button handler. The action depends on
        /// BuyButtonState from the last SetBuyButton call.
        /// </summary>
        public void OffCarShopButton()
        {
            // Hidden for every state, including locked, where nothing else happens.
            this.OffCarShopButtonObj.SetActive(false);
            string spriteName = string.Empty;
            // Without a pointed-at vehicle, spriteName stays empty.
            if (this.UiPlayer != null)
            {
                spriteName = this.UiPlayer.GetComponent<Image>().sprite.name;
            }
            if (this.BuyButtonState == 1)
            {
                PlayerPrefs.SetString("SlingDriftSlingName", spriteName);
                // The vehicle object's name must parse as an integer, otherwise int.Parse throws
                // FormatException before the selection applies.
                PlayerPrefs.SetInt("SlingDriftSlingNameId", int.Parse(this.UiPlayer.name));
                GameStart.Instance.move.ChangeSling();
                this.UiCarShop.SetActive(false);
                this.OnButtonEnabled(true);
            }
            else if (this.BuyButtonState == 0)
            {
                // Deducts the price cached by SetBuyButton and saves the "<sprite>Buy" flag as 1,
                // so UiArrow reports this vehicle as owned from now on.
                this.GoldSum -= this.GoldSling;
                this.GoldText.text = this.GoldSum.ToString();
                PlayerPrefs.SetInt(spriteName + "Buy", 1);
                StartCoroutine(this.UiSlingColor(this.UiPlayer));
                // Turns the button into CHOOSE; the empty name is never looked up in state 1.
                this.SetBuyButton(1, string.Empty, this.UiPlayer);
            }
        }

        /// <summary>
        /// Every 0.02 seconds, lerps the vehicle image and the new-vehicle label 8% toward white,
        /// for at most 70 steps, stopping early if the image is exactly white. After 70 steps the
        /// remaining gap is about 0.92^70, roughly 0.3%. The image is then set to pure white and
        /// the label made transparent again.
        /// </summary>
        public IEnumerator UiSlingColor(GameObject UINewSling)
        {
            int Color_Time = 0;
            this.UiNewSlingText.color = new Color(0f, 0f, 1f, 0f);
            while (Color_Time < 70)
            {
                UINewSling.GetComponent<Image>().color = Color.Lerp(UINewSling.GetComponent<Image>().color, Color.white, 0.08f);
                this.UiNewSlingText.color = Color.Lerp(this.UiNewSlingText.color, Color.white, 0.08f);
                yield return new WaitForSeconds(0.02f);
                Color_Time++;
                if (UINewSling.GetComponent<Image>().color == Color.white)
                {
                    Color_Time = 70;
                }
            }
            UINewSling.GetComponent<Image>().color = Color.white;
            this.UiNewSlingText.color = new Color(0f, 0f, 1f, 0f);
        }

        /// <summary>
        /// Locks the settings and coin shop buttons, and the mode button not chosen, for the rest
        /// of the run.
        /// </summary>
        public void OnStartButton(bool isEndless)
        {
            this.SettingBtn.SetActive(false);
            this.UiOnShopButton.GetComponent<Button>().enabled = false;
            if (isEndless)
            {
                this.UiStartButton.GetComponent<Button>().enabled = false;
                // Endless mode sets fixed curve counts and fills TypeNum with 0 to 2663, one entry
                // per index below Curve360Num.
                GameStart.Instance.gameManager.Curve0Num = 666;
                GameStart.Instance.gameManager.Curve90Num = 1332;
                GameStart.Instance.gameManager.Curve180Num = 1998;
                GameStart.Instance.gameManager.Curve360Num = 2664;
                GameStart.Instance.gameManager.TypeNum.Clear();
                for (int i = 0; i < GameStart.Instance.gameManager.Curve360Num; i++)
                {
                    GameStart.Instance.gameManager.TypeNum.Add(i);
                }
                GameStart.Instance.gameManager.MapMaxShowNum = -1;
            }
            else
            {
                this.UiEndlessButton.GetComponent<Button>().enabled = false;
            }
            // Turns on movement, shows the pause button and starts map creation as a coroutine on
            // the game manager.
            GameStart.Instance.Player.GetComponent<Move>().isStart = true;
            this.UiPauseButton.SetActive(true);
            this.UiPauseButton.GetComponent<Button>().enabled = true;
            this.OnAnimation(isEndless);
            GameStart.Instance.gameManager.StartCoroutine(GameStart.Instance.gameManager.CreateMapIEnumerator());
        }

        public void OnAnimation(bool isEndless)
        {
            // The counter that fits the mode is activated in place of the other one's entry; every
            // other widget, including that counter, gets its animator enabled. In endless mode the
            // slider's animator stays off, and in normal mode the endless number's animator stays
            // off.
            for (int i = 0; i < this.Uis.Count; i++)
            {
                if (isEndless)
                {
                    if (this.Uis[i] == this.UiSlider)
                    {
                        this.UiEndlessNum.SetActive(true);
                        continue;
                    }
                }
                else if (this.Uis[i] == this.UiEndlessNum)
                {
                    this.UiSlider.SetActive(true);
                    continue;
                }
                this.Uis[i].GetComponent<Animator>().enabled = true;
            }
        }

        private void OnButtonEnabled(bool isEnabled)
        {
            this.UiCarShopButton.GetComponent<Button>().enabled = isEnabled;
            this.UiStartButton.GetComponent<Button>().enabled = isEnabled;
            this.UiEndlessButton.GetComponent<Button>().enabled = isEnabled;
        }

        /// <summary>
        /// Hides the given object after the delay, then always resets Tx itself and clears
        /// isShowTx.
        /// </summary>
        private IEnumerator OffGame(GameObject game, float delay)
        {
            yield return new WaitForSeconds(delay);
            game.SetActive(false);
            this.Tx.GetComponent<Animator>().enabled = false;
            this.Tx.GetComponent<Image>().color = Color.white;
            this.isShowTx = false;
        }

        public void ControlMusic(int Num)
        {
            // Num goes straight to both volumes, so 0 mutes and 1 plays at full volume.
            GameStart.Bgm.volume = Num;
            GameStart.BrakeAudio.volume = Num;
        }

        public void OnBuy(string name)
        {
            ServiceLocator.commonUiService.ShowLoadingPanel();
            // Product id is the app identifier, a dot and the item name, e.g.
            // "<identifier>.item01".
            string productId = string.Format("{0}.{1}", Application.identifier, name);
            ServiceLocator.purchaseService.Buy(productId, delegate(string err)
            {
                // The loading panel closes on every result. A "UserCancelled" error returns
                // silently, while any other error is logged and a notice is shown.
                ServiceLocator.commonUiService.HideLoadingPanel();
                if (!string.IsNullOrEmpty(err))
                {
                    if (err == "UserCancelled")
                    {
                        return;
                    }
                    Debug.LogFormat("-----> purchase error: {0}", new object[]
                    {
                        err
                    });
                    ServiceLocator.commonUiService.ShowNotice(string.Empty);
                }
                else
                {
                    // A successful purchase adds the coins for that name. An unknown name adds
                    // nothing, but the label is still refreshed.
                    switch (name)
                    {
                        case "special01":
                            this.GoldSum += 1200;
                            break;
                        case "special02":
                            this.GoldSum += 7200;
                            break;
                        case "special03":
                            this.GoldSum += 20000;
                            break;
                        case "item01":
                            this.GoldSum += 800;
                            break;
                        case "item02":
                            this.GoldSum += 1800;
                            break;
                        case "item03":
                            this.GoldSum += 2880;
                            break;
                        case "item04":
                            this.GoldSum += 10400;
                            break;
                        case "item05":
                            this.GoldSum += 20800;
                            break;
                    }
                    this.GoldText.text = this.GoldSum.ToString();
                }
            });
        }
    }
}
