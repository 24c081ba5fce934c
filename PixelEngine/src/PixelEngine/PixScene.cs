using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Holds the game's drawables and passes draws on to the host. The scene has no camera of its
    /// own, so scene and screen coordinates are the same; Absolute draws are the UI's.
    /// </summary>
    public class PixScene
    {
        private List<PixDrawable> drawables = new List<PixDrawable>();

        public List<PixDrawable> Drawables { get { return drawables; } }

        public void Add(PixDrawable drawable)
        {
            drawable.Scene = this;
            drawables.Add(drawable);
        }

        public void Remove(PixDrawable drawable)
        {
            drawables.Remove(drawable);
        }

        /// <summary>
        /// A drawable may add or remove drawables while it updates, so a copy is walked.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            foreach (PixDrawable drawable in drawables.ToArray())
            {
                drawable.Update(secondsElapsed);
            }
        }

        public void Draw()
        {
            foreach (PixDrawable drawable in drawables)
            {
                drawable.Draw();
            }
        }

        public void DrawImage(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            PixGame.Instance.GameHost.DrawImage(image, depth, ref srcRect, ref destRect, color);
        }

        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect, PixColor color)
        {
            PixGame.Instance.GameHost.DrawImage(image, depth, ref srcRect, ref destRect, color);
        }

        public void DrawImageAbsolute(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
        {
            PixGame.Instance.GameHost.DrawImage(image, x, y, depth, ref srcRect, color, scale);
        }

        public void DrawTextAbsolute(StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
        {
            PixGame.Instance.GameHost.DrawText(text, font, x, y, depth, color, scale);
        }
    }
}
