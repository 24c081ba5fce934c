namespace PixelEngine
{
    /// <summary>
    /// An image on a texture. A whole texture has no offset and its own size.
    /// </summary>
    public class PixImage
    {
        public UnityEngine.Texture2D Texture { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int ActualWidth { get; set; }
        public int ActualHeight { get; set; }
        public int XOffset { get; set; }
        public int YOffset { get; set; }

        /// <summary>
        /// Draws of this image at every depth share one batch.
        /// </summary>
        public bool OneBatchOnly { get; set; }

        public PixImage(UnityEngine.Texture2D texture)
        {
            Texture = texture;
            Width = ActualWidth = texture.width;
            Height = ActualHeight = texture.height;
        }
    }
}
