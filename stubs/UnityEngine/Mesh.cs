// Stand-in for the Unity engine (not rebuilt): mesh data kept as copied arrays.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] storedVertices = Array.Empty<Vector3>();
        private Color[] storedColors = Array.Empty<Color>();
        private Vector2[] storedUv = Array.Empty<Vector2>();
        private int[] storedTriangles = Array.Empty<int>();

        public Vector3[] vertices
        {
            get => (Vector3[])storedVertices.Clone();
            set => storedVertices = (Vector3[])value.Clone();
        }

        public Color[] colors
        {
            get => (Color[])storedColors.Clone();
            set => storedColors = (Color[])value.Clone();
        }

        public Vector2[] uv
        {
            get => (Vector2[])storedUv.Clone();
            set => storedUv = (Vector2[])value.Clone();
        }

        public int[] triangles
        {
            get => (int[])storedTriangles.Clone();
            // Unlike Unity, which rejects triangle indices past the vertex count with a logged
            // error, this stub stores any indices unchecked.
            set => storedTriangles = (int[])value.Clone();
        }

        public void Clear()
        {
            storedVertices = Array.Empty<Vector3>();
            storedColors = Array.Empty<Color>();
            storedUv = Array.Empty<Vector2>();
            storedTriangles = Array.Empty<int>();
        }

        public void RecalculateBounds()
        {
            // Bounds are not kept by this stand-in.
        }
    }
}
