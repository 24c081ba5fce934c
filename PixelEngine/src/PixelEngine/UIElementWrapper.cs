/*
 * Holds a single child and insets it by four wrap margins. The desired size is the child's size
 * plus the margins, and layout hands the child this element's content layout shrunk by them, with
 * the alpha multiplied down. Input, touch, gestures and drops reach the child only while it is
 * visible. Touch and gestures the child does not consume fall back to this element's own
 * ClickAction handling.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class UIElementWrapper : UIElement
	{
		/// <summary>
		/// Margins kept between this element's content edge and the child; all of them start at
		/// zero.
		/// </summary>
		protected float leftWrapWidth = 0;
		protected float rightWrapWidth = 0;
		protected float topWrapHeight = 0;
		protected float bottomWrapHeight = 0;

		private UIElement child;

		public virtual UIElement Child { get { return child; } set { child = value; } }

		protected override void GetContentSize(out float width, out float height)
		{
			width = 0;
			height = 0;

			if (child != null)
			{
				child.GetSize(out width, out height);
			}

			width += leftWrapWidth + rightWrapWidth;
			height += topWrapHeight + bottomWrapHeight;
		}

		public override void UpdateContentLayout()
		{
			if (child != null)
			{
				// Example: content 100 wide at x 10 with a left margin of 3 and a right margin of
				// 5 gives the child a layout 92 wide at x 13.
				child.SetLayout(new UILayout(
					new Vector2(ContentLayout.Offset.X + leftWrapWidth, ContentLayout.Offset.Y + topWrapHeight),
					ContentLayout.Width - (leftWrapWidth + rightWrapWidth),
					ContentLayout.Height - (topWrapHeight + bottomWrapHeight),
					ContentLayout.Alpha * alpha));
			}
		}

		protected override void DrawContents()
		{
			if (!Visible) return;
			if (child != null) child.Draw();
		}

		public override bool HandleTouch(PixTouch touch)
		{
			if (child != null && child.Visible) // try to give touch to child
			{
				if (child.HandleTouch(touch))
				{
					return true;
				}
			}

			// give touch to us
			return base.HandleTouch(touch);
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			if (child != null && child.Visible) // try to give gesture to child
			{
				if (child.HandleGesture(gesture))
				{
					return true;
				}
			}

			// give gesture to us
			return base.HandleGesture(gesture);
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (child != null && child.Visible) child.HandleInput(inputManager);
		}

		public override UIElement AcceptsDrop(object dropObject, Vector2 dropPosition)
		{
			if (child != null && child.Visible)
			{
				return child.AcceptsDrop(dropObject, dropPosition);
			}
			return null;
		}
	}
}
