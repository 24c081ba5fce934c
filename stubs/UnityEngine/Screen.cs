// Stand-in for the Unity engine (not rebuilt): settable screen size and density.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 800;

        public static int height { get; set; } = 480;

        public static float dpi { get; set; } = 96f;
    }
}
