/*
 * Maps an action to game pad buttons and answers from GamePadManager's two frames of button bits,
 * this frame and the last. Any one listed button is enough, and an empty array never triggers.
 * Stick and D-pad pushes past half way count as buttons too.
 */
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    /// <summary>
    /// Game pad buttons, any of which triggers the action.
    /// </summary>
    public class ButtonMapping : IInputMapping
    {
        public Buttons[] Buttons;

        public ButtonMapping(params Buttons[] buttons)
        {
            Buttons = buttons;
        }

        public bool IsDown(PixInputManager inputManager)
        {
            foreach (Buttons button in Buttons)
            {
                if (inputManager.GamePadManager.IsButtonDown(button))
                    return true;
            }
            return false;
        }

        public bool WasPressed(PixInputManager inputManager)
        {
            foreach (Buttons button in Buttons)
            {
                // Pressed means down this frame but not last frame, so a held button reports it
                // only in the frame it first goes down.
                if (inputManager.GamePadManager.IsButtonDown(button) && !inputManager.GamePadManager.WasButtonDown(button))
                    return true;
            }
            return false;
        }

        public bool WasReleased(PixInputManager inputManager)
        {
            foreach (Buttons button in Buttons)
            {
                // Release is the mirror case: up now after being down the frame before.
                if (!inputManager.GamePadManager.IsButtonDown(button) && inputManager.GamePadManager.WasButtonDown(button))
                    return true;
            }
            return false;
        }
    }
}
