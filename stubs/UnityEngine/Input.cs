// Stand-in for the Unity engine (not rebuilt): input state that a console runner or tests fill in,
// on the axes that ProjectSettings/InputManager.asset beside the program defines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        private static readonly bool[] mouseButtons = new bool[3];
        private static readonly bool[] lastMouseButtons = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> definedAxes;
        private static Touch[] touches = Array.Empty<Touch>();
        private static string[] joystickNames = Array.Empty<string>();

        // Read side: what the project calls.

        public static Vector3 mousePosition { get; set; }

        public static int touchCount => touches.Length;

        public static string[] GetJoystickNames()
        {
            return (string[])joystickNames.Clone();
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Unlike Unity, which works out the last frame itself, Down and Up here compare with
            // the state saved at the last EndFrame call, so a runner must call EndFrame once per
            // frame or a press keeps reading as Down.
            return mouseButtons[button] && !lastMouseButtons[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !mouseButtons[button] && lastMouseButtons[button];
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keys.Contains(key) && lastKeys.Contains(key);
        }

        /// <summary>Throws, as Unity does, for an axis that ProjectSettings/InputManager.asset beside the program does not define.</summary>
        public static float GetAxis(string axisName)
        {
            if (definedAxes == null)
            {
                definedAxes = new HashSet<string>();
                foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.asset")))
                {
                    string entry = line.Trim();
                    if (entry.StartsWith("m_Name:"))
                    {
                        definedAxes.Add(entry.Substring("m_Name:".Length).Trim());
                    }
                }
            }
            if (!definedAxes.Contains(axisName))
            {
                throw new ArgumentException("Input axis " + axisName + " is not set up in the Input Manager.");
            }
            // Gives exactly the value last passed to SetAxis, or 0, with none of the smoothing,
            // sensitivity or dead zone that Unity applies from the axis settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        // Runner side: a console runner and tests play Unity's part with these.

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            mouseButtons[button] = down;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = (Touch[])touches.Clone();
        }

        public static void SetJoystickNames(params string[] names)
        {
            joystickNames = (string[])names.Clone();
        }

        /// <summary>This frame's key and mouse-button state becomes last frame's; the current state is kept.</summary>
        public static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            Array.Copy(mouseButtons, lastMouseButtons, mouseButtons.Length);
        }

        public static void Reset()
        {
            keys.Clear();
            lastKeys.Clear();
            Array.Clear(mouseButtons);
            Array.Clear(lastMouseButtons);
            axes.Clear();
            touches = Array.Empty<Touch>();
            joystickNames = Array.Empty<string>();
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
