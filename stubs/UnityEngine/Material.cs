// Stand-in for the Unity engine (not rebuilt): a material that holds its main texture.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
}
