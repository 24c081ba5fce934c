// Stand-in for the Unity engine (not rebuilt): base of textures.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
