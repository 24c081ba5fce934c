// Stand-in for the Unity engine (not rebuilt): settable frame time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60;
    }
}
