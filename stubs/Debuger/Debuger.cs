// Stand-in for the Debuger logging packages: one logger under the two names the game uses,
// Junfine.Debuger.Debuger and Altelix.Debuger.Debuger, writing through the engine's Debug.
namespace Junfine.Debuger
{
    public static class Debuger
    {
        public static bool enableLog = true;

        public static void Log(object message) { if (enableLog) UnityEngine.Debug.Log(message); }
        public static void LogWarning(object message) { if (enableLog) UnityEngine.Debug.LogWarning(message); }
        public static void LogError(object message) { if (enableLog) UnityEngine.Debug.LogError(message); }
    }
}

namespace Altelix.Debuger
{
    public static class Debuger
    {
        public static bool enableLog
        {
            get { return Junfine.Debuger.Debuger.enableLog; }
            set { Junfine.Debuger.Debuger.enableLog = value; }
        }

        public static void Log(object message) { Junfine.Debuger.Debuger.Log(message); }
        public static void LogWarning(object message) { Junfine.Debuger.Debuger.LogWarning(message); }
        public static void LogError(object message) { Junfine.Debuger.Debuger.LogError(message); }
    }
}
