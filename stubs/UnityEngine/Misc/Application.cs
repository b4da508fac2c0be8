// Stands in for the Unity engine: UnityEngine.Application and UnityEngine.Screen.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The paths come from the host's settings; OpenURL is recorded (EngineHost.OpenedUrls) and printed.
    /// </summary>
    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }

        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>A phone screen in portrait.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }
    }
}
