using GameFramework;
using System;

namespace SlingDrift
{
    /// <summary>
    /// The level's game play, on the scene's root object "GamePlay" where GameMgr finds it. It
    /// raises the win and fail events for the ad strategy and shows the rewarded videos.
    /// </summary>
    public class SlingDriftGamePlay : AbstractGamePlay
    {
        public void OnWinEv()
        {
            GameStart.Instance.ui.OnFinish();
            TriggerWinEv();
        }

        public void OnFailEv()
        {
            TriggerFailEv();
        }

        /// <summary>
        /// onClose runs when the video is closed with its reward; the UI's callbacks unsubscribe
        /// themselves. Without a loaded video nothing is subscribed, so a later video cannot run
        /// a stale callback.
        /// </summary>
        public void OnPlayVideo(Action onClose)
        {
            if (!ServiceLocator.adService.isRewardBasedVideoAdReady) { return; }
            ServiceLocator.adService.OnRewardBasedVideoAdClose += onClose;
            ServiceLocator.adService.ShowRewardBasedVideo();
        }

        // The player pauses and continues through the pause panel (UI.OnPauseButton and
        // UI.OnContinueButton with its countdown). Play comes from the ad strategy after an
        // interstitial that followed a replay, when the level has been loaded anew and waits at
        // its start menu, so there is nothing to pause or resume here.
        public override void Pause()
        {
        }

        public override void Play()
        {
        }
    }
}
