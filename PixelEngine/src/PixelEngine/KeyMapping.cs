/*
 * Maps an action to keyboard keys. Each PixInputKey is turned into a Unity KeyCode, and key state
 * comes straight from Unity's Input rather than from the input manager passed in. Any one listed
 * key is enough.
 */
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// Keyboard keys, any of which triggers the action, read from Unity's keyboard input.
    /// </summary>
    public class KeyMapping : IInputMapping
    {
        public PixInputKey[] Keys;

        public KeyMapping(params PixInputKey[] keys)
        {
            Keys = keys;
        }

        /// <summary>
        /// Enter maps to Return and Back to Backspace. Escape, and any value outside the listed
        /// cases, falls to the default and reads Escape, so a cast integer such as 42 also gives
        /// Escape.
        /// </summary>
        public static KeyCode ToKeyCode(PixInputKey key)
        {
            switch (key)
            {
                case PixInputKey.Enter: return KeyCode.Return;
                case PixInputKey.Space: return KeyCode.Space;
                case PixInputKey.X: return KeyCode.X;
                case PixInputKey.Up: return KeyCode.UpArrow;
                case PixInputKey.Down: return KeyCode.DownArrow;
                case PixInputKey.Left: return KeyCode.LeftArrow;
                case PixInputKey.Right: return KeyCode.RightArrow;
                case PixInputKey.Back: return KeyCode.Backspace;
                default: return KeyCode.Escape;
            }
        }

        public bool IsDown(PixInputManager inputManager)
        {
            foreach (PixInputKey key in Keys)
            {
                if (Input.GetKey(ToKeyCode(key)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// GetKeyDown is true only in the frame the key goes down, so a held key reports pressed
        /// once.
        /// </summary>
        public bool WasPressed(PixInputManager inputManager)
        {
            foreach (PixInputKey key in Keys)
            {
                if (Input.GetKeyDown(ToKeyCode(key)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// GetKeyUp likewise is true only in the single frame of release.
        /// </summary>
        public bool WasReleased(PixInputManager inputManager)
        {
            foreach (PixInputKey key in Keys)
            {
                if (Input.GetKeyUp(ToKeyCode(key)))
                    return true;
            }
            return false;
        }
    }
}
