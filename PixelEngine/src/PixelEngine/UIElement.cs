using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Base element: SetLayout takes the parent's area and works out ContentLayout from size,
	/// padding and alignment.
	/// </summary>
	public class UIElement
	{
		protected static int CurrentID = 2; // 1 is reserved for dialog fading background

		/// <summary>
		/// ID is also used as the draw depth of the background and of NinePatch frames, so it
		/// follows creation order.
		/// </summary>
		protected int ID;

		private int capturedTouchID;

		protected EHorizontalAlignment horizontalAlignment = EHorizontalAlignment.Left;

		public EHorizontalAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set { horizontalAlignment = value; }
		}

		protected EVerticalAlignment verticalAlignment = EVerticalAlignment.Top;

		public EVerticalAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; }
		}

		protected float horizontalPadding = 0;

		public float HorizontalPadding
		{
			get { return horizontalPadding; }
			set { horizontalPadding = value; }
		}
		protected float verticalPadding = 0;

		public float VerticalPadding
		{
			get { return verticalPadding; }
			set { verticalPadding = value; }
		}

		protected bool greedy = false;

		public bool Greedy
		{
			get { return greedy; }
			set { greedy = value; }
		}

		public Action<UIElement> ClickAction { get; set; }
		
		protected object tag; 
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		protected float width = 0;
		public float Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		protected float height = 0;
		public float Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		protected float alpha = 1.0f;

		public virtual float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		protected PixColor backgroundColor = PixColor.Transparent;

		public PixColor BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; }
		}

		private UILayout layout = new UILayout(Vector2.Zero, 0, 0, 1);
		public UILayout Layout { get { return layout; } }

		protected UILayout contentLayout = new UILayout(Vector2.Zero, 0, 0, 1);
		public UILayout ContentLayout { get { return contentLayout; } }

		protected bool visible = true;
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// VisibilityChanged fires only on a real change, never when the same value is set
				// again.
				if (visible != value)
				{
					visible = value;
					VisibilityChanged();
				}
			}
		}

		/// <summary>
		/// CurrentID is static and shared by every element, so each ID is unique and grows with
		/// creation order.
		/// </summary>
		public UIElement()
		{
			// generate ID
			ID = CurrentID++;
		}

		public virtual void VisibilityChanged()
		{

		}

		/// <summary>
		/// The second pass uses the same parent layout. It runs whenever Width or Height is left at
		/// 0.
		/// </summary>
		public void SetLayout(UILayout layout)
		{
			this.layout = layout;
			if (DoLayout()) // if this element is stretching to fit
				// then run DoLayout a second time
				DoLayout();
		}

		/// <summary>
		/// Performs the layout using the layout already given to this element
		/// </summary>
		/// <returns>Returns whether this element wants to perform the DoLayout method a second time. Normally should be false.</returns>
		private bool DoLayout()
		{
			// A hidden element keeps its old ContentLayout and does not lay out its children.
			if (!visible) return false;
			contentLayout.Alpha = layout.Alpha;

			// figure out our desired layout
			GetContentSize(out contentLayout.Width, out contentLayout.Height);

			bool secondPass = width == 0 || height == 0;

			// An explicit size replaces the content size, less padding on both sides. For example,
			// width 100 with padding 5 gives 90.
			if (width != 0)
				contentLayout.Width = width - horizontalPadding * 2;
			if (height != 0)
				contentLayout.Height = height - verticalPadding * 2;

			if (contentLayout.Width == 0) // if the width isn't set we fullfil our parent
			{
				contentLayout.Width = layout.Width - horizontalPadding * 2;
			}
			if (contentLayout.Height == 0)
			{
				contentLayout.Height = layout.Height - verticalPadding * 2;
			}

			// now we apply our alignment modes
			switch (horizontalAlignment)
			{
				case EHorizontalAlignment.Left:
					contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
					break;
				case EHorizontalAlignment.Right:
					// For example, a parent at 0 with width 100, padding 5 and content 40 gives an
					// offset of 55.
					contentLayout.Offset.X = layout.Offset.X + layout.Width - horizontalPadding - contentLayout.Width;
					break;
				case EHorizontalAlignment.Center:
					// The padding is added and then subtracted, so centring ignores it. For
					// example, parent 100 and content 40 give 30.
					contentLayout.Offset.X = layout.Offset.X + horizontalPadding + (layout.Width / 2) - (contentLayout.Width / 2) - horizontalPadding;
					break;
				// Stretch replaces any explicit or content width with the parent's width.
				case EHorizontalAlignment.Stretch:
					contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
					contentLayout.Width = layout.Width - horizontalPadding * 2;
					break;
				case EHorizontalAlignment.Absolute:
					// this seems like the exact same thing as Left but it influences our parent's layout
					contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
					// Padding is taken off only once, so the content runs from the padding to the
					// parent's right edge.
					contentLayout.Width = layout.Width - horizontalPadding;
					break;
			}

			switch (verticalAlignment)
			{
				case EVerticalAlignment.Top:
					contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
					break;
				case EVerticalAlignment.Bottom:
					contentLayout.Offset.Y = layout.Offset.Y + layout.Height - verticalPadding - contentLayout.Height;
					break;
				case EVerticalAlignment.Center:
					contentLayout.Offset.Y = layout.Offset.Y + verticalPadding + (layout.Height / 2) - (contentLayout.Height / 2) - verticalPadding;
					break;
				case EVerticalAlignment.Stretch:
					contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
					contentLayout.Height = layout.Height - verticalPadding * 2;
					break;
				case EVerticalAlignment.Absolute:
					contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
					contentLayout.Height = layout.Height - verticalPadding;
					break;
			}

			UpdateContentLayout();
			return secondPass;
		}

		public void Draw()
		{
			if (!visible) return;
			// Draw uses the last SetLayout result, so layout must run first.
			if (backgroundColor.A > 0)
			{
				// The background grows by the padding on every side, so it covers the padded area
				// and not just the content.
				var p = contentLayout.Offset - new Vector2(horizontalPadding, verticalPadding);
				var rect = new Rectangle(0, 0, (int)(contentLayout.Width + horizontalPadding * 2), (int)(contentLayout.Height + verticalPadding * 2));
				// The alpha values multiply. For example, A 200 with layout alpha 0.5 and Alpha 1
				// gives 100.
				PixGame.Instance.Scene.DrawImageAbsolute(
					PixGame.Instance.SingleWhitePixelImage,
					p.X,
					p.Y,
					ID, // Needs to stay in front of dialog wrapper but in back of all other UI elements
					ref rect,
					FadedColor(backgroundColor),
					1);
			}

			DrawContents();
		}

		/// <summary>
		/// The colour with its alpha multiplied by the layout's alpha and this element's Alpha.
		/// </summary>
		protected PixColor FadedColor(PixColor color)
		{
			return new PixColor(color.R, color.G, color.B, (int)(color.A * ContentLayout.Alpha * Alpha));
		}

		/// <summary>
		/// Calls GetContentSize, but accounts for an optional override by settings Width and Height
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public void GetSize(out float width, out float height)
		{
			GetContentSize(out width, out height);
			if (this.width != 0) width = this.width; else width += horizontalPadding * 2;
			if (this.height != 0) height = this.height; else height += verticalPadding * 2;
		}

		public virtual void UpdateContentLayout()
		{
		}

		/// <summary>
		/// Returns desired size of content, to be overridden by child classes.
		/// Do not call directly, call GetSize() instead
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		protected virtual void GetContentSize(out float width, out float height)
		{
			width = 0;
			height = 0;
		}

		protected virtual void DrawContents()
		{
		}

		public virtual void HandleInput(PixInputManager inputManager)
		{
		}

		/// <summary>
		/// Only Tap is handled. Returning true marks the gesture as used, and containers stop
		/// passing it on.
		/// </summary>
		public virtual bool HandleGesture(PixGesture gesture)
		{
			switch (gesture.GestureType)
			{
				case EPixGestureType.Tap:
					if (ClickAction != null)
					{
						ClickAction(this);
						return true;
					}
					break;
				default:
					break;
			}

			return false;
		}

		/// <summary>
		/// The touch is claimed whenever ClickAction is set, but the action runs only on the Tap
		/// gesture.
		/// </summary>
		public virtual bool HandleTouch(PixTouch touch)
		{
			if (ClickAction != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The ID is stored so that ReleaseTouch releases the touch captured last.
		/// </summary>
		protected void CaptureTouch(int touchID)
		{
			capturedTouchID = touchID;
			PixGame.Instance.UserInterface.CaptureTouch(touchID, this);
		}

		protected void ReleaseTouch()
		{
			PixGame.Instance.UserInterface.ReleaseTouch(capturedTouchID, this);
		}

		protected void BeginDrag(int touchID, object obj, PixImage image, float imageXOffset, float imageYOffset)
		{
			PixGame.Instance.UserInterface.BeginDrag(this, touchID, obj, image, imageXOffset, imageYOffset);
		}

		/// <summary>
		/// Null means no drop target. Containers return the descendant that accepts the drop.
		/// </summary>
		public virtual UIElement AcceptsDrop(object dropObject, Vector2 dropPosition)
		{
			return null;
		}

		public virtual void HandleDrop(object dropObject)
		{
		}

		public virtual void HandleDragCompleted(object dropObject)
		{
		}

		public virtual void HandleDragCancelled(object dropObject)
		{
		}
	}
}
