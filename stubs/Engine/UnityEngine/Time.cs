// Stand-in for the Unity engine (not rebuilt): Time, following the frames the host runs with Engine.Tick.
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_Time;
        static float s_UnscaledTime;
        static float s_TimeScale = 1f;
        static int s_FrameCount;
        static float s_FixedDeltaTime = 0.02f;

        public static float deltaTime { get { return InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        internal static bool InFixedStep { get; set; }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float time { get { return s_Time; } }
        /// <summary>
        /// Adds up the dt values given to Advance, so it changes only between frames; in Unity it
        /// reads the real clock and also moves within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Clear()
        {
            s_DeltaTime = s_UnscaledDeltaTime = s_Time = s_UnscaledTime = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
