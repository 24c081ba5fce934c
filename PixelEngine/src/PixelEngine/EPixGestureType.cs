/*
 * The kind of a PixGesture; BorderedTouchButton acts only on Tap.
 */
namespace PixelEngine
{
    public enum EPixGestureType
    {
        Tap,
        DoubleTap,
        Drag,
        Hold,
        Flick,
        Pinch
    }
}
