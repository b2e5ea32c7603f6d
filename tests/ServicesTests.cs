/*
 * Builds the main scene by hand from an ad service, a purchase service, an ad strategy, GameMgr
 * and a UI canvas, setting their private fields by name through Scenes.Set. It then advances
 * simulated time with EngineHost.Run and checks the ad log lines captured from Console. The
 * constructor resets the engine, makes a fresh prefs file, sets the application identifier and
 * redirects console output, which Dispose restores. Restart resets only the ad SDK and the
 * captured output, so purchases stored in prefs carry over into the next BuildMain, like a
 * relaunch on the same device.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameFoundation.Services;
using GameFramework;
using GameFramework.Services;
using GameFramework.Strategy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

namespace Tests;

/// <summary>
/// Counts Play calls so a test can see when play resumes after an ad closes.
/// </summary>
public class RecordingGamePlay : AbstractGamePlay
{
    public int plays;
    public override void Pause() { }
    public override void Play() { plays++; }
}

public class ServicesTests : IDisposable
{
    /// <summary>
    /// The real console writer is kept so Dispose can put it back after output was sent to _out.
    /// </summary>
    private readonly TextWriter _stdout = Console.Out;
    private readonly StringWriter _out = new StringWriter();
    private string Printed => _out.ToString();
    /// <summary>
    /// Set as Application.identifier; product ids in these tests are this id plus a suffix such as
    /// ".noad".
    /// </summary>
    private const string Id = "com.example.slingdrift";

    private GameMgr _mgr;
    private MopubService _ads;
    private ShowAdStrategy _strategy;
    private Setting _setting;

    public ServicesTests()
    {
        EngineHost.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.DeleteAll();
        Application.identifier = Id;
        Console.SetOut(_out);
    }

    public void Dispose() => Console.SetOut(_stdout);

    private void Restart()   // the app starts again on the same device: the ad SDK's process with it
    {
        // The engine and PlayerPrefs are left alone here, so a no-ads receipt bought before
        // Restart is still there after it.
        MoPubAndroid.Reset();
        _out.GetStringBuilder().Clear();
    }

    /// <summary>
    /// Instance fields of any visibility, used to reach the private purchase config field, whose
    /// type is never named in this code.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Creates a child GameObject with the given name under the parent and returns the new
    /// component of type T.
    /// </summary>
    private static T Add<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // The main scene's services and canvas; the level's root "GamePlay" records Play.
    private void BuildMain(string[] nonconsumables, int restartCnt = 3, int playDuration = 1000)
    {
        // The Level scene's root "GamePlay" is what GameMgr is expected to hold as curGamePlay
        // once loading finishes.
        EngineHost.RegisterScene("Level", () => new GameObject("GamePlay").AddComponent<RecordingGamePlay>());
        EngineHost.RegisterScene("Main", () =>
        {
            var go = new GameObject("GameMgr");
            _ads = go.AddComponent<MopubService>();
            Scenes.Set(_ads, "_androidAdUnits", new MopubService.AdUnits { banner = new[] { "b1" }, interstitial = new[] { "i1" }, rewardedVideo = new[] { "v1" } });
            var iap = go.AddComponent<UnityPurchaseService>();
            // The config object is made from the field's own type by reflection, then filled and
            // assigned.
            var cfg = Activator.CreateInstance(typeof(UnityPurchaseService).GetField("_androidProductConfig", Any).FieldType);
            Scenes.Set(cfg, "consumableProducts", new string[0]);
            Scenes.Set(cfg, "nonconsumableProducts", nonconsumables);
            Scenes.Set(iap, "_androidProductConfig", cfg);
            _strategy = go.AddComponent<ShowAdStrategy>();
            // restartCnt and playDuration let each test choose when the strategy should show an
            // interstitial.
            Scenes.Set(_strategy, "_androidStrategy", new ShowAdStrategy.PlatformStrategyConfig { restartCnt = restartCnt, playDuration = playDuration });
            _mgr = go.AddComponent<GameMgr>();
            Scenes.Set(_mgr, "_loadGamePlay", new UnityEvent());

            var ui = new GameObject("Canvas").AddComponent<CommonUIService>();
            ui.gamePlayPanelController = ui.gameObject.AddComponent<GamePlayPanelController>();
            ui.LevelName = "Level";
            // The loading panel starts inactive.
            var loading = Add<Image>(ui, "LoadingPanel").gameObject;
            loading.SetActive(false);
            var bar = Add<CanvasGroup>(ui, "NoticeBar");
            var animator = bar.gameObject.AddComponent<Animator>();
            animator.enabled = false;
            Add<Text>(bar, "Text");
            Scenes.Set(ui, "_loadingPanel", loading);
            Scenes.Set(ui, "_noticeBarAnimator", animator);
            _setting = Add<Setting>(ui, "SettingPanel");
            Scenes.Set(_setting, "_iapErrMsg", "Purchase failed");
            Scenes.Set(_setting, "_noAdProductName", "noad");
            Scenes.Set(_setting, "_soundToggle", Add<Toggle>(_setting, "SoundToggle"));
            Scenes.Set(_setting, "_adService", _ads);
        });
        EngineHost.LoadScene("Main");
    }

    [Fact]
    public void PurchaseInitResult_ErrorGivesAllAds_NoAdReceiptGivesRewardedVideoOnly()
    {
        // With no products the store's initialisation fails, and after 3.5 s the banner is shown
        // and both full-screen ads are ready.
        BuildMain(new string[0]);   // a store with no products fails to initialise
        EngineHost.Run(3.5f);
        Assert.Contains("[ad] banner b1 shown", Printed);
        Assert.True(_ads.isInterstitialAdReady && _ads.isRewardBasedVideoAdReady);

        Restart();
        BuildMain(new[] { Id + ".noad" });
        EngineHost.Run(3.5f);
        // Purchases are approved, so the no-ads button buys the product and its receipt is stored.
        UnityPurchasing.TestApprovePurchases = true;
        _setting.OnNoAdBtnClick();
        EngineHost.Run(1f);

        // On the third launch the stored receipt means no banner and no interstitial, while
        // rewarded video is still loaded.
        Restart();
        BuildMain(new[] { Id + ".noad" });
        EngineHost.Run(3.5f);
        Assert.DoesNotContain("[ad] banner", Printed);
        Assert.False(_ads.isInterstitialAdReady);
        Assert.True(_ads.isRewardBasedVideoAdReady);
    }

    [Fact]
    public void InterstitialAfterReplayCount_PlayResumesWhenItCloses()
    {
        BuildMain(new[] { Id + ".noad" }, restartCnt: 2);
        EngineHost.Run(3.5f);
        var gamePlay = (RecordingGamePlay)_mgr.curGamePlay;
        _strategy.enabled = false;   // a game play handed in while disabled is listened to once
        _strategy.curGamePlay = gamePlay;
        _strategy.enabled = true;
        // With restartCnt 2 the first replay shows nothing and the second shows the interstitial.
        gamePlay.Replay();
        Assert.DoesNotContain("[ad] interstitial", Printed);
        gamePlay.Replay();
        Assert.Contains("[ad] interstitial i1 shown", Printed);
        // Play is not called while the ad is open; once the simulated ad closes during the next
        // 3.5 s, plays becomes 1.
        Assert.Equal(0, gamePlay.plays);
        EngineHost.Run(3.5f);
        Assert.Equal(1, gamePlay.plays);
    }

    [Fact]
    public void WillShowPopupAd_NeedsAReadyAd_ThenReplaysOrPlayTimeUp()
    {
        // Every ad request fails, so by 11 s the 10 s play time is up but no ad is ready.
        MoPubAndroid.TestFailNextRequests(1000);
        BuildMain(new[] { Id + ".noad" }, playDuration: 10);
        EngineHost.Run(11f);
        Assert.False(_strategy.willShowPopupAd);    // play time up, but no ad loaded
        // Requests succeed again, and a retry within 6.5 s loads the interstitial.
        MoPubAndroid.TestFailNextRequests(0);
        EngineHost.Run(6.5f);                       // a retry loads
        Assert.True(_ads.isInterstitialAdReady && _strategy.willShowPopupAd);
        EngineHost.SetApplicationPause(true);
        EngineHost.SetApplicationPause(false);
        Assert.False(_strategy.willShowPopupAd);    // resuming restarts the play time
    }

    [Fact]
    public void ScheduleNotification_PastTimeMovesADay_IntervalInSeconds()
    {
        // Boots the real main scene; Check schedules a notification and compares the newest
        // scheduled entry.
        Scenes.Boot();
        var service = GameObject.Find("GameMgr").GetComponent<LocalNotificationService>();
        void Check(DateTime date, LocalNotificationRepeatType repeat, DateTime expected, int seconds)
        {
            service.ScheduleNotification("msg", date, repeat);
            var last = Manager.Instance.Scheduled.Last();
            Assert.Equal((expected, seconds), (last.nextTime, last.intervalSeconds));
        }
        var later = DateTime.Today.AddDays(2);
        // Today at midnight is already past, so it moves to tomorrow; later dates stay as they
        // are, and intervals are 86400, 3600, 60 and 1 seconds.
        Check(DateTime.Today, LocalNotificationRepeatType.EveryDay, DateTime.Today.AddDays(1), 86400);
        Check(later, LocalNotificationRepeatType.EveryHour, later, 3600);
        Check(later, LocalNotificationRepeatType.EveryMinute, later, 60);
        Check(later, LocalNotificationRepeatType.EverySecond, later, 1);
    }
}
