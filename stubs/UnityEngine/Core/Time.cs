// Stand-in for the Unity engine: Time, advanced by Engine.Step, written from the game's calls.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static long frameCount;

        /// <summary>Scaled seconds since the start (or the last Engine.Reset).</summary>
        public static float time
        {
            get { return (float) timeD; }
        }

        /// <summary>Scaled length of this frame (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float fixedDeltaTime { get; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = 0;
            frameCount = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
