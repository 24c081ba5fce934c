/*
 * Taps are hit-tested against the scene's drawable entities in game units, and named clicks are
 * polled on every input pass. The view never captures touches, so PixUI sends it a tap only when
 * no root added after it covers the point.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Example
{
    /// <summary>
    /// The whole screen of the room: a tap interacts with the entity under it, the "Website" button
    /// opens the game's website and MenuBack quits.
    /// </summary>
    public class RoomView : UIElement
    {
        public RoomView()
        {
            // Stretch in both directions so the view takes its whole layout area and every tap
            // inside it.
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // Returning false leaves other gesture types unhandled.
            if (gesture.GestureType != EPixGestureType.Tap) return false;

            PixScene scene = PixGame.Instance.Scene;
            // Walks backwards, so when entities overlap the one latest in Drawables gets the tap,
            // and only that one.
            for (int i = scene.Drawables.Count - 1; i >= 0; i--)
            {
                PixEntity entity = scene.Drawables[i] as PixEntity;
                // Reuses UILayout's half-open test: an entity at X 40 with width 24 takes x from
                // 40 up to but not including 64.
                if (entity != null && new UILayout(new Vector2(entity.X, entity.Y), entity.Width, entity.Height, 1).ContainsPoint(gesture.Position))
                {
                    entity.Interact(null);
                    return true;
                }
            }
            return false;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            // Website is reported pressed by the TextTouchButton's tap, so this fires on the
            // following input pass.
            if (inputManager.WasClicked("Website"))
            {
                PixGame.Instance.ShowWebsite();
            }
            if (inputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.GameHost.Exit();
            }
        }
    }
}
