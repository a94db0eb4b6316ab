// Stand-in for Unity's Application: the game runs as its Android build; no store is here, so an
// opened address is only logged.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version = "1.0";
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>Where the save file goes: FILLER_DATA, else a folder in the temp folder.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("FILLER_DATA") ?? Path.Combine(Path.GetTempPath(), "filler");

        /// <summary>Every Debug line, for a host or a test that watches the log.</summary>
        public static event Action<string> logMessageReceived;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void Logged(string message) => logMessageReceived?.Invoke(message);
    }
}
