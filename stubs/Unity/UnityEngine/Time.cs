// Stand-in for UnityEngine (a whole engine, not rebuilt): Time (advanced only by EngineLoop, fixed steps) and
// Debug (Unity's console is standard error here).
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float sTimeScale = 1f;

        /// Scaled game time since the start, in seconds.
        public static float time { get; internal set; }

        /// Scaled seconds of the last frame.
        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}
