namespace PixelEngine
{
    /// <summary>
    /// Children in a row, left to right.
    /// </summary>
    public class HorizontalStack : StackUIElement
    {
        public HorizontalStack()
            : base(true)
        {
        }
    }
}
