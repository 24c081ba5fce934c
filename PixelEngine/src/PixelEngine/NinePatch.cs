/*
 * Draws a resizable frame by cutting an image into a 3×3 grid: the four corners keep their size,
 * and the edges and centre stretch to fill the element's content layout. The wrapped child is
 * drawn after the frame. The corner size sets both the source cut in texels and the on-screen
 * corner size, and UpdateImage derives the middle source strip from it. UpdateContentLayout
 * rebuilds the nine source and destination pairs after the child is laid out, and DrawContents
 * draws them using the element's ID as depth.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class NinePatch : UIElementWrapper
	{
		private PixImage image;
		/// <summary>
		/// One slice per grid cell, named by row (upper, middle, lower) and column (left, middle,
		/// right); they are rebuilt on each layout pass and hold default values until the first
		/// one.
		/// </summary>
		private NinePatchRectangle ul;
		private NinePatchRectangle um;
		private NinePatchRectangle ur;
		private NinePatchRectangle ml;
		private NinePatchRectangle m;
		private NinePatchRectangle mr;
		private NinePatchRectangle ll;
		private NinePatchRectangle lm;
		private NinePatchRectangle lr;
		private int cornerTexelSize;
		/// <summary>
		/// Size of the image's centre strip in texels: the image size minus two corners.
		/// </summary>
		private int midTexelWidth;
		private int midTexelHeight;

		public PixColor Color { get; set; }

		/// <summary>
		/// Setting Image does not recompute the middle texel sizes; call UpdateImage afterwards if
		/// the new image has a different size.
		/// </summary>
		public PixImage Image { get { return image; } set { image = value; } }

		public int CornerTexelSize { get { return cornerTexelSize; } }

		public NinePatch(PixImage image)
			: this(image, image.Width / 2)
		{
		}

		public NinePatch(PixImage image, int cornerTexelSize)
		{
			this.image = image;
			this.cornerTexelSize = cornerTexelSize;

			// With no image, the strip sizes stay zero until an image is assigned and UpdateImage
			// is called.
			if (image != null)
			{
				UpdateImage();
			}

			Color = PixColor.White;
		}

		/// <summary>
		/// This keeps the corner size given to the constructor or to the last UpdateImage.
		/// </summary>
		public void UpdateImage()
		{
			UpdateImage(cornerTexelSize);
		}

		public void UpdateImage(int cornerTexelSize)
		{
			// Needs a non-null image, because it reads the image's Width and Height.
			this.cornerTexelSize = cornerTexelSize;
			midTexelWidth = image.Width - cornerTexelSize * 2;
			midTexelHeight = image.Height - cornerTexelSize * 2;
		}

		public override void UpdateContentLayout()
		{
			// The base lays out the child first; the slices below depend only on this element's
			// own content layout.
			base.UpdateContentLayout();

			if (image == null) return;

			// Example: content 50×30 at offset (10,20) with corner 4 gives midWidth 42 and
			// midHeight 22, so the right column starts at 10+4+42 = 56 and ends at 60, the right
			// edge of the layout.
			int midWidth = (int)ContentLayout.Width - cornerTexelSize * 2;
			int midHeight = (int)ContentLayout.Height - cornerTexelSize * 2;

			ul = new NinePatchRectangle
			{
				Source = new Rectangle(0, 0, cornerTexelSize, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y, cornerTexelSize, cornerTexelSize)
			};

			um = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize, 0, midTexelWidth, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize, (int)ContentLayout.Offset.Y, midWidth, cornerTexelSize)
			};

			ur = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize + midTexelWidth, 0, cornerTexelSize, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize + midWidth, (int)ContentLayout.Offset.Y, cornerTexelSize, cornerTexelSize)
			};

			ml = new NinePatchRectangle
			{
				Source = new Rectangle(0, cornerTexelSize, cornerTexelSize, midTexelHeight),
				Destination = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y + cornerTexelSize, cornerTexelSize, midHeight)
			};

			m = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize, cornerTexelSize, midTexelWidth, midTexelHeight),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize, (int)ContentLayout.Offset.Y + cornerTexelSize, midWidth, midHeight)
			};

			mr = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize + midTexelWidth, cornerTexelSize, cornerTexelSize, midTexelHeight),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize + midWidth, (int)ContentLayout.Offset.Y + cornerTexelSize, cornerTexelSize, midHeight)
			};

			ll = new NinePatchRectangle
			{
				Source = new Rectangle(0, cornerTexelSize + midTexelHeight, cornerTexelSize, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X, (int)ContentLayout.Offset.Y + cornerTexelSize + midHeight, cornerTexelSize, cornerTexelSize)
			};

			lm = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize, cornerTexelSize + midTexelHeight, midTexelWidth, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize, (int)ContentLayout.Offset.Y + cornerTexelSize + midHeight, midWidth, cornerTexelSize)
			};

			lr = new NinePatchRectangle
			{
				Source = new Rectangle(cornerTexelSize + midTexelWidth, cornerTexelSize + midTexelHeight, cornerTexelSize, cornerTexelSize),
				Destination = new Rectangle((int)ContentLayout.Offset.X + cornerTexelSize + midWidth, (int)ContentLayout.Offset.Y + cornerTexelSize + midHeight, cornerTexelSize, cornerTexelSize)
			};
		}

		protected override void DrawContents()
		{
			if (image != null)
			{
				// The element's ID serves as the draw depth for all nine slices.
				float z = ID;
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref ul.Source, ref ul.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref um.Source, ref um.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref ur.Source, ref ur.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref ml.Source, ref ml.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref m.Source, ref m.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref mr.Source, ref mr.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref ll.Source, ref ll.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref lm.Source, ref lm.Destination, Color);
				PixGame.Instance.Scene.DrawImageAbsolute(image, z, ref lr.Source, ref lr.Destination, Color);
			}

			// The child is drawn after the frame, at the child's own ID.
			base.DrawContents();
		}
	}
}
