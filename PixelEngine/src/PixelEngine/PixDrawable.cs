using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Something the scene updates and draws each frame, in scene coordinates.
    /// </summary>
    public class PixDrawable
    {
        public PixImage Image { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Depth { get; set; }
        public PixColor Color { get; set; }
        public PixScene Scene { get; set; }

        public PixDrawable()
        {
            Color = PixColor.White;
        }

        public virtual void Update(float secondsElapsed)
        {
        }

        /// <summary>
        /// Draws the whole image stretched over X, Y, Width and Height.
        /// </summary>
        public virtual void Draw()
        {
            if (Image == null) return;
            Rectangle source = new Rectangle(0, 0, Image.Width, Image.Height);
            Rectangle destination = new Rectangle((int)X, (int)Y, (int)Width, (int)Height);
            Scene.DrawImage(Image, Depth, ref source, ref destination, Color);
        }
    }
}
