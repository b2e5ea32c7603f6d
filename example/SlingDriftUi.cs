using GameFoundation.Components.UI;
using SlingDrift;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen: "Backs" (the two scrolling background layers and the straight's effect Tx)
/// and the game UI "UI" with every child UI.InitObject looks up, the buttons wired to UI's handlers
/// as the scene's persistent listeners would be, and the car shop (a row of vehicle icons dragged
/// past a fixed pointer). Panels the game shows later start hidden.
/// </summary>
public static class SlingDriftUi
{
    public static UI Build(GameStart gameStart, SlingDriftGamePlay gamePlay)
    {
        var backs = new GameObject("Backs");
        Scenes.Ui("Up", backs).AddComponent<Image>();
        Scenes.Ui("Down", backs).AddComponent<Image>();
        var tx = Scenes.Ui("Tx", backs);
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

        // The coin counter and the coin shop.
        var gold = Scenes.Ui("Gold", root, -400, 860);
        Label(gold, "GoldText", "0");
        Scenes.Button("BuygoldButton", gold, ui.OnShopButton, "+");
        var shop = Scenes.Ui("Shop", root);
        var packs = new[] { "item01", "item02", "item03", "item04", "item05", "special01", "special02", "special03" };
        for (int i = 0; i < packs.Length; i++)
        {
            var pack = packs[i];
            Scenes.Button(pack, shop, () => ui.OnBuy(pack), pack, 0, 600 - i * 150);
        }
        shop.SetActive(false);
        Scenes.Button("OffShopButton", root, ui.OffShopButton, "X", 450, 860).SetActive(false);

        // The start menu.
        Animated(Scenes.Button("CarShopButton", root, ui.OnCarShopButton, "GARAGE", 0, -500));
        var start = Scenes.Ui("Start", root, 0, -200);
        var play = Animated(Scenes.Button("Start", start, () => ui.OnStartButton(false), null));
        Scenes.Set(Localized(play, "Text"), "_localizationKey", "PLAY");
        Animated(Scenes.Button("Endless", start, () => ui.OnStartButton(true), "ENDLESS", 0, -150));
        var music = Scenes.Ui("Music", root, 450, 760);
        var musicOn = Scenes.Button("On", music, null, "MUSIC ON");
        var musicOff = Scenes.Button("Off", music, null, "MUSIC OFF");
        musicOn.GetComponent<Button>().onClick.AddListener(() => { ui.ControlMusic(0); musicOn.SetActive(false); musicOff.SetActive(true); });
        musicOff.GetComponent<Button>().onClick.AddListener(() => { ui.ControlMusic(1); musicOff.SetActive(false); musicOn.SetActive(true); });
        musicOff.SetActive(false);

        // Progress: the slider with the level number, or the endless counter.
        var slider = Animated(Scenes.Ui("Slider", root, 0, 760));
        Scenes.Ui("SliderSprite", slider).AddComponent<Image>().fillAmount = 0;
        Label(Scenes.Ui("SliderNum", slider, -300, 0), "Num", "1");
        var endless = Animated(Scenes.Ui("EndlessNum", root, 0, 760));
        Label(endless, "Num", "0");
        endless.SetActive(false);

        Scenes.Button("PauseButton", root, ui.OnPauseButton, "II", 450, 860).SetActive(false);
        var pause = Scenes.Ui("Pause", root);
        Scenes.Set(Localized(pause, "Title"), "_localizationKey", "PAUSE");
        Scenes.Button("Continue", pause, () => ui.OnContinueButton(false), "CONTINUE", 0, -200);
        pause.SetActive(false);

        var fail = Scenes.Ui("Fail", root);
        Label(fail, "Text", "CRASHED");
        Scenes.Button("VideoSprite", fail, () => ui.OnContinueButton(true), "REVIVE (VIDEO)", 0, -150);
        Scenes.Button("Retry", fail, ui.OnRetryButton, "RETRY", 0, -300);
        fail.SetActive(false);

        var finish = Scenes.Ui("Finish", root);
        Label(Scenes.Ui("Finish", finish, 0, 200), "Text", "");
        Scenes.Button("NextButton", Scenes.Ui("Next", finish, 0, -300), () => ui.OnNextButton(false), "NEXT +25");
        Scenes.Button("VideoButton", Scenes.Ui("Video", finish, 0, -150), () => ui.OnNextButton(true), "VIDEO +50");
        finish.SetActive(false);

        var countdown = Scenes.Ui("Countdown", root);
        Label(countdown, "CountdownText", "");
        countdown.SetActive(false);

        var perfect = Label(root, "Perfect", "");
        perfect.transform.localPosition = new Vector3(0, 400, 0);
        perfect.AddComponent<Animator>().enabled = false;
        Label(root, "NewGold", "+50").SetActive(false);

        // The car shop: the icons (InitGrid) in a scroll view, dragged past the fixed pointer.
        var carShop = Scenes.Ui("CarShop", root);
        var scroll = Scenes.Ui("Scroll", carShop);
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 300);
        var grid = Scenes.Ui("Grid", scroll);
        var scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.content = grid.GetComponent<RectTransform>();
        var initGrid = grid.AddComponent<InitGrid>();
        for (int i = 0; i < 14; i++)
        {
            initGrid.UiSprites.Add(new Sprite { name = "Sling" + i });
        }
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(initGrid.UiSprites.Count * initGrid.Spacing, 300);
        var arrow = Scenes.Ui("Arrow", carShop);
        arrow.AddComponent<UiArrow>();
        arrow.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var pointer = arrow.AddComponent<BoxCollider2D>();
        pointer.isTrigger = true;
        pointer.size = new Vector2(10, 10);
        Scenes.Button("BuyButton", carShop, ui.OffCarShopButton, "", 0, -300);
        Label(carShop, "NewVehicle", "NEW VEHICLE!").transform.localPosition = new Vector3(0, 300, 0);
        carShop.SetActive(false);
        Scenes.Button("OffCarShopButton", root, ui.OffCarShopObj, "CLOSE", 450, -900).SetActive(false);

        gameStart.ui = ui;
        gameStart.initGrid = initGrid;
        gameStart.BuyButtonSprite1 = new Sprite { name = "BuyButtonSprite1" };
        gameStart.BuyButtonSprite2 = new Sprite { name = "BuyButtonSprite2" };
        return ui;
    }

    private static GameObject Label(GameObject parent, string name, string text)
    {
        var go = Scenes.Ui(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    private static LocalizationText Localized(GameObject parent, string name)
    {
        return Scenes.Ui(name, parent).AddComponent<LocalizationText>();
    }

    /// <summary>Its exit animation waits disabled until UI.OnAnimation turns it on.</summary>
    private static GameObject Animated(GameObject go)
    {
        go.AddComponent<Animator>().enabled = false;
        return go;
    }
}
