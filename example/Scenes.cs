/*
 * Registers the scene builders with EngineHost and builds each scene in code. Main gives GameMgr
 * its ad, purchase, ad-strategy and notification services. It also builds a canvas with
 * CommonUIService, a play button that GameMgr's load and close events hide and show, a settings
 * panel, a loading panel and a notice bar. Set writes private serialized fields through
 * reflection. Ui, Image, Label and Button are the small builders that every scene uses. LevelName
 * must be set before Main is built, because BuildMain copies it into CommonUIService.
 */
using System;
using System.Reflection;
using GameFoundation.Components.UI;
using GameFoundation.ScriptableObjects;
using GameFoundation.Services;
using GameFramework;
using GameFramework.Services;
using GameFramework.Strategy;
using GamePlays.ExampleGamePlay.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The start's scenes, built as their scene files would be: "Main" (GameMgr and its services, the
/// common UI and the settings), "ExampleGamePlay", "Library" (LibraryScene.cs) and the levels
/// (SlingDriftScene.cs).
/// </summary>
public static class Scenes
{
    /// <summary>The level that the main scene's CommonUIService loads.</summary>
    public static string LevelName = "SlingDrift";

    /// <summary>
    /// Each entry pairs a scene name with the method that builds it; SlingDriftScene adds its two
    /// levels.
    /// </summary>
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("Main", BuildMain);
        EngineHost.RegisterScene("ExampleGamePlay", BuildExampleGamePlay);
        EngineHost.RegisterScene("Library", LibraryScene.Build);
        SlingDriftScene.Register();
    }

    public static void Boot(string levelName = "SlingDrift")
    {
        RegisterAll();
        // This is set before Main is loaded, because BuildMain reads it for CommonUIService.
        LevelName = levelName;
        EngineHost.LoadScene("Main");
    }

    private static void BuildMain()
    {
        Resources.Load<Localization>("Localization");
        var mgr = new GameObject("GameMgr");
        var gameMgr = mgr.AddComponent<GameMgr>();
        // Only the Android ad units and banner position are filled in.
        var ads = Set(mgr.AddComponent<MopubService>(), "_androidAdUnits", new MopubService.AdUnits
        {
            banner = new[] { "banner-unit" }, interstitial = new[] { "interstitial-unit" }, rewardedVideo = new[] { "video-unit" }
        });
        Set(ads, "_bannerPos", MoPubBase.AdPosition.BottomCenter);
        // There are nine ids, each prefixed with the application identifier. ids[..8] (item01 to
        // special03) are consumable, and ids[8..] holds only "noad", the product that Setting
        // names below.
        var ids = Array.ConvertAll(new[] { "item01", "item02", "item03", "item04", "item05", "special01", "special02", "special03", "noad" },
            x => Application.identifier + "." + x);
        var purchase = mgr.AddComponent<UnityPurchaseService>();
        // Value builds an object of the field's own type and fills its two product lists, and that
        // object is written back into the field.
        Set(purchase, "_androidProductConfig", Value(purchase, "_androidProductConfig",
            "consumableProducts", ids[..8], "nonconsumableProducts", ids[8..]));
        Set(mgr.AddComponent<ShowAdStrategy>(), "_androidStrategy", new ShowAdStrategy.PlatformStrategyConfig { restartCnt = 3, playDuration = 60 });
        var notifications = mgr.AddComponent<LocalNotificationService>();
        // The entry type is read from the private array field's element type, and
        // Activator.CreateInstance(type, true) also accepts a non-public constructor.
        var type = notifications.GetType().GetField("_notifications", BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType();
        var list = Array.CreateInstance(type, 2);
        // Each entry holds a message, a "HH:mm" time and a daily repeat.
        list.SetValue(Set(Activator.CreateInstance(type, true), "msg", "Your car is waiting: one more drift?", "time", "20:00",
            "LocalNotificationRepeatInterval", LocalNotificationRepeatType.EveryDay), 0);
        list.SetValue(Set(Activator.CreateInstance(type, true), "msg", "Free coins are ready.", "time", "12:00",
            "LocalNotificationRepeatInterval", LocalNotificationRepeatType.EveryDay), 1);
        Set(notifications, "_notifications", list);

        var canvas = Ui("Canvas", null);
        var commonUi = canvas.AddComponent<CommonUIService>();
        commonUi.LevelName = LevelName;
        commonUi.gamePlayPanelController = canvas.AddComponent<GamePlayPanelController>();
        var mainPanel = Ui("MainPanel", canvas);
        // Shown while no level is loaded (after a game play's home button), to load it again.
        var playBtn = Button("PlayBtn", mainPanel, commonUi.OnloadGamePlay, null);
        Set(Label(playBtn, null, typeof(LocalizationText)), "_localizationKey", "PLAY");
        // The button starts hidden; GameMgr's two events then switch it.
        playBtn.SetActive(false);
        Set(gameMgr, "_loadGamePlay", Event(() => playBtn.SetActive(false)));
        Set(gameMgr, "_closeGamePlay", Event(() => playBtn.SetActive(true)));

        // Setting sits on the always active "Settings", so its Start restores the sound at launch.
        var settings = Ui("Settings", canvas);
        var panel = Ui("Panel", settings);
        Button("SettingBtn", mainPanel, () => panel.SetActive(true), "SETTINGS");
        var sound = Ui("SoundToggle", panel);
        var toggle = sound.AddComponent<Toggle>();
        // The toggle starts unchecked (sound on) without invoking onValueChanged.
        toggle.SetIsOnWithoutNotify(false);
        Label(sound, "Mute", typeof(Text));
        Set(sound.AddComponent<SwitcherToggle>(), "_unCheckedImg", Image("SoundOn", sound, "sound_on").gameObject,
            "_checkedImg", Image("SoundOff", sound, "sound_off").gameObject);
        // Setting gets the same MopubService instance that GameMgr's object carries.
        var setting = Set(settings.AddComponent<Setting>(), "_soundToggle", toggle, "_noAdProductName", "noad",
            "_iapErrMsg", "Purchase failed, please try again.", "_adService", ads);
        Button("NoAdBtn", panel, setting.OnNoAdBtnClick, "REMOVE ADS");
        Button("RestoreBtn", panel, setting.OnRestoreBtnClick, "RESTORE");
        Button("CloseBtn", panel, () => panel.SetActive(false), "CLOSE");
        // The panel is hidden only after its buttons exist; SettingBtn opens it and CloseBtn hides
        // it.
        panel.SetActive(false);

        var loading = Ui("LoadingPanel", canvas);
        Label(loading, "Loading...", typeof(Text));
        loading.SetActive(false);
        var notice = Ui("NoticeBar", canvas);
        notice.AddComponent<CanvasGroup>();
        Label(notice, "", typeof(Text));
        var animator = notice.AddComponent<Animator>();
        // The Animator is added but left disabled.
        animator.enabled = false;
        Set(commonUi, "_loadingPanel", loading, "_noticeBarAnimator", animator);
    }

    private static void BuildExampleGamePlay()
    {
        var gamePlay = new GameObject("GamePlay").AddComponent<ExampleGamePlay>();
        var panel = Ui("Panel", gamePlay.gameObject);
        // HomeBtn gets no listener here; the controller receives the Button itself through
        // _homeBtn.
        Set(panel.AddComponent<ExampleGamePanelController>(), "_homeBtn", Button("HomeBtn", panel, null, "HOME").GetComponent<Button>());
        Button("FailBtn", panel, gamePlay.Fail, "FAIL");
    }

    /// <summary>Sets serialized fields (name, value, name, value...), private or inherited, as a scene file does.</summary>
    public static T Set<T>(T target, params object[] fieldValues)
    {
        // The target is boxed once, so for a struct T every SetValue writes into the same box. The
        // final cast then returns the filled value; without it each write would land on a
        // temporary copy.
        object boxed = target;
        for (int i = 0; i < fieldValues.Length; i += 2)
        {
            var type = boxed.GetType();
            FieldInfo field;
            // The loop walks up the base types because GetField does not return private fields
            // that a base class declares. Each name must be declared somewhere in that chain.
            while ((field = type.GetField((string)fieldValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null)
                type = type.BaseType;
            // Arguments come in name and value pairs, and each value must be assignable to its
            // field's type.
            field.SetValue(boxed, fieldValues[i + 1]);
        }
        return (T)boxed;
    }

    /// <summary>A new value of the field's (maybe private) type, filled like Set.</summary>
    private static object Value(object target, string field, params object[] fieldValues) =>
        Set(Activator.CreateInstance(target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType, true), fieldValues);

    private static UnityEvent Event(UnityAction call)
    {
        // Wraps a single callback as a UnityEvent for GameMgr's event fields.
        var ev = new UnityEvent();
        ev.AddListener(call);
        return ev;
    }

    public static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
    {
        // With worldPositionStays false, the object keeps its local layout under the parent, and x
        // and y are taken relative to the parent's anchors.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go;
    }

    public static Image Image(string name, GameObject parent, string sprite, float x = 0, float y = 0)
    {
        var image = Ui(name, parent, x, y).AddComponent<Image>();
        // The sprite carries only a name, which is what Describe prints in brackets.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    /// <summary>A child "Text" showing text (a LocalizationText gets its text from its key).</summary>
    public static Text Label(GameObject parent, string text, Type type)
    {
        // The type must be Text or a subclass such as LocalizationText, or the cast throws. A null
        // text leaves whatever text the component sets for itself.
        var label = (Text)Ui("Text", parent).AddComponent(type);
        if (text != null) label.text = text;
        return label;
    }

    public static GameObject Button(string name, GameObject parent, UnityAction onClick, string text, float x = 0, float y = 0)
    {
        // A button is an Image with the "button" sprite plus a Button component. A null onClick or
        // text simply skips the listener or the label.
        var button = Image(name, parent, "button", x, y).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        if (text != null) Label(button.gameObject, text, typeof(Text));
        return button.gameObject;
    }
}
