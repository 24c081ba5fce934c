using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// One slice of a nine-patch: where it is in the image and where it is drawn.
    /// </summary>
    public struct NinePatchRectangle
    {
        public Rectangle Source;
        public Rectangle Destination;
    }
}
