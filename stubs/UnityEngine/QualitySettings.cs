// Stand-in for the Unity engine (not rebuilt): quality settings that are only stored.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
