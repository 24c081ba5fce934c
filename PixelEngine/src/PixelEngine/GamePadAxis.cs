using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// One axis of a thumbstick. With includeDPad, the D-pad gives the value while the stick is
    /// centred on this axis.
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
            float value = Component(inputManager.GamePadManager.GetStick(pad));
            if (value == 0 && includeDPad)
            {
                value = Component(inputManager.GamePadManager.DPad);
            }
            return value;
        }

        private float Component(Vector2 stick)
        {
            return axis == EGamePadAxis.LeftRight ? stick.X : stick.Y;
        }
    }
}
