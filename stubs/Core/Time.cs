// Stand-in for the Unity engine's Time: a simulated clock advanced by Engine.Frame (scaled game time, unscaled real time, fixed steps).
namespace UnityEngine
{
    public static class Time
    {
        internal const double maximumDeltaTime = 1.0 / 3.0;
        static double frameTime, frameDelta, fixedTimeValue, realTime;
        static bool inFixedStep;

        public static float time { get { return (float)timeAsDouble; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : (float)frameDelta; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static double timeAsDouble { get { return inFixedStep ? fixedTimeValue : frameTime; } }
        internal static double fixedTimeAsDouble { get { return fixedTimeValue; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            // Real time advances only by the step the host passes to the frame, not by wall-clock
            // time as in Unity.
            realTime += dt;
            frameDelta = dt * (double)timeScale;
            frameTime += frameDelta;
        }

        internal static void BeginFixedStep(double step) { fixedTimeValue += step; inFixedStep = true; }
        internal static void EndFixedStep() { inFixedStep = false; }
        internal static void SkipFixedTo(double t) { fixedTimeValue = t; }

        internal static void Reset()
        {
            frameTime = frameDelta = fixedTimeValue = realTime = 0;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
