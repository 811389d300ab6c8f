// Stand-in for Unity's Time: the player loop advances it one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// In this stub this is the frame-advanced unscaled time, so it stays fixed within a frame,
        /// unlike Unity, where it reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
        internal static void Reset()
        {
            scale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = timeSinceLevelLoad = 0f;
            fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }
}
