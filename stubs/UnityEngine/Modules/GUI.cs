// Stand-in for Unity's immediate-mode GUI: colours kept; nothing is drawn and no GUI event arrives, so a button is never clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;

        public static bool Button(Rect position, Texture image) { return false; }
    }
}
