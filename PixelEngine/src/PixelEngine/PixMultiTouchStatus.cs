using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// The last positions of the two fingers of a pinch, the lower touch ID first.
    /// </summary>
    public struct PixMultiTouchStatus
    {
        public Vector2 LastPosition;
        public Vector2 LastPosition2;
    }
}
