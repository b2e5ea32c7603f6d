/*
 * Boots the full game with Scenes.Boot and plays it through text commands, checking the loading
 * order, crash and revive, finish rewards, ad retries, pause, settings, notifications and the
 * example game play. Each test starts with a reset engine and its own empty prefs file, and
 * console output is captured so ad log lines can be checked. Some tests boot "LondingMap", whose
 * fixed track lets Win put the car on the finish line. Dispose restores the console.
 */
using System;
using System.IO;
using System.Linq;
using GameFoundation.Services;
using GameFramework;
using GameFramework.Services;
using SlingDrift;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

// The start, played by its commands through the main scene it boots.
public class StartTests : IDisposable
{
    private readonly TextWriter _stdout = Console.Out;
    private readonly StringWriter _out = new StringWriter();
    /// <summary>
    /// A random prefs file for each test instance, reused on purpose when a test relaunches in the
    /// middle.
    /// </summary>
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
        // The stored level 5 shows as "6", so the label is one more than the saved value.
        PlayerPrefs.SetInt("SlingDriftLevel", 5);
        PlayerPrefs.SetInt("Gold", 120);
        Scenes.Boot();
        EngineHost.Step();
        Assert.NotNull(Find("Canvas/LoadingPanel"));
        Run("wait 0.3");
        var purchases = (UnityPurchaseService)ServiceLocator.purchaseService;
        Assert.False(purchases.IsReady);
        Assert.Null(Find("Canvas/LoadingPanel"));
        Assert.Same(Find("GamePlay").GetComponent<SlingDriftGamePlay>(), ((GameMgr)ServiceLocator.gameMgrService).curGamePlay);
        Assert.Equal(("6", "120"), (Text("UI/Slider/SliderNum/Num"), Text("UI/Gold/GoldText")));
        Assert.Null(Find("UI/Start/Endless"));   // shown past level 5 only
        var game = GameStart.Instance;
        // The curve target comes from Json.curve at the stored level index.
        Assert.Equal(Json.curve[5], game.ui.CurveNumMax);
        int c = game.ui.ColorNum;
        // One colour index picks the matching up, down and map colours.
        Assert.Equal((GameStart.ArrayUpColors[c], GameStart.ArrayDownColors[c]), (Find("Backs/Up").GetComponent<Image>().color, Find("Backs/Down").GetComponent<Image>().color));
        Assert.True(game.ArrayMapSprite.Count > 0 && game.ArrayMapSprite.All(s => s.color == GameStart.ArrayMapColors[c]));
        // At 0.3 s purchases are not ready and no ad has started; only after purchases are ready
        // do the ads appear.
        Assert.DoesNotContain("[ad]", _out.ToString());
        Run("wait 3");
        Assert.True(purchases.IsReady);
        Assert.Contains("[ad] banner banner-unit shown", _out.ToString());
        Assert.True(ServiceLocator.adService.isRewardBasedVideoAdReady && ((AbstractAdService)ServiceLocator.adService).isInterstitialAdReady);
    }

    [Fact]
    public void CrashShowsTheFailPanel_VideoRevivesAtTheResurrectionPoint_RetryReloads()
    {
        Scenes.Boot();
        Run("wait 1", "click UI/Start/Start", "wait 4");   // not holding: straight into the first curve's wall
        var move = GameStart.Instance.move;
        Assert.False(move.isStart);
        Assert.NotNull(Find("UI/Fail"));
        Assert.NotNull(Find("Player/Effect_blast"));
        // The car stayed at x 0 and passed no curve before the crash.
        Assert.Equal((0f, 0f), (move.transform.position.x, GameStart.Instance.ui.CurveNum));   // never turned
        // The rewarded video lasts about 3 s: at 2.9 s the fail panel is still up, and by 3.1 s
        // the video has closed.
        Run("click UI/Fail/VideoSprite", "wait 2.9");
        Assert.NotNull(Find("UI/Fail"));
        Run("wait 0.2");
        Assert.Contains("[ad] rewarded video video-unit closed", _out.ToString());
        Assert.Null(Find("UI/Fail"));
        Assert.Null(Find("Player/Effect_blast"));
        Assert.Equal(("3", 1f), (Text("UI/Countdown/CountdownText"), GameStart.Instance.ui.CurveNum));   // the curve counts as passed
        var at = move.ResurrectionPoints.position;
        // The car is placed at the resurrection point, with its angle compared mod 360 to two
        // decimal places.
        Assert.Equal((at.x, at.y), (move.transform.position.x, move.transform.position.y));
        Assert.Equal(move.TargetEulerAngle % 360, move.transform.eulerAngles.z % 360, 2);
        // The countdown of 3 ends within 4 s, and the car then moves away from the revive point.
        Run("wait 4");
        Assert.True(move.isStart);
        Assert.NotEqual((Vector2)at, (Vector2)move.transform.position);

        Run("wait 8", "click UI/Fail/Retry", "wait 1");   // into the next curve's wall, then retry
        // Retry reloads the game, so a new move object exists and the level label is back to "1".
        Assert.NotSame(move, GameStart.Instance.move);
        Assert.Null(Find("UI/Fail"));
        Assert.NotNull(Find("UI/Start/Start"));
        Assert.Equal("1", Text("UI/Slider/SliderNum/Num"));
    }

    [Fact]
    public void FinishRewards_VideoGives50AndReloadsAfterThePopup_NextGives25AndReloads()
    {
        Scenes.Boot("LondingMap");
        Run("wait 4");
        var game = GameStart.Instance;
        Win();
        // The video reward brings gold to 50 and shows the NewGold popup.
        Run("click UI/Finish/Video/VideoButton", "wait 3.1");
        Assert.Equal("50", Text("UI/Gold/GoldText"));
        Assert.NotNull(Find("UI/NewGold"));
        // The reload comes between 6.9 s and 7.4 s after the click.
        Run("wait 3.8");
        Assert.Same(game, GameStart.Instance);
        Run("wait 0.5");
        Assert.NotSame(game, GameStart.Instance);
        Assert.Null(Find("UI/Finish"));
        game = GameStart.Instance;
        Win();
        Run("click UI/Finish/Next/NextButton", "wait 0.5");
        Assert.NotSame(game, GameStart.Instance);
        // Next adds 25, so 50 + 25 = 75, and the two wins take the stored level from 0 to 2.
        Assert.Equal(("75", 2), (Text("UI/Gold/GoldText"), PlayerPrefs.GetInt("SlingDriftLevel")));
    }

    private static void Win()   // the car put on the fixed map's finish line
    {
        var game = GameStart.Instance;
        // The finish marker is looked up under the track's child at index 6.
        var finish = game.Tarcks.GetChild(6).Find("Finish(Clone)").position;
        game.Player.transform.position = new Vector3(finish.x, finish.y, -2);
        // A short wait lets the game react to the car standing on the finish.
        Run("wait 0.1");
    }

    [Fact]
    public void FailedAdRequestsAreRetried_InterstitialShowsOnAWinAfterThePlayTime()
    {
        // The first three ad requests fail, so nothing has loaded by 4 s, but retries have loaded
        // everything by 10 s.
        MoPubAndroid.TestFailNextRequests(3);
        Scenes.Boot("LondingMap");
        Run("wait 4");
        var ads = (AbstractAdService)ServiceLocator.adService;
        Assert.DoesNotContain("[ad] banner", _out.ToString());
        Assert.False(ads.isInterstitialAdReady || ads.isRewardBasedVideoAdReady);
        Run("wait 6");
        Assert.Contains("[ad] banner banner-unit shown", _out.ToString());
        Assert.True(ads.isInterstitialAdReady && ads.isRewardBasedVideoAdReady);
        // About 61 s in total passes the play time, so a win then shows the interstitial.
        Run("wait 51");   // past the play time
        Win();
        Assert.Contains("[ad] interstitial interstitial-unit shown", _out.ToString());
    }

    [Fact]
    public void PauseStopsTheCarAndContinueCountsDown()
    {
        Scenes.Boot();
        Run("wait 1", "click UI/Start/Start", "wait 0.2", "click UI/PauseButton");
        var at = GameStart.Instance.Player.transform.position;
        Run("wait 1");
        // While paused the car's position does not change over a full second.
        Assert.Equal(at, GameStart.Instance.Player.transform.position);
        Assert.Equal("pause", Text("UI/Pause/Title"));
        Run("click UI/Pause/Continue");
        // Continue restarts the countdown at "3" and the car only moves again after it ends.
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
        // Turning sound off sets AudioListener.volume to 0.
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Find("Canvas/Settings/Panel/SoundToggle/SoundOff"));
        // Purchases are not approved here, so after the loading panel the notice bar reports the
        // failure.
        Run("click Canvas/Settings/Panel/NoAdBtn");
        Assert.NotNull(Find("Canvas/LoadingPanel"));
        Run("wait 1");
        Assert.Null(Find("Canvas/LoadingPanel"));
        Assert.Equal("Purchase failed, please try again.", Text("Canvas/NoticeBar/Text"));
        Run("click Canvas/Settings/Panel/RestoreBtn", "wait 1");
        // Restoring with no purchase leaves the ads in place, with no "destroyed" line printed.
        Assert.DoesNotContain("destroyed", _out.ToString());

        // The same prefs file is kept through the relaunch, so the sound setting is still off.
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
        // Pausing schedules these two notifications in this order; resuming clears them all.
        Assert.Equal(new[] { "Your car is waiting: one more drift?", "Free coins are ready." }, Manager.Instance.Scheduled.Select(x => x.text));
        Run("resume");
        Assert.Empty(Manager.Instance.Scheduled);
    }

    [Fact]
    public void ExampleGamePlayFailReachesTheAdStrategy_HomeClosesIt()
    {
        Scenes.Boot("ExampleGamePlay");
        // A fail at 30 s shows no interstitial, but a fail at 61 s does.
        Run("wait 30", "click GamePlay/Panel/FailBtn");
        Assert.DoesNotContain("[ad] interstitial", _out.ToString());
        Run("wait 31", "click GamePlay/Panel/FailBtn");
        Assert.Contains("[ad] interstitial interstitial-unit shown", _out.ToString());
        // Home removes the game play and returns to the main panel.
        Run("click GamePlay/Panel/HomeBtn", "wait 0.5");
        Assert.Null(Find("GamePlay"));
        Assert.Equal("play", Text("Canvas/MainPanel/PlayBtn/Text"));
    }
}
