// Stand-in for Unity's Application: an Android player; OpenURL is recorded and logged; the data folder is set by the host.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
        internal static readonly List<string> openedUrls = new List<string>();

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return dataFolder; } internal set { dataFolder = value; } }
        public static string dataPath { get { return Path.Combine(dataFolder, "Data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataFolder, "StreamingAssets"); } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.naval";
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        public static void Quit() { PlayerPrefs.Save(); Debug.Log("Application.Quit"); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
