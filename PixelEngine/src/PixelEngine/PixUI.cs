/*
 * Roots are laid out lazily: Add and Remove set NeedLayoutUpdate, and Draw calls UpdateLayout
 * before drawing, so a change shows on the next frame. HandleTouch records every touch position,
 * and BeginDrag starts the drag image there. The drag state then lives in the drag fields until
 * the dragging touch is released. Captured touches bypass hit testing entirely.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// The root elements of one game state, each laid out over the whole screen. Keys go to the
    /// visible roots from the topmost (last added) down. Touches and gestures go to the element
    /// that captured the touch, else to the topmost visible root under the point.
    /// </summary>
    public class PixUI
    {
        /// <summary>
        /// Drawn in front of every element, whose depths are their IDs.
        /// </summary>
        private const float DragImageDepth = 100000f;

        /// <summary>
        /// List order is draw order, and walking it backwards gives hit-test priority, so the last
        /// root added is drawn last and tested first.
        /// </summary>
        private List<UIElement> elements = new List<UIElement>();
        /// <summary>
        /// Maps a touch ID to the element holding it. A later CaptureTouch for the same ID replaces
        /// the holder.
        /// </summary>
        private Dictionary<int, UIElement> capturedTouches = new Dictionary<int, UIElement>();

        /// <summary>
        /// Non-null while a drag is in progress; HandleTouch and Draw both test it.
        /// </summary>
        private UIElement dragSource;
        private int dragTouchID;
        private object dragObject;
        private PixImage dragImage;
        private Vector2 dragImageOffset;
        private Vector2 dragPosition;
        /// <summary>
        /// The position of the latest touch of any ID, so a BeginDrag called from an element's
        /// HandleTouch starts the image under that touch.
        /// </summary>
        private Vector2 lastTouchPosition;

        public bool NeedLayoutUpdate { get; set; }

        public List<UIElement> Elements { get { return elements; } }

        public PixUI()
        {
            NeedLayoutUpdate = true;
        }

        public void Add(UIElement element)
        {
            elements.Add(element);
            NeedLayoutUpdate = true;
        }

        public void Remove(UIElement element)
        {
            elements.Remove(element);
            NeedLayoutUpdate = true;
        }

        public void UpdateLayout()
        {
            if (!NeedLayoutUpdate) return;
            NeedLayoutUpdate = false;
            foreach (UIElement element in elements)
            {
                // The screen size is read only here, so a new screen size takes effect only once
                // NeedLayoutUpdate is set again.
                element.SetLayout(new UILayout(Vector2.Zero, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight, 1));
            }
        }

        public void Draw()
        {
            UpdateLayout();
            foreach (UIElement element in elements)
            {
                element.Draw();
            }

            if (dragSource != null && dragImage != null)
            {
                Rectangle source = new Rectangle(0, 0, dragImage.Width, dragImage.Height);
                // The offset point of the image sits under the finger: an offset of (8,4) with the
                // touch at (100,50) puts the image's top-left at (92,46).
                PixGame.Instance.Scene.DrawImageAbsolute(dragImage, dragPosition.X - dragImageOffset.X, dragPosition.Y - dragImageOffset.Y, DragImageDepth, ref source, PixColor.White, 1);
            }
        }

        public void HandleInput(PixInputManager inputManager)
        {
            // Iterates over a copy, so a root's HandleInput can add or remove roots without
            // breaking the loop.
            UIElement[] roots = elements.ToArray();
            for (int i = roots.Length - 1; i >= 0; i--)
            {
                if (roots[i].Visible)
                    roots[i].HandleInput(inputManager);
            }
        }

        /// <summary>
        /// The touch that carries a drag moves the drag image, and its release drops it.
        /// </summary>
        public void HandleTouch(PixTouch touch)
        {
            lastTouchPosition = touch.Position;
            // Touches with other IDs keep their normal routing during a drag.
            if (dragSource != null && touch.TouchID == dragTouchID)
            {
                dragPosition = touch.Position;
                // A phase that maps to Invalid also ends the drag, so the drag cannot outlive its
                // touch.
                if (touch.TouchState == EPixTouchState.Released || touch.TouchState == EPixTouchState.Invalid)
                {
                    EndDrag(touch.Position);
                }
                // The dragging touch never reaches any element, not even on its release.
                return;
            }

            UIElement target = FindTarget(touch.TouchID, touch.Position);
            if (target != null)
            {
                target.HandleTouch(touch);
            }
        }

        public void HandleGesture(PixGesture gesture)
        {
            // Gestures ignore drag state and go through captures and hit testing as usual.
            UIElement target = FindTarget(gesture.TouchID, gesture.Position);
            if (target != null)
            {
                target.HandleGesture(gesture);
            }
        }

        public void CaptureTouch(int touchID, UIElement element)
        {
            capturedTouches[touchID] = element;
        }

        /// <summary>
        /// Only the element holding the touch can release it.
        /// </summary>
        public void ReleaseTouch(int touchID, UIElement element)
        {
            UIElement holder;
            if (capturedTouches.TryGetValue(touchID, out holder) && holder == element)
            {
                capturedTouches.Remove(touchID);
            }
        }

        public void BeginDrag(UIElement source, int touchID, object obj, PixImage image, float imageXOffset, float imageYOffset)
        {
            dragSource = source;
            dragTouchID = touchID;
            dragObject = obj;
            dragImage = image;
            dragImageOffset = new Vector2(imageXOffset, imageYOffset);
            // Uses the last touch of any ID, not necessarily touchID's own position.
            dragPosition = lastTouchPosition;
        }

        private void EndDrag(Vector2 position)
        {
            UIElement source = dragSource;
            // Cleared before the handlers run, so Draw stops showing the image and the touch ID
            // routes normally again.
            dragSource = null;

            UIElement target = null;
            // Captures are ignored here. The first visible root under the point whose AcceptsDrop
            // gives non-null wins, and a root that gives null lets the roots below it try.
            for (int i = elements.Count - 1; i >= 0 && target == null; i--)
            {
                if (elements[i].Visible && elements[i].ContentLayout.ContainsPoint(position))
                {
                    target = elements[i].AcceptsDrop(dragObject, position);
                }
            }

            if (target != null)
            {
                target.HandleDrop(dragObject);
                source.HandleDragCompleted(dragObject);
            }
            else
            {
                source.HandleDragCancelled(dragObject);
            }
        }

        private UIElement FindTarget(int touchID, Vector2 position)
        {
            UIElement captured;
            // A captured touch goes to its holder even when the point is outside it or it is
            // hidden.
            if (capturedTouches.TryGetValue(touchID, out captured))
            {
                return captured;
            }
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                if (elements[i].Visible && elements[i].ContentLayout.ContainsPoint(position))
                {
                    return elements[i];
                }
            }
            // The caller drops the event when no root is under the point.
            return null;
        }
    }
}
