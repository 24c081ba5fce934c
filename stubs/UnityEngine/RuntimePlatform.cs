// Stand-in for the Unity engine (not rebuilt): the platforms a run can claim to be on.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsPlayer,
        OSXPlayer,
        WindowsWebPlayer,
        OSXWebPlayer,
    }
}
