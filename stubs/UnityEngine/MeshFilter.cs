// Stand-in for the Unity engine (not rebuilt): holds a GameObject's mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh storedMesh;

        public Mesh mesh
        {
            get => storedMesh ??= new Mesh();
            set => storedMesh = value;
        }
    }
}
