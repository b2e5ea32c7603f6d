/*
 * Static, settable slots through which game code reaches each service. Nothing here assigns them,
 * so each one stays null until set, which is why callers null-check them.
 */
using GameFoundation.Services;
using GameFramework.Services;
using UnityEngine;

namespace GameFramework
{
    public static class ServiceLocator
    {
        public static IAdService adService { get; set; }
        public static IPurchaseService purchaseService { get; set; }
        public static IAnalyticsService analyticsService { get; set; }
        public static ILocalNotificationService localNotificationService { get; set; }
        public static IGameMgrService gameMgrService { get; set; }
        public static ICommonUIService commonUiService { get; set; }
    }
}
