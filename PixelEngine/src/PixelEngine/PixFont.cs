using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A bitmap font: the image is a grid of 16 columns and 6 rows of equal cells holding ASCII ' '
    /// to DEL in order. Every glyph is one cell wide; characters outside the grid draw as '?'.
    /// </summary>
    public class PixFont
    {
        private const int Columns = 16;
        private const int Rows = 6;
        private const char FirstChar = ' ';

        public PixImage Image { get; private set; }
        public int CharWidth { get; private set; }
        public int CharHeight { get; private set; }

        public PixFont(PixImage image)
        {
            Image = image;
            CharWidth = image.Width / Columns;
            CharHeight = image.Height / Rows;
        }

        public Vector2 MeasureString(string text)
        {
            return new Vector2(text.Length * CharWidth, CharHeight);
        }

        public void DrawString(StringBuilder text, int x, int y, float depth, PixColor color, float scale)
        {
            for (int i = 0; i < text.Length; i++)
            {
                int cell = text[i] - FirstChar;
                if (cell < 0 || cell >= Columns * Rows)
                {
                    cell = '?' - FirstChar;
                }
                Rectangle source = new Rectangle((cell % Columns) * CharWidth, (cell / Columns) * CharHeight, CharWidth, CharHeight);
                PixGame.Instance.GameHost.DrawImage(Image, x + i * CharWidth * scale, y, depth, ref source, color, scale);
            }
        }
    }
}
