namespace PixelEngine
{
    /// <summary>
    /// Text that, when tapped, reports its button name as pressed, so the next frame's WasClicked
    /// of that name is true.
    /// </summary>
    public class TextTouchButton : TextBlock
    {
        public static float DefaultTextHorizontalPadding = PixGame.PixelScale * 4;
        public static float DefaultTextVerticalPadding = PixGame.PixelScale * 2;

        public string ButtonName { get; set; }

        public TextTouchButton(string buttonName, string text)
            : base(text)
        {
            ButtonName = buttonName;
            HorizontalPadding = DefaultTextHorizontalPadding;
            VerticalPadding = DefaultTextVerticalPadding;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            if (gesture.GestureType == EPixGestureType.Tap)
            {
                PixGameBase.InputManager.AddPressed(ButtonName);
                return true;
            }
            return base.HandleGesture(gesture);
        }
    }
}
