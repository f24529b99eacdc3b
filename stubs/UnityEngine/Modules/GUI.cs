// Stand-in for Unity's immediate-mode GUI: colours kept; nothing is drawn; OnGUI runs each frame, and a button is pressed when the host taps inside its rectangle (GUI coordinates, from the top left).
namespace UnityEngine
{
    public static class GUI
    {
        // The host's tap, handed to the next OnGUI pass; the first button under it takes it.
        internal static Vector2? tap;

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;

        public static bool Button(Rect position, Texture image)
        {
            if (tap == null || !position.Contains(tap.Value)) return false;
            tap = null;
            return true;
        }
    }

    public static partial class EngineHost
    {
        // A tap at this GUI position, given to the buttons OnGUI draws in the next frame.
        public static void TapGUI(Vector2 position) { GUI.tap = position; }
    }
}
