// Stand-in for UnityEngine.Time (Unity can't run here): the frame step sets the frame's times.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }
}
