using System;
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// An axis from two keys named as PixInputKeys, such as the arrow keys "Left" and "Right":
    /// -1 while only the negative key is held, +1 while only the positive one is, else 0.
    /// </summary>
    public class InputAxis : IInputAxis
    {
        private KeyCode negative;
        private KeyCode positive;

        public InputAxis(string negative, string positive)
        {
            this.negative = KeyMapping.ToKeyCode((PixInputKey)Enum.Parse(typeof(PixInputKey), negative));
            this.positive = KeyMapping.ToKeyCode((PixInputKey)Enum.Parse(typeof(PixInputKey), positive));
        }

        public float GetValue(PixInputManager inputManager)
        {
            return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
        }
    }
}
