using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Lays its visible children out one after another along one axis, each in a slot of its own
    /// size along the stack and the stack's full size across it. Greedy children, and children
    /// stretched along the stack, share the room left over. An Absolute child gets the whole
    /// stack, like Left or Top, and does not move its siblings or count toward the stack's length.
    /// </summary>
    public class StackUIElement : ListUIElement
    {
        private bool horizontal;

        public StackUIElement(bool horizontal)
        {
            this.horizontal = horizontal;
        }

        private bool IsAbsolute(UIElement child)
        {
            return horizontal ? child.HorizontalAlignment == EHorizontalAlignment.Absolute : child.VerticalAlignment == EVerticalAlignment.Absolute;
        }

        private bool SharesRoom(UIElement child)
        {
            return child.Greedy || (horizontal ? child.HorizontalAlignment == EHorizontalAlignment.Stretch : child.VerticalAlignment == EVerticalAlignment.Stretch);
        }

        /// <summary>
        /// Gives the child's length along the stack and its breadth across it.
        /// </summary>
        private void GetChildSize(UIElement child, out float along, out float across)
        {
            float width, height;
            child.GetSize(out width, out height);
            along = horizontal ? width : height;
            across = horizontal ? height : width;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            float length = 0, breadth = 0;
            foreach (UIElement child in children)
            {
                if (!child.Visible) continue;
                float along, across;
                GetChildSize(child, out along, out across);
                if (!IsAbsolute(child)) length += along;
                if (across > breadth) breadth = across;
            }
            width = horizontal ? length : breadth;
            height = horizontal ? breadth : length;
        }

        public override void UpdateContentLayout()
        {
            float room = horizontal ? ContentLayout.Width : ContentLayout.Height;
            float[] lengths = new float[children.Count];
            int sharingCount = 0;
            for (int i = 0; i < children.Count; i++)
            {
                UIElement child = children[i];
                if (!child.Visible || IsAbsolute(child)) continue;
                float across;
                GetChildSize(child, out lengths[i], out across);
                room -= lengths[i];
                if (SharesRoom(child)) ++sharingCount;
            }

            float position = horizontal ? ContentLayout.Offset.X : ContentLayout.Offset.Y;
            float childAlpha = ContentLayout.Alpha * alpha;
            for (int i = 0; i < children.Count; i++)
            {
                UIElement child = children[i];
                if (!child.Visible) continue;
                if (IsAbsolute(child))
                {
                    child.SetLayout(new UILayout(ContentLayout.Offset, ContentLayout.Width, ContentLayout.Height, childAlpha));
                    continue;
                }

                float length = lengths[i];
                if (SharesRoom(child) && room > 0) length += room / sharingCount;

                if (horizontal)
                    child.SetLayout(new UILayout(new Vector2(position, ContentLayout.Offset.Y), length, ContentLayout.Height, childAlpha));
                else
                    child.SetLayout(new UILayout(new Vector2(ContentLayout.Offset.X, position), ContentLayout.Width, length, childAlpha));
                position += length;
            }
        }
    }
}
