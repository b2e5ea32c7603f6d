/*
 * Rewarded-video contract: SlingDriftGamePlay checks readiness, adds its close callback, then
 * shows the video.
 */
using System;

namespace GameFramework.Services
{
    public interface IAdService
    {
        Action OnRewardBasedVideoAdClose { get; set; }
        bool isRewardBasedVideoAdReady { get; }
        void ShowRewardBasedVideo();
    }
}
