namespace PixelEngine
{
    /// <summary>
    /// A thumbstick of the game pad.
    /// </summary>
    public enum EGamePad
    {
        Left,
        Right
    }
}
