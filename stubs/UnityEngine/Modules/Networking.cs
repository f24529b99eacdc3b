// Stand-in for Unity's WWW and UnityEngine.Networking's NetworkClient/NetworkServer: a WWW fetches over HTTP from this machine only (any other address fails as unreachable), and no client or server is active.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly byte[] data = new byte[0];
        readonly string failure = "Cannot connect to destination host";

        // The request runs to its end here, so the WWW is done when the coroutine next looks.
        public WWW(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "http" || !uri.IsLoopback) return;
            try
            {
                using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult())
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    failure = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                failure = e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public string error { get { return failure; } }
        public string text { get { return failure == null ? Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture { get { var t = new Texture2D(8, 8, TextureFormat.RGB24, false); LoadImageIntoTexture(t); return t; } }
        public override bool keepWaiting { get { return false; } }

        // A PNG gives the texture its size; anything else gives Unity's 8x8 question-mark image.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            bool png = failure == null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            texture.width = png ? data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19] : 8;
            texture.height = png ? data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] : 8;
        }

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
