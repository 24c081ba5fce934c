using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// An area of the screen in game units, with the alpha that applies inside it.
    /// </summary>
    public struct UILayout
    {
        public Vector2 Offset;
        public float Width;
        public float Height;
        public float Alpha;

        public UILayout(Vector2 offset, float width, float height, float alpha)
        {
            Offset = offset;
            Width = width;
            Height = height;
            Alpha = alpha;
        }

        public Vector2 Center
        {
            get { return new Vector2(Offset.X + Width / 2, Offset.Y + Height / 2); }
        }

        public bool ContainsPoint(Vector2 point)
        {
            return point.X >= Offset.X && point.X < Offset.X + Width && point.Y >= Offset.Y && point.Y < Offset.Y + Height;
        }
    }
}
