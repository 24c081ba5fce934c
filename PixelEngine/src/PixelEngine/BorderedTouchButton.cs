using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A child inside a one-unit white border. A tap that the child does not take reports the button
    /// name as pressed, so the next frame's WasClicked of that name is true.
    /// </summary>
    public class BorderedTouchButton : UIElementWrapper
    {
        public string ButtonName { get; set; }

        public BorderedTouchButton(string buttonName)
        {
            ButtonName = buttonName;
            leftWrapWidth = rightWrapWidth = topWrapHeight = bottomWrapHeight = PixGame.PixelScale;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            if (base.HandleGesture(gesture)) return true;
            if (gesture.GestureType != EPixGestureType.Tap) return false;

            PixGameBase.InputManager.AddPressed(ButtonName);
            return true;
        }

        protected override void DrawContents()
        {
            int x = (int)ContentLayout.Offset.X;
            int y = (int)ContentLayout.Offset.Y;
            int width = (int)ContentLayout.Width;
            int height = (int)ContentLayout.Height;
            int border = PixGame.PixelScale;
            DrawBorder(new Rectangle(x, y, width, border));
            DrawBorder(new Rectangle(x, y + height - border, width, border));
            DrawBorder(new Rectangle(x, y, border, height));
            DrawBorder(new Rectangle(x + width - border, y, border, height));

            base.DrawContents();
        }

        private void DrawBorder(Rectangle destination)
        {
            Rectangle source = new Rectangle(0, 0, 1, 1);
            PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, ID, ref source, ref destination, FadedColor(PixColor.White));
        }
    }
}
