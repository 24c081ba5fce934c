namespace PixelEngine
{
    /// <summary>
    /// One way to trigger a named action.
    /// </summary>
    public interface IInputMapping
    {
        bool IsDown(PixInputManager inputManager);
        bool WasPressed(PixInputManager inputManager);
        bool WasReleased(PixInputManager inputManager);
    }
}
