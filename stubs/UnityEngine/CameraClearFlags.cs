// Stand-in for the Unity engine (not rebuilt): what a camera clears before drawing.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox,
        Depth,
    }
}
