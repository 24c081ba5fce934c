/*
 * Lays out a full-size dialog as a vertical stack: a stretched wrapper holding any contents, then
 * a bottom-centered row with one DialogButton per DialogInput. HandleInput checks the inputs in
 * the order they were added; the first whose button was clicked plays the select sound, optionally
 * calls CloseAction through Exit, runs its own Action, clears pressed input and stops, so one
 * click triggers at most one input.
 */
using System;
using System.Collections.Generic;

namespace PixelEngine
{
	public class SimpleInputDialog : VerticalStack
	{
		private HorizontalStack inputStack;
		private UIElementWrapper wrapper;
		private List<DialogInput> inputs = new List<DialogInput>();

		public Action CloseAction { get; set; }

		public SimpleInputDialog()
		{
			this.HorizontalAlignment = EHorizontalAlignment.Stretch;
			this.VerticalAlignment = EVerticalAlignment.Stretch;

			this.wrapper = new UIElementWrapper();
			this.wrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
			this.wrapper.VerticalAlignment = EVerticalAlignment.Stretch;
			this.Children.Add(this.wrapper);

			this.inputStack = new HorizontalStack();
			this.inputStack.HorizontalAlignment = EHorizontalAlignment.Center;
			this.inputStack.VerticalAlignment = EVerticalAlignment.Bottom;
			this.Children.Add(this.inputStack);
		}

		public SimpleInputDialog(UIElement contents, params DialogInput[] inputs)
			: this()
		{
			this.wrapper.Child = contents;

			// A params array is empty when no inputs are passed, so null arrives only from an
			// explicit null argument.
			if (inputs != null)
			{
				foreach (DialogInput input in inputs)
				{
					this.AddInput(input);
				}
			}
		}

		public void SetContents(UIElement contents)
		{
			this.wrapper.Child = contents;
		}

		public void AddInput(DialogInput input)
		{
			this.inputs.Add(input);
			// The button reuses input.ButtonName, which is also the name HandleInput polls, so the
			// visible button and its handler stay paired.
			this.inputStack.Children.Add(new DialogButton(input.ButtonName, input.Text));
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (DialogInput input in this.inputs)
			{
				if (inputManager.WasClicked(input.ButtonName))
				{
					PixGame.Instance.PlaySound("MenuSelect");
					// Closing happens before the input's Action runs.
					if (input.CloseOnInput) this.Exit();
					if (input.Action != null) input.Action();

					inputManager.ClearPressed();
					break;
				}
			}
		}

		/// <summary>
		/// Without a CloseAction, Exit does nothing; subclasses can override it.
		/// </summary>
		protected virtual void Exit()
		{
			if (this.CloseAction != null)
			{
				this.CloseAction();
			}
		}
	}

	public class DialogButton : BorderedTouchButton
	{
		public DialogButton(string buttonName, string displayText)
			: base(buttonName)
		{
			// The icon appears only when the input manager has an image for this button name; the
			// text label follows it either way.
			HorizontalStack buttonStack = new HorizontalStack();

			PixImage bIcon = PixGameBase.InputManager.GetInputImage(buttonName);
			if (bIcon != null)
			{
				buttonStack.Children.Add(new ImageElement { Image = PixGameBase.InputManager.GetInputImage(buttonName), VerticalAlignment = EVerticalAlignment.Center });
			}

			buttonStack.Children.Add(new TextBlock { Text = displayText, HorizontalPadding = 5.0f, VerticalAlignment = EVerticalAlignment.Center });
			buttonStack.HorizontalPadding = TextTouchButton.DefaultTextHorizontalPadding;
			buttonStack.VerticalPadding = TextTouchButton.DefaultTextVerticalPadding;
			this.Child = buttonStack;
		}
	}
}
