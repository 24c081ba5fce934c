/*
 * A text element measured by its font and drawn at its content offset. The text lives in one
 * StringBuilder that the Text setter refills in place, and DrawContents passes that builder
 * straight to the scene.
 */
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// One line of text, sized by its font's measure.
    /// </summary>
    public class TextBlock : UIElement
    {
        private StringBuilder text = new StringBuilder();

        public string Text
        {
            get { return text.ToString(); }
            // Appending null adds nothing, so a null value leaves the text empty.
            set { text.Clear().Append(value); }
        }

        public PixFont Font { get; set; }
        public PixColor TextColor { get; set; }

        public TextBlock()
        {
            // Copies the current default font once, so assigning a new default later does not
            // change existing blocks.
            Font = PixGame.Instance.DefaultFont;
            TextColor = PixColor.White;
        }

        public TextBlock(string text)
            : this()
        {
            Text = text;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            Vector2 size = Font.MeasureString(Text);
            width = size.X;
            height = size.Y;
        }

        protected override void DrawContents()
        {
            // Drawn at depth ID, with its alpha faded by FadedColor.
            PixGame.Instance.Scene.DrawTextAbsolute(text, Font, ContentLayout.Offset.X, ContentLayout.Offset.Y, ID, FadedColor(TextColor), 1);
        }
    }
}
