/*
 * Keys that KeyMapping.ToKeyCode turns into Unity key codes; Escape is also its fallback.
 */
namespace PixelEngine
{
    public enum PixInputKey
    {
        Enter,
        Space,
        X,
        Up,
        Down,
        Left,
        Right,
        Back,
        Escape
    }
}
