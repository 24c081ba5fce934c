/*
 * Draws an image as a stretchable nine-slice box for a scene drawable: the corner size is fixed at
 * half the image width, and Update rebuilds the nine source and destination rectangles from the
 * current X, Y, Width and Height. Draw sends the nine slices to the scene at the drawable's Depth
 * and Color, so Update must run before Draw for the rectangles to be current; until the first
 * Update they hold default values.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class NinePatchDrawable : PixDrawable
	{
		/// <summary>
		/// One slice per cell of the 3×3 grid, replaced on every Update.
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
		private int midTexelWidth;
		private int midTexelHeight;
		private int cornerTexelSize;

		/// <summary>
		/// Set only in the constructor.
		/// </summary>
		public int CornerTexelSize { get { return cornerTexelSize; } private set { cornerTexelSize = value; } }

		public NinePatchDrawable(PixImage image)
		{
			Image = image;
			// Half the width serves as the corner for both axes: a 9×12 image gives corner 4 and a
			// middle strip 1 texel wide and 4 texels tall.
			CornerTexelSize = image.Width / 2;
			midTexelWidth = image.Width - CornerTexelSize * 2;
			midTexelHeight = image.Height - CornerTexelSize * 2;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Example: Width 40 and Height 20 at (100,50) with corner 4 give midWidth 32 and
			// midHeight 12; the right column starts at x 136 and the bottom row at y 66.
			int midWidth = (int)Width - CornerTexelSize * 2;
			int midHeight = (int)Height - CornerTexelSize * 2;

			ul = new NinePatchRectangle
			{
				Source = new Rectangle(0, 0, CornerTexelSize, CornerTexelSize),
				Destination = new Rectangle((int)X, (int)Y, CornerTexelSize, CornerTexelSize)
			};

			um = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize, 0, midTexelWidth, CornerTexelSize),
				Destination = new Rectangle((int)X + CornerTexelSize, (int)Y, midWidth, CornerTexelSize)
			};

			ur = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize + midTexelWidth, 0, CornerTexelSize, CornerTexelSize),
				Destination = new Rectangle((int)X + CornerTexelSize + midWidth, (int)Y, CornerTexelSize, CornerTexelSize)
			};

			ml = new NinePatchRectangle
			{
				Source = new Rectangle(0, CornerTexelSize, CornerTexelSize, midTexelHeight),
				Destination = new Rectangle((int)X, (int)Y + CornerTexelSize, CornerTexelSize, midHeight)
			};

			m = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize, CornerTexelSize, midTexelWidth, midTexelHeight),
				Destination = new Rectangle((int)X + CornerTexelSize, (int)Y + CornerTexelSize, midWidth, midHeight)
			};

			mr = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize + midTexelWidth, CornerTexelSize, CornerTexelSize, midTexelHeight),
				Destination = new Rectangle((int)X + CornerTexelSize + midWidth, (int)Y + CornerTexelSize, CornerTexelSize, midHeight)
			};

			ll = new NinePatchRectangle
			{
				Source = new Rectangle(0, CornerTexelSize + midTexelHeight, CornerTexelSize, CornerTexelSize),
				Destination = new Rectangle((int)X, (int)Y + CornerTexelSize + midHeight, CornerTexelSize, CornerTexelSize)
			};

			lm = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize, CornerTexelSize + midTexelHeight, midTexelWidth, CornerTexelSize),
				Destination = new Rectangle((int)X + CornerTexelSize, (int)Y + CornerTexelSize + midHeight, midWidth, CornerTexelSize)
			};

			lr = new NinePatchRectangle
			{
				Source = new Rectangle(CornerTexelSize + midTexelWidth, CornerTexelSize + midTexelHeight, CornerTexelSize, CornerTexelSize),
				Destination = new Rectangle((int)X + CornerTexelSize + midWidth, (int)Y + CornerTexelSize + midHeight, CornerTexelSize, CornerTexelSize)
			};
		}

		public override void Draw()
		{
			// Draws through Scene.DrawImage at Depth, whereas NinePatch uses DrawImageAbsolute at
			// the element ID.
			Scene.DrawImage(Image, Depth, ref ul.Source, ref ul.Destination, Color);
			Scene.DrawImage(Image, Depth, ref um.Source, ref um.Destination, Color);
			Scene.DrawImage(Image, Depth, ref ur.Source, ref ur.Destination, Color);
			Scene.DrawImage(Image, Depth, ref ml.Source, ref ml.Destination, Color);
			Scene.DrawImage(Image, Depth, ref m.Source, ref m.Destination, Color);
			Scene.DrawImage(Image, Depth, ref mr.Source, ref mr.Destination, Color);
			Scene.DrawImage(Image, Depth, ref ll.Source, ref ll.Destination, Color);
			Scene.DrawImage(Image, Depth, ref lm.Source, ref lm.Destination, Color);
			Scene.DrawImage(Image, Depth, ref lr.Source, ref lr.Destination, Color);
		}
	}
}
