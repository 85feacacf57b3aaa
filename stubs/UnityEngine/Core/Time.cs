// Stand-in for Unity's Time (UnityEngine): a fixed frame step of 1/60 s scaled by timeScale.
// realtimeSinceStartup is the host's unscaled game time (frames x 1/60 s), not the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameStep = 1.0 / 60.0;

        internal static double scaledTime;
        internal static double levelTime;
        internal static double realTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; } = (float)FrameStep;
        public static float timeSinceLevelLoad { get { return (float)levelTime; } }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            frameCount++;
            double dt = FrameStep * timeScale;
            deltaTime = (float)dt;
            scaledTime += dt;
            levelTime += dt;
            realTime += FrameStep;
        }

        internal static void Reset()
        {
            scaledTime = levelTime = realTime = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = (float)FrameStep;
        }
    }
}
