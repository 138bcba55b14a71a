// Stand-ins for the analytics and crash services (GameAnalyticsSDK, Firebase, Fabric): plain
// stand-ins that log what they are given; Crash throws, as a crash report test would end the app.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start = 1 }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            UnityEngine.Debug.Log("[GameAnalytics] Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            UnityEngine.Debug.Log(string.Format("[GameAnalytics] Progression {0} {1} {2} {3} {4}", progressionStatus, progression01, progression02, progression03, score));
        }
    }
}

namespace Firebase
{
    public enum DependencyStatus { UnavailableOther = 6 }
}

namespace Fabric.Runtime
{
    public static class Fabric
    {
        public static void Initialize()
        {
            UnityEngine.Debug.Log("[Fabric] Initialize");
        }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Crash()
        {
            UnityEngine.Debug.Log("[Crashlytics] Crash");
            throw new System.InvalidOperationException("Crashlytics test crash");
        }
    }
}
