using System;
using System.IO;
using System.Linq;
using GameFoundation.Services;
using GameFramework;
using SlingDrift;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

// The start's jobs, run by its commands through the main scene it boots.
public class StartTests : IDisposable
{
    private readonly TextWriter _stdout = Console.Out;
    private readonly StringWriter _out = new StringWriter();
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public StartTests()
    {
        EngineHost.Reset();
        PlayerPrefs.Path = _prefs;
        PlayerPrefs.DeleteAll();
        Console.SetOut(_out);
    }

    public void Dispose() => Console.SetOut(_stdout);

    private static void Run(params string[] commands) => Array.ForEach(commands, x => Program.Command(x));
    private static GameObject Find(string path) => GameObject.Find(path);
    private static string Text(string path) => Find(path).GetComponent<Text>().text;

    [Fact]
    public void BootInitialisesPurchasesThenAdsAndLoadsTheLevel()
    {
        Scenes.Boot();
        Run("wait 0.3");
        var purchases = (UnityPurchaseService)ServiceLocator.purchaseService;
        Assert.False(purchases.IsReady);
        Assert.Equal("1", Text("UI/Slider/SliderNum/Num"));
        Assert.Null(Find("Canvas/LoadingPanel"));
        Assert.DoesNotContain("[ad]", _out.ToString());
        Run("wait 3");
        Assert.True(purchases.IsReady);
        Assert.Contains("[ad] banner banner-unit shown", _out.ToString());
    }

    [Fact]
    public void PauseStopsTheCarAndContinueCountsDown()
    {
        Scenes.Boot();
        Run("wait 1", "click UI/Start/Start", "wait 0.2", "click UI/PauseButton");
        var at = GameStart.Instance.Player.transform.position;
        Run("wait 1");
        Assert.Equal(at, GameStart.Instance.Player.transform.position);
        Assert.Equal("pause", Text("UI/Pause/Title"));
        Run("click UI/Pause/Continue");
        Assert.Equal("3", Text("UI/Countdown/CountdownText"));
        Assert.False(GameStart.Instance.move.isStart);
        Run("wait 4");
        Assert.Null(Find("UI/Countdown"));
        Assert.True(GameStart.Instance.move.isStart);
    }

    [Fact]
    public void SettingsKeepTheSoundToggle_RemoveAdsAnswersUnpaid_RestoreKeepsAds()
    {
        Scenes.Boot();
        Run("wait 2", "click Canvas/MainPanel/SettingBtn", "click Canvas/Settings/Panel/SoundToggle");
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Find("Canvas/Settings/Panel/SoundToggle/SoundOff"));
        Run("click Canvas/Settings/Panel/NoAdBtn");
        Assert.NotNull(Find("Canvas/LoadingPanel"));
        Run("wait 1");
        Assert.Null(Find("Canvas/LoadingPanel"));
        Assert.Equal("Purchase failed, please try again.", Text("Canvas/NoticeBar/Text"));
        Run("click Canvas/Settings/Panel/RestoreBtn", "wait 1");
        Assert.DoesNotContain("destroyed", _out.ToString());

        EngineHost.Reset();
        PlayerPrefs.Path = _prefs;
        Scenes.Boot();
        Run("wait 0.5", "click Canvas/MainPanel/SettingBtn");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Find("Canvas/Settings/Panel/SoundToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void NotificationsScheduledOnPauseClearedOnResume()
    {
        Scenes.Boot();
        Run("wait 1", "pause");
        Assert.Equal(new[] { "Your car is waiting: one more drift?", "Free coins are ready." }, Manager.Instance.Scheduled.Select(x => x.text));
        Run("resume");
        Assert.Empty(Manager.Instance.Scheduled);
    }

    [Fact]
    public void ExampleGamePlayFailReachesTheAdStrategy_HomeClosesIt()
    {
        Scenes.Boot("ExampleGamePlay");
        Run("wait 30", "click GamePlay/Panel/FailBtn");
        Assert.DoesNotContain("[ad] interstitial", _out.ToString());
        Run("wait 31", "click GamePlay/Panel/FailBtn");
        Assert.Contains("[ad] interstitial interstitial-unit shown", _out.ToString());
        Run("click GamePlay/Panel/HomeBtn", "wait 0.5");
        Assert.Null(Find("GamePlay"));
        Assert.Equal("play", Text("Canvas/MainPanel/PlayBtn/Text"));
    }
}
