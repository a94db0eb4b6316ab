// Stand-in for Unity's Debug: lines go to the console; this is a release build.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string level, object message)
        {
            Console.WriteLine(level + message);
            Application.Logged(level + message);
        }
    }
}
