using GameFoundation.Components.UI;
using GameFoundation.Extension;
using GameFoundation.ScriptableObjects;
using GameFoundation.Util;
using GameFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Library" scene: the GameFoundation pieces and the audio service that no scene of the game
/// uses, built as a scene file would and driven by the start's commands (click, drag, show).
/// </summary>
public static class LibraryScene
{
    public static void Build()
    {
        Resources.Load<Localization>("Localization");
        var root = Scenes.Ui("Library", null);
        var example = root.AddComponent<LibraryExample>();

        // Three pages of 300 in a 300 wide view, one indicator a page.
        var pages = Scenes.Ui("Pages", root, 0, 200);
        pages.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        var scroll = pages.AddComponent<ScrollRect>();
        scroll.content = Scenes.Ui("Content", pages).GetComponent<RectTransform>();
        scroll.content.sizeDelta = new Vector2(900, 200);
        var pagination = Scenes.Ui("Pagination", pages, 0, -120).AddComponent<HorizontalLayoutGroup>();
        for (int i = 1; i <= 3; i++)
        {
            Scenes.Label(Scenes.Ui("Page" + i, scroll.content.gameObject, 300 * (i - 1)), "Page " + i, typeof(Text));
            Scenes.Image("Dot" + i, pagination.gameObject, "dot", 30 * (i - 1));
        }
        Scenes.Set(pages.AddComponent<PageController>(), "_pagination", pagination, "_animationCurve", AnimationCurve.Linear(0, 0, 1, 1), "_animationSpeed", 4f);

        var rate = Scenes.Ui("Rate", root, 0, 50);
        for (int i = 1; i <= 5; i++) Scenes.Image("Star" + i, rate, "star_empty", 30 * (i - 1));
        var onRate = new RateGroup.OnRate();
        onRate.AddListener(example.OnRate);
        Scenes.Set(rate.AddComponent<RateGroup>(), "_checkStateSprite", new Sprite { name = "star_full" }, "_onRate", onRate);
        example.rateText = Scenes.Label(Scenes.Ui("RateText", root, 0, 20), "", typeof(Text));

        // Zone: unchecked EN, checked CN; the labels below follow it.
        var zone = Scenes.Ui("Zone", root, 0, -20);
        example.zoneToggle = zone.AddComponent<Toggle>();
        example.zoneToggle.onValueChanged.AddListener(example.SetZone);
        Scenes.Set(zone.AddComponent<SwitcherToggle>(), "_unCheckedImg", Scenes.Image("EN", zone, "flag_en").gameObject,
            "_checkedImg", Scenes.Image("CN", zone, "flag_cn").gameObject);
        Scenes.Set(Scenes.Label(Scenes.Ui("Play", root, -50, -50), null, typeof(LocalizationText)), "_localizationKey", "PLAY");
        Scenes.Set(Scenes.Label(Scenes.Ui("Pause", root, 50, -50), null, typeof(LocalizationText)), "_localizationKey", "PAUSE");

        // Pooled coins: rented into "Pooled", returned inactive to the pool, cleared.
        var coin = EngineHost.Prefab(Scenes.Image("Coin", null, "coin").gameObject);
        example.pool = Scenes.Set(ScriptableObject.CreateInstance<CoinPool>(), "_tmpl", coin.GetComponent<Image>());
        example.pooled = Scenes.Ui("Pooled", root, 0, -100).transform;
        Scenes.Button("RentBtn", root, example.Rent, "RENT", -100, -150);
        Scenes.Button("ReturnBtn", root, example.Return, "RETURN", 0, -150);
        Scenes.Button("ClearBtn", root, example.Clear, "CLEAR", 100, -150);

        // Tips shown one at a time, the next by NextSibling.
        var tips = Scenes.Ui("Tips", root, 0, -200);
        var tipTexts = new[] { "Swipe the pages", "Rate with a star", "Switch EN and CN" };
        for (int i = 0; i < 3; i++)
        {
            var tip = Scenes.Ui("Tip" + (i + 1), tips);
            tip.AddComponent<Text>().text = tipTexts[i];
            tip.SetActive(i == 0);
        }
        example.tip = tips.transform.GetChild(0);
        Scenes.Button("NextBtn", root, example.Next, "NEXT", 0, -230);

        example.ball = Scenes.Image("Ball", root, "ball", 0, -280).rectTransform;
        example.curve = AnimationCurve.Linear(0, 0, 1, 1);
        Scenes.Button("MoveBtn", root, example.Move, "MOVE", -100, -320);
        example.clip = AudioClip.Create("click", 22050, 1, 44100, false);
        Scenes.Button("SoundBtn", root, example.PlaySound, "SOUND", 100, -320);
    }
}

/// <summary>The smallest concrete pool: AbstractObjectPool as it is, for the example's coins.</summary>
public class CoinPool : AbstractObjectPool<Image>
{
}

/// <summary>The Library scene's script: what its buttons, toggle and rate group call.</summary>
public class LibraryExample : MonoBehaviour
{
    public Text rateText;
    public Toggle zoneToggle;
    public CoinPool pool;
    public Transform pooled;
    public Transform tip;
    public RectTransform ball;
    public AnimationCurve curve;
    public AudioClip clip;
    private IAudioService _audio;

    private void Awake()
    {
        zoneToggle.isOn = Localization.instance.zone == "CN";
        _audio = new SimpleAudioService(gameObject.TryAddComponent<AudioSource>());
    }

    public void OnRate(int rate) => rateText.text = rate + " stars";

    public void SetZone(bool cn) => Localization.instance.zone = cn ? "CN" : "EN";

    public void Rent() => pool.Rent().transform.SetParent(pooled, false);

    /// <summary>The last rented coin goes back to the pool (out of "Pooled").</summary>
    public void Return()
    {
        if (pooled.childCount == 0) return;
        var coin = pooled.LastChild();
        pool.Return(coin.GetComponent<Image>());
        coin.SetParent(null, false);
    }

    /// <summary>The pool destroys its idle coins, DestroyChildren the rented ones.</summary>
    public void Clear()
    {
        pool.Clear();
        pooled.DestroyChildren();
    }

    public void Next()
    {
        tip.gameObject.SetActive(false);
        tip = tip.NextSibling() ?? tip.parent.GetChild(0);
        tip.gameObject.SetActive(true);
    }

    /// <summary>Moves the ball 200 to the right over a quarter second, or back.</summary>
    public void Move() => StartCoroutine(Tween.Update(() => ball.anchoredPosition.x, x => ball.anchoredPosition = new Vector2(x, ball.anchoredPosition.y),
        ball.anchoredPosition.x < 100 ? 200 : 0, 4f, curve));

    public void PlaySound() => _audio.Play(clip);
}
