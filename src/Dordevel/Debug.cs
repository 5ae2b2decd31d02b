using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Sends log output to Unity only when DordevelSettings.Logging is on.
    /// </summary>
    public static class Debug
    {
        public static void Log(string message)
        {
            if (DordevelSettings.Logging)
                UnityEngine.Debug.Log(message);
        }
        public static void LogError(object message)
        {
            if (DordevelSettings.Logging)
                UnityEngine.Debug.LogError(message);
        }
    }
}
