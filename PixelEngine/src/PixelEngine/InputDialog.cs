/*
 * Shows a centred nine-patch panel whose body is a vertical stack: a padded wrapper holding the
 * caller's contents, then a bottom-aligned row of DialogButtons, one for each registered
 * DialogInput. HandleInput polls the input manager for each input's button in the order the inputs
 * were added. The first match plays a sound, optionally closes through CloseAction, runs the
 * input's Action and clears the pressed state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class InputDialog : NinePatch
	{
		public Action CloseAction { get; set; }

		private HorizontalStack inputStack;
		private VerticalStack stack;
		private UIElement contents;
		private UIElementWrapper wrapper;

		public InputDialog(PixImage ninePatchImage)
			: this(ninePatchImage, null, null)
		{
		}

		public InputDialog(PixImage ninePatchImage, UIElement contents)
			: this(ninePatchImage, contents, null)
		{
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this list already exists when the
		/// constructor calls AddInput.
		/// </summary>
		private List<DialogInput> inputs = new List<DialogInput>();
		public InputDialog(PixImage ninePatchImage, UIElement contents, params DialogInput[] inputs)
			: base(ninePatchImage, PixGame.PixelScale * 5)
		{
			this.contents = contents;
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			stack = new VerticalStack();
			stack.HorizontalAlignment = EHorizontalAlignment.Stretch;
			stack.VerticalAlignment = EVerticalAlignment.Stretch;
			Child = stack;

			wrapper = new UIElementWrapper();
			wrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
			wrapper.HorizontalPadding = PixGame.PixelScale * 5;
			wrapper.VerticalAlignment = EVerticalAlignment.Stretch;
			wrapper.VerticalPadding = PixGame.PixelScale * 5;
			stack.Children.Add(wrapper);

			wrapper.Child = contents;

			inputStack = new HorizontalStack
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				HorizontalPadding = PixGame.PixelScale * 5,
				VerticalAlignment = EVerticalAlignment.Bottom,
				VerticalPadding = PixGame.PixelScale * 5
			};
			stack.Children.Add(inputStack);

			if (inputs != null)
			{
				foreach (var input in inputs)
				{
					AddInput(input);
				}
			}
		}

		public void SetContents(UIElement contents)
		{
			wrapper.Child = contents;
		}

		public void AddInput(DialogInput input)
		{
			// Keeps the inputs and the buttons in step, so the n-th button shows the n-th input.
			inputs.Add(input);
			inputStack.Children.Add(new DialogButton(input.ButtonName, input.Text));
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (var input in inputs)
			{
				bool inputted;
				// WaitForRelease chooses between acting when the button is released and acting on
				// the click itself.
				if (input.WaitForRelease)
					inputted = inputManager.WasReleased(input.ButtonName);
				else
					inputted = inputManager.WasClicked(input.ButtonName);

				if (inputted)
				{
					PixGame.Instance.PlaySound("MenuSelect");
					// CloseAction runs before the input's own Action, so that Action runs after
					// the dialog's close handling.
					if (input.CloseOnInput) Exit();

					if (input.Action != null) input.Action();
					inputManager.ClearPressed();
					// Only the first matching input is handled in each call.
					break;
				}
			}
		}

		protected virtual void Exit()
		{
			if (CloseAction != null)
			{
				CloseAction();
			}
		}
	}
}
