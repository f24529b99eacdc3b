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
        public static string persistentDataPath { get { return dataFolder; } internal set { dataFolder = value; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataFolder, "StreamingAssets"); } }
        public static string identifier { get; set; } = "com.game.naval";

        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
    }
}
