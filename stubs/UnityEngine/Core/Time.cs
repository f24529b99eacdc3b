// Stand-in for Unity's Time, advanced by the host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Grows only by each frame's dt, so it stays fixed within a frame, unlike Unity's, which
        /// reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            scaledDelta = unscaledDeltaTime = time = unscaledTime = fixedTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
