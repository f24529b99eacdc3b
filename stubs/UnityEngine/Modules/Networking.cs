// Stand-in for Unity's WWW and UnityEngine.Networking's NetworkClient/NetworkServer: there is no network, so requests finish at once as failed and no client or server is active.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { }

        public bool isDone { get { return true; } }
        public string error { get { return "Cannot connect to destination host"; } }
        public string text { get { return ""; } }
        // No image data arrived, so as in Unity the texture is the 8x8 question-mark image.
        public Texture2D texture { get { return new Texture2D(8, 8, TextureFormat.RGB24, false); } }
        public override bool keepWaiting { get { return false; } }

        public void LoadImageIntoTexture(Texture2D texture) { texture.width = 8; texture.height = 8; }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        public static bool active { get { return false; } }
    }

    public class NetworkServer
    {
        public static bool active { get { return false; } }
    }
}
