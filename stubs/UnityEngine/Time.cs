// Stand-in for UnityEngine's Time (Unity engine, not available here): 60 frames a second of game time, timeScale, fixed steps.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 1f / 60f;

        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        private static float s_FixedDeltaTime = 0.02f;
        private static float s_TimeScale = 1f;

        // Inside FixedUpdate, time and deltaTime read the fixed step's values, as Unity.
        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = Mathf.Max(value, 0.0001f);
        }

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = Mathf.Clamp(value, 0f, 100f);
        }

        internal static void Advance()
        {
            // Each frame always counts exactly 1/60 s here, unlike Unity, which measures the real
            // time since the last frame.
            s_UnscaledDeltaTime = FrameLength;
            s_DeltaTime = s_UnscaledDeltaTime * s_TimeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void ResetTime()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
        }
    }
}
