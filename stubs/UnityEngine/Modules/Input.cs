// Stand-in for Unity's Input: keys and the accelerometer, as the host sets them; no joystick, so every axis is at rest.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();

        public static Vector3 acceleration { get; internal set; }

        public static bool GetKey(KeyCode key) { return keysDown.ContainsKey(key); }
        // True only in the frame the key went down.
        public static bool GetKeyDown(KeyCode key) { return keysDown.TryGetValue(key, out var frame) && frame == Time.frameCount; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278
    }
}
