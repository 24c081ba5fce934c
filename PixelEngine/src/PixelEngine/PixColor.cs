/*
 * Stores a colour as four bytes, one per channel.
 */
namespace PixelEngine
{
    /// <summary>
    /// An RGBA colour with 0-255 channels.
    /// </summary>
    public struct PixColor
    {
        public static readonly PixColor White = new PixColor(255, 255, 255, 255);
        public static readonly PixColor Transparent = new PixColor(0, 0, 0, 0);

        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public PixColor(int r, int g, int b, int a)
        {
            // In the default unchecked context the casts keep only the low eight bits, so 256
            // becomes 0 and -1 becomes 255 rather than being clamped.
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }
    }
}
