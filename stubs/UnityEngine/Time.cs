// Stand-in for Unity's UnityEngine.Time: a fixed 1/60 s a frame, advanced by the engine's Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = 1f / 60f;
        public static int frameCount { get; private set; }

        public static void Tick()
        {
            frameCount++;
            deltaTime = 1f / 60f;
            time = frameCount / 60f;
        }
    }
}
