// Stand-in for Unity's Debug: messages go to the console; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Unity marks warnings and errors with a log type instead; here the level is only a text
        /// prefix.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
    }
}
