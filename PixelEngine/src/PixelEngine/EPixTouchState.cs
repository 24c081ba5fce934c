/*
 * States a touch can be in, valued 0 for Pressed through 4 for Invalid.
 */
namespace PixelEngine
{
    public enum EPixTouchState
    {
        Pressed,
        Moved,
        Held,
        Released,
        Invalid
    }
}
