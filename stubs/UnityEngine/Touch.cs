// Stand-in for the Unity engine (not rebuilt): one finger on a touch screen.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }
}
