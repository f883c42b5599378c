// Stand-in for the Unity engine (not Unity): Time, Application, Debug, KeyCode and Input.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// These are fixed values, with isPlaying always true and isEditor always false, whereas
        /// Unity reports how the player is actually running.
        /// </summary>
        public static bool isPlaying => true;

        public static bool isEditor => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);

        public static void LogError(object message, Object context) => LogError(message);
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        // The keys pressed in the frame EngineLoop.Step is running; empty outside it.
        internal static KeyCode[] keys = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keys, key) >= 0;
    }
}
