// Stand-in for UnityEngine.Time (Unity engine, not available here).
namespace UnityEngine
{
    /// <summary>
    /// Simulates the clock in fixed steps of one thirtieth of a second per Advance call, scaled by
    /// timeScale; realtimeSinceStartup follows this frame clock, not wall time as in Unity.
    /// </summary>
    public static class Time
    {
        internal const float Step = 1f / 30f;
        internal static double timeValue, unscaledValue, levelLoadValue;
        internal static int frameCountValue;
        static float deltaValue = Step;
        static float scale = 1f;

        public static float time { get { return (float)timeValue; } }
        public static float deltaTime { get { return deltaValue; } }
        public static float unscaledTime { get { return (float)unscaledValue; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float smoothDeltaTime { get { return deltaValue; } }
        public static float fixedTime { get { return (float)timeValue; } }
        public static float fixedDeltaTime { get; set; } = Step;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get { return frameCountValue; } }
        public static float realtimeSinceStartup { get { return (float)unscaledValue; } }
        public static float timeSinceLevelLoad { get { return (float)(timeValue - levelLoadValue); } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCountValue++;
            deltaValue = Step * scale;
            timeValue += deltaValue;
            unscaledValue += Step;
        }

        internal static void Reset()
        {
            timeValue = unscaledValue = levelLoadValue = 0;
            frameCountValue = 0;
            scale = 1f;
            deltaValue = Step;
            fixedDeltaTime = Step;
        }
    }
}
