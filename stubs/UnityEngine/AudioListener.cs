// Stand-in for the Unity engine (not rebuilt): the stored master volume.
namespace UnityEngine
{
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
