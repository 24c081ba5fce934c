using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// One finger (or the mouse) in game units, origin top-left.
    /// </summary>
    public struct PixTouch
    {
        public int TouchID { get; set; }
        public Vector2 Position { get; set; }
        public EPixTouchState TouchState { get; set; }

        /// <summary>
        /// Unity's touch origin is bottom-left in screen pixels, so the position is divided by the
        /// scale and y is flipped, as UpdateUserInterface does for the mouse.
        /// </summary>
        public static PixTouch FromUnityTouch(UnityEngine.Touch touch)
        {
            EPixTouchState state;
            switch (touch.phase)
            {
                case UnityEngine.TouchPhase.Began: state = EPixTouchState.Pressed; break;
                case UnityEngine.TouchPhase.Moved: state = EPixTouchState.Moved; break;
                case UnityEngine.TouchPhase.Stationary: state = EPixTouchState.Held; break;
                case UnityEngine.TouchPhase.Ended: state = EPixTouchState.Released; break;
                default: state = EPixTouchState.Invalid; break;
            }

            return new PixTouch
            {
                TouchID = touch.fingerId,
                Position = new Vector2(touch.position.x / PixGameBase.ScreenScale, PixGame.Instance.ScreenHeight - touch.position.y / PixGameBase.ScreenScale),
                TouchState = state
            };
        }
    }
}
