// Stand-in for Unity's Screen: the size the host sets (1280x720 unless told otherwise).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }
}
