// Stand-in for the Unity engine (not rebuilt): the keys and joystick buttons the project reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        Escape,
        Space,
        X,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton4,
        JoystickButton5,
        JoystickButton6,
        JoystickButton7,
        JoystickButton8,
        JoystickButton9,
    }
}
