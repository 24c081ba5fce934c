using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A gesture made of touches. Position2, Delta2 and TouchID2 are the second finger of a pinch.
    /// </summary>
    public struct PixGesture
    {
        public EPixGestureType GestureType { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 Delta { get; set; }
        public int TouchID { get; set; }
        public Vector2 Position2 { get; set; }
        public Vector2 Delta2 { get; set; }
        public int TouchID2 { get; set; }
    }
}
