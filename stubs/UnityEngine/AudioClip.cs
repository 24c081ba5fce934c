// Stand-in for the Unity engine (not rebuilt): a sound asset handle.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
