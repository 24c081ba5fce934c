/*
 * Shows an image at its own size at the element's content offset; a null Image takes no space and
 * draws nothing.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// An image at its own size.
    /// </summary>
    public class ImageElement : UIElement
    {
        public PixImage Image { get; set; }

        protected override void GetContentSize(out float width, out float height)
        {
            width = Image == null ? 0 : Image.Width;
            height = Image == null ? 0 : Image.Height;
        }

        protected override void DrawContents()
        {
            if (Image == null) return;
            Rectangle source = new Rectangle(0, 0, Image.Width, Image.Height);
            // Drawn at scale 1, tinted by FadedColor applied to white, so the image fades along
            // with the element.
            PixGame.Instance.Scene.DrawImageAbsolute(Image, ContentLayout.Offset.X, ContentLayout.Offset.Y, ID, ref source, FadedColor(PixColor.White), 1);
        }
    }
}
