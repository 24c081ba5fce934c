using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Input = UnityEngine.Input;
using KeyCode = UnityEngine.KeyCode;

namespace PixelEngine
{
    /// <summary>
    /// Reads the game pad through Unity's input once a frame and keeps this frame's and last frame's
    /// buttons. Unity's joystick buttons 0-9 are A, B, X, Y, the shoulders, Back, Start and the stick
    /// clicks; the sticks and D-pad are the Input Manager axes named below, +1 right and up. A stick
    /// or D-pad pushed past half way also counts as the Buttons of that direction.
    /// </summary>
    public class GamePadManager
    {
        private const float DirectionThreshold = 0.5f;

        private static readonly Buttons[] joystickButtons =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.Back, Buttons.Start, Buttons.LeftStick, Buttons.RightStick
        };

        private Buttons buttons;
        private Buttons lastButtons;
        private Vector2 leftStick;
        private Vector2 rightStick;

        public Vector2 DPad { get; private set; }

        public void Update(float secondsElapsed)
        {
            lastButtons = buttons;
            buttons = 0;
            for (int i = 0; i < joystickButtons.Length; i++)
            {
                if (Input.GetKey(KeyCode.JoystickButton0 + i))
                    buttons |= joystickButtons[i];
            }

            leftStick = new Vector2(Input.GetAxis("LeftStickX"), Input.GetAxis("LeftStickY"));
            rightStick = new Vector2(Input.GetAxis("RightStickX"), Input.GetAxis("RightStickY"));
            DPad = new Vector2(Input.GetAxis("DPadX"), Input.GetAxis("DPadY"));

            buttons |= DirectionButtons(leftStick, Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp);
            buttons |= DirectionButtons(rightStick, Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight, Buttons.RightThumbstickDown, Buttons.RightThumbstickUp);
            buttons |= DirectionButtons(DPad, Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadDown, Buttons.DPadUp);
        }

        private static Buttons DirectionButtons(Vector2 value, Buttons left, Buttons right, Buttons down, Buttons up)
        {
            Buttons result = 0;
            if (value.X <= -DirectionThreshold) result |= left;
            if (value.X >= DirectionThreshold) result |= right;
            if (value.Y <= -DirectionThreshold) result |= down;
            if (value.Y >= DirectionThreshold) result |= up;
            return result;
        }

        public bool IsButtonDown(Buttons button)
        {
            return (buttons & button) != 0;
        }

        public bool WasButtonDown(Buttons button)
        {
            return (lastButtons & button) != 0;
        }

        public Vector2 GetStick(EGamePad pad)
        {
            return pad == EGamePad.Left ? leftStick : rightStick;
        }
    }
}
