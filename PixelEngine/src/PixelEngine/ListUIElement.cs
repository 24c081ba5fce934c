/*
 * Holds an ordered list of child elements and draws them in list order. Gestures and touches are
 * first offered to this element's own base handling, then to the first visible child in list order
 * whose content layout contains the point. Button input goes to every visible child. The Find
 * methods locate a child either by hit test or by distance from its content centre.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class ListUIElement : UIElement
	{
		protected List<UIElement> children = new List<UIElement>();

		public List<UIElement> Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
			}
		}

		protected override void DrawContents()
		{
			if (!Visible) return;
			foreach (UIElement child in children)
			{
				child.Draw();
			}
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			// give gestures to us
			if (base.HandleGesture(gesture)) return true;

			// The base consumes a tap whenever ClickAction is set, so a list with its own
			// ClickAction never passes taps to its children.
			foreach (UIElement child in children)
			{
				if (child.Visible && child.ContentLayout.ContainsPoint(gesture.Position))
				{
					if (child.HandleGesture(gesture)) return true;
				}
			}

			return false;
		}

		public override bool HandleTouch(PixTouch touch)
		{
			// give touch to us
			if (base.HandleTouch(touch)) return true;

			// The base returns true whenever ClickAction is set, and then the children receive no
			// touches.
			foreach (UIElement child in children)
			{
				if (child.Visible && child.ContentLayout.ContainsPoint(touch.Position))
				{
					if (child.HandleTouch(touch)) return true;
				}
			}

			return false;
		}
		
		public override void HandleInput(PixInputManager inputManager)
		{
			// When the exception ends the loop, the children after the one that changed the list
			// get no input in this call.
			try
			{ // this try-catch is a hack, children can modify this list on button clicks
				// which happens immediately and will fail this foreach loop
				foreach (UIElement child in children)
				{
					if (child.Visible)
						child.HandleInput(inputManager);
				}
			}
			catch (InvalidOperationException) { }
		}

		public override UIElement AcceptsDrop(object dropObject, Vector2 dropPosition)
		{
			var dropUI = FindChildContainingPoint(dropPosition);
			if (dropUI != null)
			{
				return dropUI.AcceptsDrop(dropObject, dropPosition);
			}

			return null;
		}

		/// <summary>
		/// Children are tested in list order, so where layouts overlap the earlier child wins.
		/// </summary>
		public UIElement FindChildContainingPoint(Vector2 point)
		{
			foreach (var child in children)
			{
				if (child.Visible && child.ContentLayout.ContainsPoint(point))
				{
					return child;
				}
			}

			return null;
		}

		public UIElement FindClosestChild(Vector2 point)
		{
			float closestDistance = float.MaxValue;
			UIElement closestUI = null;
			foreach (var child in children)
			{
				if (child.Visible)
				{
					float distance = Vector2.Distance(point, child.ContentLayout.Center);
					// Strict less-than keeps the earlier child when two are equally distant; the
					// result is null when no child is visible.
					if (distance < closestDistance)
					{
						closestDistance = distance;
						closestUI = child;
					}
				}
			}

			return closestUI;
		}
	}
}
