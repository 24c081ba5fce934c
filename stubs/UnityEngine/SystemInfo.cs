// Stand-in for the Unity engine (not rebuilt): settable graphics device descriptions.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string graphicsDeviceVersion { get; set; } = "OpenGL 4.5 stand-in";

        public static string graphicsDeviceVendor { get; set; } = "Stand-in";
    }
}
