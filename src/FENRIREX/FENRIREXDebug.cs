/*
 * Passes the library's messages on to Debug, filtered by LogLevel: None shows nothing, Normal
 * shows warnings and errors, All also shows plain logs.
 */
using UnityEngine;

namespace FENRIREX
{
    public static class FENRIREXDebug
    {
        public static DebugLogLevels LogLevel = DebugLogLevels.Normal;

        public static void Log(string message)
        {
            if (LogLevel == DebugLogLevels.All)
            {
                Debug.Log(message);
            }
        }

        public static void LogWarning(string message)
        {
            if ((LogLevel & DebugLogLevels.Normal) != 0)
            {
                Debug.LogWarning(message);
            }
        }

        public static void LogWarning(string message, Object context)
        {
            if ((LogLevel & DebugLogLevels.Normal) != 0)
            {
                Debug.LogWarning(message, context);
            }
        }

        public static void LogError(string message)
        {
            if ((LogLevel & DebugLogLevels.Normal) != 0)
            {
                Debug.LogError(message);
            }
        }
    }
}
