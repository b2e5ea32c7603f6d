// Stand-in for the MoPub ad SDK (MoPubBase, MoPubAndroid, MoPubManager): an ad network that answers a little later and prints each ad as a device shows it.
using System;
using System.Collections.Generic;
using PluginStandIns;

public class MoPubBase
{
    public enum AdPosition
    {
        TopCenter,
        Centered,
        BottomCenter
    }

    public enum RewardedNetwork
    {
        AdMob,
        AppLovin,
        Facebook,
        Tapjoy,
        Unity,
        Vungle
    }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public RewardedNetwork[] NetworksToInit;
    }
}

public static class MoPubManager
{
    static MoPubManager()
    {
        UnityEngine.EngineHost.Resetting += ClearEvents;
    }

    public static event Action<string> OnSdkInitalizedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void SdkInitalized(string adUnitId) => OnSdkInitalizedEvent?.Invoke(adUnitId);
    internal static void AdFailed(string adUnitId, string err) => OnAdFailedEvent?.Invoke(adUnitId, err);
    internal static void InterstitialLoaded(string adUnitId) => OnInterstitialLoadedEvent?.Invoke(adUnitId);
    internal static void InterstitialFailed(string adUnitId, string err) => OnInterstitialFailedEvent?.Invoke(adUnitId, err);
    internal static void InterstitialDismissed(string adUnitId) => OnInterstitialDismissedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailed(string adUnitId, string err) => OnRewardedVideoFailedEvent?.Invoke(adUnitId, err);
    internal static void RewardedVideoClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);

    internal static void ClearEvents()
    {
        OnSdkInitalizedEvent = null;
        OnAdFailedEvent = null;
        OnInterstitialLoadedEvent = null;
        OnInterstitialFailedEvent = null;
        OnInterstitialDismissedEvent = null;
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoClosedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
    }
}

public class MoPubAndroid : MoPubBase
{
    /// <summary>Seconds the network takes to answer an init or a request.</summary>
    private const float AnswerDelay = 1f;
    /// <summary>Seconds an interstitial or a rewarded video stays on screen.</summary>
    private const float ShowTime = 3f;
    private const string NoFill = "NO_FILL";

    private static bool _sdkIniting;
    private static readonly HashSet<string> _pluginsLoaded = new HashSet<string>();
    private static readonly HashSet<string> _interstitialsLoaded = new HashSet<string>();
    private static readonly HashSet<string> _videosLoaded = new HashSet<string>();
    private static readonly HashSet<string> _banners = new HashSet<string>();
    private static int _failNextRequests;

    static MoPubAndroid()
    {
        UnityEngine.EngineHost.Resetting += Reset;
    }

    /// <summary>Clears the network's state and every event subscriber; also done when the engine resets.</summary>
    public static void Reset()
    {
        _sdkIniting = false;
        _pluginsLoaded.Clear();
        _interstitialsLoaded.Clear();
        _videosLoaded.Clear();
        _banners.Clear();
        _failNextRequests = 0;
        MoPubManager.ClearEvents();
    }

    /// <summary>Tests only: the next count ad requests (banner, interstitial, rewarded video) fail with no fill.</summary>
    public static void TestFailNextRequests(int count)
    {
        _failNextRequests = count;
    }

    public static void InitializeSdk(SdkConfiguration config)
    {
        InitializeSdk(config.AdUnitId);
    }

    /// <summary>The SDK starts once; OnSdkInitalizedEvent follows a little later.</summary>
    public static void InitializeSdk(string adUnitId)
    {
        if (_sdkIniting)
        {
            return;
        }

        _sdkIniting = true;
        // No network here: initialization always succeeds after AnswerDelay seconds.
        PluginHost.After(AnswerDelay, () => MoPubManager.SdkInitalized(adUnitId));
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) => _pluginsLoaded.UnionWith(adUnitIds);
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) => _pluginsLoaded.UnionWith(adUnitIds);
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) => _pluginsLoaded.UnionWith(adUnitIds);

    /// <summary>
    /// Answers a request a little later: loaded, or failed when the unit's plug-ins were not
    /// loaded or a test asked for failures.
    /// </summary>
    private static void Request(string adUnitId, Action<string> loaded, Action<string, string> failed)
    {
        PluginHost.After(AnswerDelay, () =>
        {
            if (!_pluginsLoaded.Contains(adUnitId))
            {
                failed(adUnitId, "ADAPTER_NOT_FOUND");
                return;
            }

            if (_failNextRequests > 0)
            {
                _failNextRequests--;
                failed(adUnitId, NoFill);
                return;
            }

            loaded(adUnitId);
        });
    }

    /// <summary>The banner shows as soon as it has loaded.</summary>
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Request(adUnitId, id =>
        {
            _banners.Add(id);
            // Only prints, where the real SDK puts a banner view on screen at that position.
            Console.WriteLine("[ad] banner {0} shown at {1}", id, position);
        }, MoPubManager.AdFailed);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (!_banners.Contains(adUnitId))
        {
            return;
        }

        // Only prints; the real call shows or hides the banner view.
        Console.WriteLine("[ad] banner {0} {1}", adUnitId, shouldShow ? "shown" : "hidden");
    }

    public static void DestroyBanner(string adUnitId)
    {
        if (!_banners.Remove(adUnitId))
        {
            return;
        }

        Console.WriteLine("[ad] banner {0} destroyed", adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        Request(adUnitId, id =>
        {
            _interstitialsLoaded.Add(id);
            MoPubManager.InterstitialLoaded(id);
        }, MoPubManager.InterstitialFailed);
    }

    /// <summary>A loaded interstitial is shown once and dismissed after ShowTime seconds.</summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!_interstitialsLoaded.Remove(adUnitId))
        {
            return;
        }

        Console.WriteLine("[ad] interstitial {0} shown", adUnitId);
        // Dismissed on its own after ShowTime, where a real interstitial stays up until the user
        // closes it.
        PluginHost.After(ShowTime, () =>
        {
            Console.WriteLine("[ad] interstitial {0} dismissed", adUnitId);
            MoPubManager.InterstitialDismissed(adUnitId);
        });
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        Request(adUnitId, id =>
        {
            _videosLoaded.Add(id);
            MoPubManager.RewardedVideoLoaded(id);
        }, MoPubManager.RewardedVideoFailed);
    }

    /// <summary>A loaded video plays once for ShowTime seconds, then rewards and closes.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!_videosLoaded.Remove(adUnitId))
        {
            return;
        }

        Console.WriteLine("[ad] rewarded video {0} shown", adUnitId);
        // Ends on its own after ShowTime and always grants the fixed reward "reward", 1 before
        // closing, where real MoPub reports the reward set up for the ad unit and closes when the
        // user does.
        PluginHost.After(ShowTime, () =>
        {
            Console.WriteLine("[ad] rewarded video {0} closed", adUnitId);
            MoPubManager.RewardedVideoReceivedReward(adUnitId, "reward", 1f);
            MoPubManager.RewardedVideoClosed(adUnitId);
        });
    }
}
