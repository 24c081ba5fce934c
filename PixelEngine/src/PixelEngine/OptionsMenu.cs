/*
 * A vertical menu that tracks one selected child, passes input only to that child, and moves the
 * selection with the MenuNext and MenuPrevious keys. The selection wraps at both ends and steps
 * past children whose Visible is false. SelectIndex wraps the index and then calls
 * SelectionChanged before it stores the new value, so an override sees both the old and the new
 * index. OptionsMenu fills the stack with option items and keeps their Selected highlight in step
 * with the index. It also plays a sound on user moves, selects on tap, and pops the game state on
 * MenuBack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class UIMenu : VerticalStack
    {
        protected int selectedIndex = 0;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (children.Count > 0)
            {
                // The selected child gets the input before navigation runs, so the item that
                // reacts this frame is the one that was selected when the frame began.
                children[selectedIndex].HandleInput(inputManager);

                if (inputManager.WasClicked("MenuNext"))
                {
                    // A do-while always moves at least one step. It then keeps stepping, with
                    // wrap-around, past children that are not visible.
                    do
                    {
                        SelectIndex(selectedIndex + 1);
                    } while (!Children[selectedIndex].Visible);
                }

                if (inputManager.WasClicked("MenuPrevious"))
                {
                    do
                    {
                        SelectIndex(selectedIndex - 1);
                    } while (!Children[selectedIndex].Visible);
                }
            }
        }

        public void SelectIndex(int index)
        {
            SelectIndex(index, true);
        }

        public void SelectIndex(int index, bool userInitiated)
        {
            // Only one step past either end is wrapped. With 3 children, 3 becomes 0 and -1
            // becomes 2.
            if (index == children.Count)
                index = 0;

            if (index < 0)
                index = children.Count - 1;

            // This runs before the assignment, so selectedIndex still holds the old index while
            // overrides run.
            SelectionChanged(selectedIndex, index, userInitiated);

            selectedIndex = index;
        }

        public virtual void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
        }
    }

    public class OptionsMenu : UIMenu
    {
        public OptionsMenu()
        {
        }

        public OptionsMenu(List<OptionsMenuItem> menuItems)
        {
            SetMenuItems(menuItems);
        }

        /// <summary>
        /// This replaces every child with the given items in order and marks the first one as
        /// highlighted.
        /// </summary>
        public void SetMenuItems(List<OptionsMenuItem> menuItems)
        {
            Children.Clear();

            foreach (OptionsMenuItem item in menuItems)
            {
                Children.Add(item);
            }

            ((OptionsMenuItem)Children[0]).Selected = true;
        }

        public void UpdateBindings()
        {
            foreach (OptionsMenuItem item in Children)
            {
                item.UpdateBinding();
            }
        }

        public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
            base.SelectionChanged(oldIndex, newIndex, userInitiated);

            // The sound plays only when the user actually moved the selection. In a one-item menu,
            // wrapping from 0 back to 0 stays silent.
            if(userInitiated && oldIndex != newIndex)
            {
                PixGame.Instance.PlaySound("MenuMove");
            }

            ((OptionsMenuItem)Children[oldIndex]).Selected = false;
            ((OptionsMenuItem)Children[newIndex]).Selected = true;
        }

		public override bool HandleGesture(PixGesture gesture)
		{
			if (gesture.GestureType == EPixGestureType.Tap)
			{
				UIElement element = FindChildContainingPoint(gesture.Position);

				if (element != null)
				{
					// This writes the field directly rather than calling SelectIndex, so
					// SelectionChanged does not run for a tap.
					selectedIndex = children.IndexOf(element);
				}
			}

			return base.HandleGesture(gesture);
		}

		public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            // Back is checked after the base class has run, so the selected item and navigation
            // have already handled this frame's input.
            if (inputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuMove");
                PixGame.Instance.PopGameState();
            }
        }
    }
}
