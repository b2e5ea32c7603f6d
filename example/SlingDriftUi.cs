using GameFoundation.Components.UI;
using SlingDrift;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen: "Backs" (the two scrolling background layers and the straight's effect Tx)
/// and the game UI "UI" with every child UI.InitObjcet looks up, the buttons wired to UI's handlers
/// as the scene's persistent listeners would be, and the car shop (a row of vehicle icons dragged
/// past a fixed pointer). Panels the game shows later start hidden.
/// </summary>
public static class SlingDriftUi
{
    public static UI Build(GameStart gameStart, SlingDriftGamePlay gamePlay)
    {
        var backs = new GameObject("Backs");
        Ui("Up", backs.transform, 0, 0).AddComponent<Image>();
        Ui("Down", backs.transform, 0, 0).AddComponent<Image>();
        var tx = Ui("Tx", backs.transform, 0, 0);
        tx.AddComponent<Image>();
        tx.AddComponent<Animator>().enabled = false;
        tx.SetActive(false);

        // Where a screen-space canvas sits: its middle at half the screen in world units, away
        // from the track and the car near the origin (the car shop's pointer is a 2D trigger).
        var root = new GameObject("UI", typeof(RectTransform));
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        root.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        var ui = root.AddComponent<UI>();
        ui.slingDriftGamePlay = gamePlay;
        var t = root.transform;

        // The coin counter and the coin shop.
        var gold = Ui("Gold", t, -400, 860);
        Label(gold.transform, "GoldText", "0");
        Button(gold.transform, "BuygoldButton", "+", ui.OnShopButton);
        var shop = Ui("Shop", t, 0, 0);
        var packs = new[] { "item01", "item02", "item03", "item04", "item05", "special01", "special02", "special03" };
        for (int i = 0; i < packs.Length; i++)
        {
            var pack = packs[i];
            Button(shop.transform, pack, pack, () => ui.OnBuy(pack), 0, 600 - i * 150);
        }
        shop.SetActive(false);
        Button(t, "OffShopButton", "X", ui.OffShopButton, 450, 860).SetActive(false);

        // The start menu.
        Animated(Button(t, "CarShopButton", "GARAGE", ui.OnCarShopButton, 0, -500));
        var start = Ui("Start", t, 0, -200);
        var play = Animated(Button(start.transform, "Start", null, () => ui.OnStartButton(false)));
        Scenes.Set(Localized(play.transform, "Text"), "_localizationKey", "PLAY");
        Animated(Button(start.transform, "Endless", "ENDLESS", () => ui.OnStartButton(true), 0, -150));
        var music = Ui("Music", t, 450, 760);
        var musicOn = Button(music.transform, "On", "MUSIC ON", null);
        var musicOff = Button(music.transform, "Off", "MUSIC OFF", null);
        musicOn.GetComponent<Button>().onClick.AddListener(() => { ui.ControlMusic(0); musicOn.SetActive(false); musicOff.SetActive(true); });
        musicOff.GetComponent<Button>().onClick.AddListener(() => { ui.ControlMusic(1); musicOff.SetActive(false); musicOn.SetActive(true); });
        musicOff.SetActive(false);

        // Progress: the slider with the level number, or the endless counter.
        var slider = Animated(Ui("Slider", t, 0, 760));
        Ui("SliderSprite", slider.transform, 0, 0).AddComponent<Image>().fillAmount = 0;
        Label(Ui("SliderNum", slider.transform, -300, 0).transform, "Num", "1");
        var endless = Animated(Ui("EndlessNum", t, 0, 760));
        Label(endless.transform, "Num", "0");
        endless.SetActive(false);

        Button(t, "PauseButton", "II", ui.OnPauseButton, 450, 860).SetActive(false);
        var pause = Ui("Pause", t, 0, 0);
        Scenes.Set(Localized(pause.transform, "Title"), "_localizationKey", "PAUSE");
        Button(pause.transform, "Continue", "CONTINUE", () => ui.OnContinueButton(false), 0, -200);
        pause.SetActive(false);

        var fail = Ui("Fail", t, 0, 0);
        Label(fail.transform, "Text", "CRASHED");
        Button(fail.transform, "VideoSprite", "REVIVE (VIDEO)", () => ui.OnContinueButton(true), 0, -150);
        Button(fail.transform, "Retry", "RETRY", ui.OnRetryButton, 0, -300);
        fail.SetActive(false);

        var finish = Ui("Finish", t, 0, 0);
        Label(Ui("Finish", finish.transform, 0, 200).transform, "Text", "");
        Button(Ui("Next", finish.transform, 0, -300).transform, "NextButton", "NEXT +25", () => ui.OnNextButton(false));
        Button(Ui("Video", finish.transform, 0, -150).transform, "VideoButton", "VIDEO +50", () => ui.OnNextButton(true));
        finish.SetActive(false);

        var countdown = Ui("Countdown", t, 0, 0);
        Label(countdown.transform, "CountdownText", "");
        countdown.SetActive(false);

        var perfect = Label(t, "Perfect", "");
        perfect.transform.localPosition = new Vector3(0, 400, 0);
        perfect.AddComponent<Animator>().enabled = false;
        Label(t, "NewGold", "+50").SetActive(false);

        // The car shop: the icons (InitGrid) in a scroll view, dragged past the fixed pointer.
        var carShop = Ui("CarShop", t, 0, 0);
        var scroll = Ui("Scroll", carShop.transform, 0, 0);
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 300);
        var grid = Ui("Grid", scroll.transform, 0, 0);
        var scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.content = grid.GetComponent<RectTransform>();
        var initGrid = grid.AddComponent<InitGrid>();
        for (int i = 0; i < 14; i++)
        {
            initGrid.UiSprites.Add(new Sprite { name = "Sling" + i });
        }
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(initGrid.UiSprites.Count * initGrid.Spacing, 300);
        var arrow = Ui("Arrow", carShop.transform, 0, 0);
        arrow.AddComponent<UiArrow>();
        arrow.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var pointer = arrow.AddComponent<BoxCollider2D>();
        pointer.isTrigger = true;
        pointer.size = new Vector2(10, 10);
        var buy = Button(carShop.transform, "BuyButton", "", ui.OffCarShopButton, 0, -300);
        buy.AddComponent<Image>();
        Label(carShop.transform, "NewVehicle", "NEW VEHICLE!").transform.localPosition = new Vector3(0, 300, 0);
        carShop.SetActive(false);
        Button(t, "OffCarShopButton", "CLOSE", ui.OffCarShopObj, 450, -900).SetActive(false);

        gameStart.ui = ui;
        gameStart.initGrid = initGrid;
        gameStart.BuyButtonSprite1 = new Sprite { name = "BuyButtonSprite1" };
        gameStart.BuyButtonSprite2 = new Sprite { name = "BuyButtonSprite2" };
        return ui;
    }

    private static GameObject Ui(string name, Transform parent, float x, float y)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go;
    }

    private static GameObject Label(Transform parent, string name, string text)
    {
        var go = Ui(name, parent, 0, 0);
        go.AddComponent<Text>().text = text;
        return go;
    }

    private static LocalizationText Localized(Transform parent, string name)
    {
        return Ui(name, parent, 0, 0).AddComponent<LocalizationText>();
    }

    /// <summary>A button with a child label "Text" (none when text is null); onClick calls call.</summary>
    private static GameObject Button(Transform parent, string name, string text, UnityEngine.Events.UnityAction call, float x = 0, float y = 0)
    {
        var go = Ui(name, parent, x, y);
        var button = go.AddComponent<Button>();
        if (call != null) { button.onClick.AddListener(call); }
        if (text != null) { Label(go.transform, "Text", text); }
        return go;
    }

    /// <summary>Its exit animation waits disabled until UI.OnAnimation turns it on.</summary>
    private static GameObject Animated(GameObject go)
    {
        go.AddComponent<Animator>().enabled = false;
        return go;
    }
}
