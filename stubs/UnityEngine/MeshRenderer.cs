// Stand-in for the Unity engine (not rebuilt): holds the material a mesh is drawn with.
namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        public Material material { get; set; }
    }
}
