// Stand-in for Unity's UnityEngine.Time: a fixed 1/60 s a frame, advanced by the engine's Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => 1f / 60f;
        public static int frameCount { get; private set; }

        public static void Tick()
        {
            frameCount++;
            time = frameCount / 60f;
        }
    }
}
