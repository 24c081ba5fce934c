/*
 * Tracks named game inputs. Each action name maps to a list of button or key mappings, and each
 * axis name maps to a list of axis sources, so several devices can drive one action. Queries check
 * a per-frame set of presses injected through AddPressed first, then each mapping in the order it
 * was added. Update must run once per frame: it swaps the current and previous injected sets,
 * empties the new current set, advances the gamepad manager and lifts the ClearPressed block.
 * UpdateUserInterface reads Unity mouse and touch input and passes raw touches and derived
 * gestures (drag, hold, flick, tap, double tap, pinch) to a PixUI, keeping per-touch state between
 * frames keyed by touch ID.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class PixInputManager
    {
        private GamePadManager gamePadManager;
        private float repeatDelay = 0f;
        private bool rumbleEnabled = true;
        
        /// <summary>
        /// Names injected through AddPressed during the current frame. Only the keys matter, since
        /// every value stored is true.
        /// </summary>
        private Dictionary<string, bool> pressed = new Dictionary<string, bool>();
        /// <summary>
        /// The previous frame's injected set. Comparing it with pressed gives the press and release
        /// edges for injected names.
        /// </summary>
        private Dictionary<string, bool> lastPressed = new Dictionary<string, bool>();
        /// <summary>
        /// Set by ClearPressed. It makes the edge queries return false and suppresses gestures
        /// routed through HandleGesture until the next Update. IsDown ignores it.
        /// </summary>
        private bool pressedCleared = false;

        private Vector2 lastTouchPosition;
        /// <summary>
        /// Last positions of the two pinch touches, used to turn each frame's positions into
        /// per-finger deltas.
        /// </summary>
        private PixMultiTouchStatus multiTouchStatus;

        /// <summary>
        /// Grows in Update and is reset by every tap. A tap that ends less than 0.25 s after the
        /// previous one counts as a double tap.
        /// </summary>
        private float secondsSinceLastTap = 0f;

        /// <summary>
        /// Computed lazily on the first call to UseControllerAsPrimaryInput and cached afterwards,
        /// as marked by haveCheckedController.
        /// </summary>
        private bool useControllerAsPrimaryInput = false;
        private bool haveCheckedController = false;

        /// <summary>
        /// Controller glyphs looked up by GetInputImage.
        /// </summary>
        private Dictionary<Buttons, PixImage> buttonImages = new Dictionary<Buttons, PixImage>();
        /// <summary>
        /// For each action name, its mappings in insertion order. The action is active if any one
        /// of them is.
        /// </summary>
        private Dictionary<string, List<IInputMapping>> inputMappings = new Dictionary<string, List<IInputMapping>>();
        /// <summary>
        /// For each axis name, its sources in insertion order. GetAxis returns the first nonzero
        /// value.
        /// </summary>
        private Dictionary<string, List<IInputAxis>> inputAxes = new Dictionary<string, List<IInputAxis>>();

        /// <summary>
        /// Gesture-tracking state per touch ID. An entry is created on Pressed and removed on
        /// Released or Invalid.
        /// </summary>
        private Dictionary<int, PixTouchStatus> touchStatus = new Dictionary<int, PixTouchStatus>();
        /// <summary>
        /// The previous frame's mouse position, used to tell a held mouse button from a dragging
        /// one.
        /// </summary>
        private Vector2 lastMousePosition;

        /// <summary>
        /// When true, UpdateUserInterface feeds the left mouse button in as a single touch.
        /// </summary>
        public static bool UseUnityMouse { get ; set ; }

        public GamePadManager GamePadManager
        {
            get { return gamePadManager; }
        }

        public bool RumbleEnabled
        {
            get { return rumbleEnabled; }
            set { rumbleEnabled = value; }
        }

        public float RepeatDelay
        {
            get { return repeatDelay; }
            set { repeatDelay = value; }
        }

        public PixInputManager()
        {
            gamePadManager = new GamePadManager();
        }

        /// <summary>
        /// Adds entries without replacing anything, so calling this twice duplicates them. The
        /// gamepad axes go in before the keyboard axes, so a nonzero stick value wins in GetAxis.
        /// Each menu action gets both a ButtonMapping and a KeyMapping; for example, MenuSelect
        /// fires on A or on Enter, Space or X.
        /// </summary>
        public void AddDefaultMappings()
        {
            AddAxis("MoveLeftRight", new GamePadAxis(EGamePad.Left, EGamePadAxis.LeftRight, true));
            AddAxis("MoveUpDown", new GamePadAxis(EGamePad.Left, EGamePadAxis.UpDown, true));
            AddAxis("LookLeftRight", new GamePadAxis(EGamePad.Right, EGamePadAxis.LeftRight));
            AddAxis("LookUpDown", new GamePadAxis(EGamePad.Right, EGamePadAxis.UpDown));
            AddAxis("MoveLeftRight", new InputAxis("Left", "Right"));
            AddAxis("MoveUpDown", new InputAxis("Down", "Up"));

            AddMapping("Interrupt", new ButtonMapping(Buttons.A, Buttons.Back, Buttons.Start));
            AddMapping("Continue", new ButtonMapping(Buttons.A));
            AddMapping("ContinueOrBack", new ButtonMapping(Buttons.A, Buttons.B));
            AddMapping("MenuSelect", new ButtonMapping(Buttons.A));
            AddMapping("MenuBack", new ButtonMapping(Buttons.B));
            AddMapping("MenuNext", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            AddMapping("MenuPrevious", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
            AddMapping("MenuRight", new ButtonMapping(Buttons.LeftThumbstickRight, Buttons.DPadRight));
            AddMapping("MenuLeft", new ButtonMapping(Buttons.LeftThumbstickLeft, Buttons.DPadLeft));
            AddMapping("MenuUp", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
            AddMapping("MenuDown", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            AddMapping("MenuSelect", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X));
            AddMapping("MenuNext", new KeyMapping(PixInputKey.Down));
            AddMapping("MenuPrevious", new KeyMapping(PixInputKey.Up));
            AddMapping("MenuRight", new KeyMapping(PixInputKey.Right));
            AddMapping("MenuLeft", new KeyMapping(PixInputKey.Left));
            AddMapping("MenuUp", new KeyMapping(PixInputKey.Up));
            AddMapping("MenuDown", new KeyMapping(PixInputKey.Down));
            AddMapping("MenuBack", new KeyMapping(PixInputKey.Back, PixInputKey.Escape));
            AddMapping("Interrupt", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X, PixInputKey.Escape));
            AddMapping("Continue", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X));
            AddMapping("ContinueOrBack", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X, PixInputKey.Back, PixInputKey.Escape));
        }

        /// <summary>
        /// Creates the list on first use. Repeated names add to the list instead of replacing it.
        /// </summary>
        public void AddMapping(string name, IInputMapping mapping)
        {
            if (!inputMappings.ContainsKey(name))
            {
                inputMappings[name] = new List<IInputMapping>();
            }
            inputMappings[name].Add(mapping);
        }

        /// <summary>
        /// Becomes true as soon as any mapping is added under the name. Names only injected through
        /// AddPressed do not count.
        /// </summary>
        public bool MappingExists(string name)
        {
            return inputMappings.ContainsKey(name);
        }

        /// <summary>
        /// The order of calls matters, because GetAxis stops at the first source that returns a
        /// nonzero value.
        /// </summary>
        public void AddAxis(string name, IInputAxis axis)
        {
            if (!inputAxes.ContainsKey(name))
            {
                inputAxes[name] = new List<IInputAxis>();
            }
            inputAxes[name].Add(axis);
        }

        public void SetButtonImage(Buttons button, PixImage image)
        {
            buttonImages[button] = image;
        }

        /// <summary>
        /// Looks only at the first mapping for the name and only at that mapping's first button. If
        /// the first mapping is a key mapping, the result is null even when a later button mapping
        /// exists. With the defaults, MenuNext resolves to the image set for LeftThumbstickDown.
        /// </summary>
        public PixImage GetInputImage(string input)
        {
            if(!inputMappings.ContainsKey(input))
                return null;
            ButtonMapping mapping = inputMappings[input][0] as ButtonMapping;
            if(mapping == null)
                return null;
            if(!buttonImages.ContainsKey(mapping.Buttons[0]))
                return null;
            return buttonImages[mapping.Buttons[0]];
        }

        /// <summary>
        /// True if the name was injected this frame or if any mapping reports down. This is not
        /// blocked by ClearPressed.
        /// </summary>
        public bool IsDown(string name)
        {
            if (pressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name))
            {
                foreach (IInputMapping map in inputMappings[name])
                {
                    if (map.IsDown(this))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An injected name counts only on the frame it first appears: it is in pressed but was not
        /// in lastPressed.
        /// </summary>
        public bool WasPressed(string name)
        {
            if (pressedCleared)
                return false;

            if (pressed.ContainsKey(name) && !lastPressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name))
            {
                foreach (IInputMapping map in inputMappings[name])
                {
                    if (map.WasPressed(this))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An injected name counts on the first frame it is missing after being present in the
        /// previous frame.
        /// </summary>
        public bool WasReleased(string name)
        {
            if (pressedCleared)
                return false;

            if (!pressed.ContainsKey(name) && lastPressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name))
            {
                foreach (IInputMapping map in inputMappings[name])
                {
                    if (map.WasReleased(this))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For injected names this reports the release edge, as WasReleased does. For mappings it
        /// defers to each mapping's WasPressed.
        /// </summary>
        public bool WasClicked(string name)
        {
            if (pressedCleared)
                return false;

            if (!pressed.ContainsKey(name) && lastPressed.ContainsKey(name))
                return true;

            if (inputMappings.ContainsKey(name))
            {
                foreach (IInputMapping map in inputMappings[name])
                {
                    if (map.WasPressed(this))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unknown names give 0. For MoveLeftRight, a centred stick returns 0, so the keyboard
        /// InputAxis added after it supplies the value.
        /// </summary>
        public float GetAxis(string name)
        {
            if (!inputAxes.ContainsKey(name))
                return 0f;

            foreach (IInputAxis axis in inputAxes[name])
            {
                float val = axis.GetValue(this);
                if (val != 0)
                    return val;
            }
            return 0f;
        }

        public bool UseControllerAsPrimaryInput()
        {
            if (!haveCheckedController)
            {
                // Unity's joystick list is read only once, so a controller connected later does
                // not change the cached answer.
                useControllerAsPrimaryInput = UnityEngine.Input.GetJoystickNames().Length > 0;
                haveCheckedController = true;
            }
            return useControllerAsPrimaryInput;
        }

        public bool GetInitialInput()
        {
            return GetInitialInput(true, true);
        }

        /// <summary>
        /// Reports whether the Interrupt action fired, subject to the same ClearPressed block as
        /// the other edge queries.
        /// </summary>
        public bool GetInitialInput(bool needInitialPress, bool assignPlayer)
        {
            if (pressedCleared)
                return false;

            return WasClicked("Interrupt");
        }

        public void AddVibration(float leftMotor, float rightMotor, float durationSeconds)
        {
            //unneeded
        }

        public void SetVibration(float leftMotor, float rightMotor)
        {
            //unneeded
        }

        /// <summary>
        /// An injected press lasts only until the next Update, so a caller must re-add it every
        /// frame to hold it down. For example, AddPressed("Continue") in frame 1 makes WasPressed
        /// true; if it is not re-added in frame 2, WasReleased becomes true.
        /// </summary>
        public void AddPressed(string key)
        {
            pressed[key] = true;
        }

        /// <summary>
        /// Blocks edge queries and the gestures routed through HandleGesture for the rest of this
        /// frame.
        /// </summary>
        public void ClearPressed()
        {
            pressedCleared = true;
        }

        /// <summary>
        /// The swap reuses the two dictionaries instead of allocating new ones. Clearing after the
        /// swap empties the set that held the frame before last, so the just-finished frame becomes
        /// lastPressed.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            secondsSinceLastTap += secondsElapsed;
            Dictionary<string, bool> temp = lastPressed;
            lastPressed = pressed;
            pressed = temp;
            pressed.Clear();
            gamePadManager.Update(secondsElapsed);
            pressedCleared = false;
        }

        /// <summary>
        /// Clearing touchStatus first means a finger that joins a pinch cannot later finish as a
        /// tap or flick. Ordering the touches by ID keeps touch1 and touch2 on the same fingers
        /// across frames, so each delta compares one finger with itself.
        /// </summary>
        private void HandleMultiTouch(PixUI userInterface, PixTouch touch1, PixTouch touch2)
        {
            //Clear out any pending touches
            touchStatus.Clear();

            //Swap touches if necessary so touch1 has smaller ID
            if(touch1.TouchID > touch2.TouchID)
            {
                PixTouch swap = touch1;
                touch1 = touch2;
                touch2 = swap;
            }

            //Update touch positions
            if(touch1.TouchState == EPixTouchState.Pressed)
            {
                // Seeding the position on Pressed keeps the first pinch delta from measuring
                // against a stale position.
                multiTouchStatus.LastPosition = touch1.Position;
            }
            if(touch2.TouchState == EPixTouchState.Pressed)
            {
                multiTouchStatus.LastPosition2 = touch2.Position;
            }

            //Send HandleGesture if user is pinching/screening
            if(touch1.TouchState == EPixTouchState.Moved && touch2.TouchState == EPixTouchState.Moved)
            {
                // Pinches go straight to the UI rather than through HandleGesture, so ClearPressed
                // does not suppress them.
                userInterface.HandleGesture(new PixGesture
                {
                    GestureType = EPixGestureType.Pinch,
                    Position = touch1.Position,
                    Delta = touch1.Position - multiTouchStatus.LastPosition,
                    TouchID = touch1.TouchID,
                    Position2 = touch2.Position,
                    Delta2 = touch2.Position - multiTouchStatus.LastPosition2,
                    TouchID2 = touch2.TouchID
                });
            }

            //Update positions for next pass
            multiTouchStatus.LastPosition = touch1.Position;
            // Both positions are stored every frame, so each pinch delta spans a single frame.
            multiTouchStatus.LastPosition2 = touch2.Position;
        }

        /// <summary>
        /// Handle an incoming touch
        /// </summary>
        /// <param name="pixTouch">Pixel engine touch type</param>
        private void HandleTouch(PixUI userInterface, PixTouch pixTouch)
        {
            //Check whether this touch is new or existing
            userInterface.HandleTouch(pixTouch);
            // Every event reaches the UI raw before any gesture analysis. A touch first seen in a
            // state other than Pressed gets no entry, so it never produces gestures.
            if(touchStatus.ContainsKey(pixTouch.TouchID))
            {
                //Update last seen time
                PixTouchStatus current = touchStatus[pixTouch.TouchID];
                // TotalSecondsElapsed adds up the frame times since the press, which the hold and
                // tap timing tests use.
                current.LastSecondsElapsed = PixGame.Instance.SecondsElapsed;
                current.TotalSecondsElapsed += current.LastSecondsElapsed;
                ++current.NumSamples;

                //Compute velocity periodically after first sample
                if(current.NumSamples % 4 == 0 || pixTouch.TouchState == EPixTouchState.Released && current.NumSamples < 4)
                {
                    // An unchanged position keeps the earlier velocity instead of replacing it
                    // with zero.
                    if(pixTouch.Position != current.PositionOfLastVelocitySample)
                    {
                        // Gives pixels per second over the time since the last sample, this
                        // frame included. For example, (40,0) moved over 0.08 s gives (500,0).
                        current.Velocity = (pixTouch.Position - current.PositionOfLastVelocitySample) / (current.SecondsSinceLastVelocitySample + current.LastSecondsElapsed);
                        current.PositionOfLastVelocitySample = pixTouch.Position;
                        current.SecondsSinceLastVelocitySample = 0f;
                    }
                }
                else
                {
                    // Time between samples builds up here, so the next velocity covers the whole
                    // interval.
                    current.SecondsSinceLastVelocitySample += current.LastSecondsElapsed;
                }

                //Compute distance moved from origin
                float distMoved = Vector2.Distance(current.StartPosition, pixTouch.Position);
                if(pixTouch.TouchState == EPixTouchState.Moved)
                {
                    //handle weird case where no touch movement occured
                    if(pixTouch.Position == current.LastPosition)
                    {
                        // A Moved event with no change in position is treated as Held, so it can
                        // count toward a long press instead of sending a zero-length drag.
                        pixTouch.TouchState = EPixTouchState.Held;
                    }
                }
                //Fire appropriate gestures
                switch(pixTouch.TouchState)
                {
                    case EPixTouchState.Moved:
                        //Drag gesture
                        current.LastDelta = pixTouch.Position - current.LastPosition;
                        HandleGesture(userInterface, new PixGesture
                        {
                            GestureType = EPixGestureType.Drag,
                            TouchID = pixTouch.TouchID,
                            Position = pixTouch.Position,
                            Delta = current.LastDelta
                        });
                        //Update touch info
                        current.LastPosition = pixTouch.Position;
                        // Once the touch gets 30 units from its start, Moved stays true and the
                        // hold gesture can no longer fire.
                        if(distMoved >= 30)
                        {
                            current.Moved = true;
                        }
                        touchStatus[pixTouch.TouchID] = current;
                        break;
                    case EPixTouchState.Held:
                        //Long press gesture
                        if(!current.Moved && current.TotalSecondsElapsed > 1f)
                        {
                            HandleGesture(userInterface, new PixGesture
                            {
                                GestureType = EPixGestureType.Hold,
                                TouchID = pixTouch.TouchID,
                                Position = current.StartPosition
                            });
                            current.Moved = true;
                        }
                        touchStatus[pixTouch.TouchID] = current;
                        break;
                    case EPixTouchState.Released:
                        // Above 100 units the release is a flick carrying the last sampled
                        // velocity. Below 30 units and under 0.25 s it is a tap. A release between
                        // 30 and 100 units fires nothing.
                        if(distMoved > 100f)
                        {
                            //Flick gesture
                            HandleGesture(userInterface, new PixGesture
                            {
                                GestureType = EPixGestureType.Flick,
                                TouchID = pixTouch.TouchID,
                                Position = current.StartPosition,
                                Delta = current.Velocity
                            });
                        }
                        else if(distMoved < 30f && current.TotalSecondsElapsed < 0.25f)
                        {
                            // For example, a release after 0.1 s and 10 units, when the previous
                            // tap was 0.2 s ago, gives a DoubleTap.
                            if(secondsSinceLastTap < 0.25f)
                            {
                                //Double tap gesture
                                HandleGesture(userInterface, new PixGesture
                                {
                                    GestureType = EPixGestureType.DoubleTap,
                                    TouchID = pixTouch.TouchID,
                                    Position = current.StartPosition
                                });
                            }
                            else
                            {
                                //Tap gesture
                                HandleGesture(userInterface, new PixGesture
                                {
                                    GestureType = EPixGestureType.Tap,
                                    TouchID = pixTouch.TouchID,
                                    Position = current.StartPosition
                                });
                            }
                            // The timer is reset after double taps too, so a third quick tap also
                            // counts as a double tap.
                            secondsSinceLastTap = 0f;
                        }
                        //Destroy existing state
                        touchStatus.Remove(pixTouch.TouchID);
                        break;
                    case EPixTouchState.Invalid:
                        //Destroy existing state
                        touchStatus.Remove(pixTouch.TouchID);
                        break;
                }
            }
            else
            {
                //Create new state
                if(pixTouch.TouchState == EPixTouchState.Pressed)
                {
                    // The velocity baseline starts at the press point, so the first velocity
                    // sample measures from there.
                    touchStatus[pixTouch.TouchID] = new PixTouchStatus
                    {
                        StartPosition = pixTouch.Position,
                        LastPosition = pixTouch.Position,
                        PositionOfLastVelocitySample = pixTouch.Position
                    };
                }
            }
        }

        /// <summary>
        /// Handle a touch-based gesture
        /// </summary>
        private void HandleGesture(PixUI userInterface, PixGesture gesture)
        {
            //Ignore gestures when a button was clicked
            if (pressedCleared)
                return;

            userInterface.HandleGesture(gesture);
        }

        public void UpdateUserInterface(PixUI userInterface)
        {
            //Handle mouse input through unity
            if (UseUnityMouse)
            {
                // Unity mouse coordinates start at the bottom-left in pixels. Dividing by
                // ScreenScale converts them to game units, and subtracting from ScreenHeight flips
                // y. With scale 2 and a screen height of 240, a mouse at (100, 300) becomes (50,
                // 90). Mouse touches leave TouchID at its default, so they all share one ID.
                Vector2 mousePosition = new Vector2(UnityEngine.Input.mousePosition.x / PixGameBase.ScreenScale, PixGame.Instance.ScreenHeight - (UnityEngine.Input.mousePosition.y / PixGameBase.ScreenScale));
                if(UnityEngine.Input.GetMouseButtonDown(0))
                {
                    HandleTouch(userInterface, new PixTouch { Position = mousePosition, TouchState = EPixTouchState.Pressed });
                }
                else if(UnityEngine.Input.GetMouseButtonUp(0))
                {
                    HandleTouch(userInterface, new PixTouch { Position = mousePosition, TouchState = EPixTouchState.Released });
                }
                else if(UnityEngine.Input.GetMouseButton(0))
                {
                    // A held button counts as Held if the position is unchanged since the previous
                    // frame, and as Moved otherwise.
                    if(Vector2.Distance(mousePosition, lastMousePosition) == 0f)
                    {
                        HandleTouch(userInterface, new PixTouch { Position = mousePosition, TouchState = EPixTouchState.Held });
                    }
                    else
                    {
                        HandleTouch(userInterface, new PixTouch { Position = mousePosition, TouchState = EPixTouchState.Moved });
                    }
                }
                lastMousePosition = mousePosition;
            }
            // Exactly two touches go only to pinch handling and skip per-touch gestures. Any other
            // count goes through HandleTouch one touch at a time, after any mouse input above.
            if (UnityEngine.Input.touchCount == 2)
            {
                HandleMultiTouch(userInterface, PixTouch.FromUnityTouch(UnityEngine.Input.GetTouch(0)), PixTouch.FromUnityTouch(UnityEngine.Input.GetTouch(1)));
                return;
            }
            for (int i = 0; i < UnityEngine.Input.touchCount; ++i)
            {
                PixTouch pixTouch = PixTouch.FromUnityTouch(UnityEngine.Input.GetTouch(i));
                HandleTouch(userInterface, pixTouch);
            }
        }
    }
}
