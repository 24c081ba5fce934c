/*
 * Builds the value label shown at the right of an options row: on touch platforms a
 * TextTouchButton bound to the "MenuSelect" button, elsewhere a plain TextBlock, both centered
 * vertically and styled with OptionsMenuItem's shared font and color. Text reads and writes
 * through to whichever child the constructor built.
 */
using Microsoft.Xna.Framework;
using Color = UnityEngine.Color;

namespace PixelEngine
{
    public class OptionsMenuValueText : UIElementWrapper
    {
        /// <summary>
        /// The platform check must give the same answer as at construction; if Child is later
        /// replaced by an element of another type, the as-cast yields null and Text throws
        /// NullReferenceException.
        /// </summary>
        public string Text
        {
            get
            {
                if (PixGameBase.SupportsTouch)
                {
                    return (Child as TextTouchButton).Text;
                }
                else
                {
                    return (Child as TextBlock).Text;
                }
            }
            set
            {
                if (PixGameBase.SupportsTouch)
                {
                    (Child as TextTouchButton).Text = value;
                }
                else
                {
                    (Child as TextBlock).Text = value;
                }
            }
        }

        public OptionsMenuValueText()
        {
            // Stretching the wrapper across the row is what lets the right-aligned child sit at
            // the row's far edge.
            this.HorizontalAlignment = EHorizontalAlignment.Stretch;

            if (PixGameBase.SupportsTouch)
            {
                TextTouchButton text = new TextTouchButton("MenuSelect", "Blah");
                text.VerticalAlignment = EVerticalAlignment.Center;
                text.HorizontalAlignment = EHorizontalAlignment.Right;
                text.Font = OptionsMenuItem.Font;
                text.TextColor = OptionsMenuItem.TextColor;
                this.Child = text;
            }
            else
            {
                TextBlock text = new TextBlock("Blah");
                text.VerticalAlignment = EVerticalAlignment.Center;
                text.HorizontalAlignment = EHorizontalAlignment.Right;
                text.Font = OptionsMenuItem.Font;
                text.TextColor = OptionsMenuItem.TextColor;
                this.Child = text;
            }

        }
    }
}
