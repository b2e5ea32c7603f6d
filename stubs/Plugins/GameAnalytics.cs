// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): Initialize records that the SDK was started.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static GameAnalytics()
        {
            UnityEngine.EngineHost.Resetting += Reset;
        }

        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }

        /// <summary>Also done when the engine resets.</summary>
        public static void Reset()
        {
            IsInitialized = false;
        }
    }
}
