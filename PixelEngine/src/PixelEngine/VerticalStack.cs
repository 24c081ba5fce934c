namespace PixelEngine
{
    /// <summary>
    /// Children in a column, top to bottom.
    /// </summary>
    public class VerticalStack : StackUIElement
    {
        public VerticalStack()
            : base(false)
        {
        }
    }
}
