// Stand-in for the Unity engine (not rebuilt): position and facing of a GameObject.
using System;

namespace UnityEngine
{
    public class Transform
    {
        public Vector3 position { get; set; }

        public Vector3 forward { get; private set; }

        /// <summary>Keeps the normalised direction from position to worldPosition; worldUp is not used here.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            float x = worldPosition.x - position.x;
            float y = worldPosition.y - position.y;
            float z = worldPosition.z - position.z;
            float length = MathF.Sqrt(x * x + y * y + z * z);
            forward = length > 0f ? new Vector3(x / length, y / length, z / length) : new Vector3(0f, 0f, 0f);
        }
    }
}
