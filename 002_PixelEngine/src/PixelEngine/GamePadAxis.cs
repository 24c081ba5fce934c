using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// One axis of a thumbstick. With includeDPad, the D-pad gives the value while the stick is
    /// centred.
    /// </summary>
    public class GamePadAxis : IInputAxis
    {
        private EGamePad pad;
        private EGamePadAxis axis;
        private bool includeDPad;

        public GamePadAxis(EGamePad pad, EGamePadAxis axis)
            : this(pad, axis, false)
        {
        }

        public GamePadAxis(EGamePad pad, EGamePadAxis axis, bool includeDPad)
        {
            this.pad = pad;
            this.axis = axis;
            this.includeDPad = includeDPad;
        }

        public float GetValue(PixInputManager inputManager)
        {
            Vector2 stick = inputManager.GamePadManager.GetStick(pad);
            if (stick == Vector2.Zero && includeDPad)
            {
                stick = inputManager.GamePadManager.DPad;
            }
            return axis == EGamePadAxis.LeftRight ? stick.X : stick.Y;
        }
    }
}
