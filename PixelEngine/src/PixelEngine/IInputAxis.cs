namespace PixelEngine
{
    /// <summary>
    /// A value from -1 to 1 for a named axis.
    /// </summary>
    public interface IInputAxis
    {
        float GetValue(PixInputManager inputManager);
    }
}
