namespace PixelEngine
{
    /// <summary>
    /// Receives the text the player typed, with the userData given when the keyboard was asked for.
    /// </summary>
    public delegate void KeyboardInputCallback(string text, object userData);
}
