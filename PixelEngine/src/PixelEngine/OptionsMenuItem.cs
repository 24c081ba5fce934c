/*
 * Option rows for a menu, each built as a horizontal stack holding a name label and a stretching
 * area that holds the value text. The two subclasses bind by reflection to a named property on a
 * source object. GetValue reads the property. SetValue writes it and then calls UpdateBinding,
 * which rewrites the value text and flags the interface for a new layout. The boolean item toggles
 * its property and shows one of two texts. The percent item shows the value times 100 and changes
 * it in 0.1 steps or continuously from the movement axes.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace PixelEngine
{
	public class OptionsMenuItem : HorizontalStack
	{
        public static PixColor ItemHighlightColor = new PixColor(255, 255, 0, 255);
        public static PixColor TextColor = PixColor.White;
        /// <summary>
        /// Static initializers read PixGame.Instance when the type is first used, so the game
        /// instance must exist by then. Font keeps whatever DefaultFont was at that moment.
        /// </summary>
        public static PixFont Font = PixGame.Instance.DefaultFont;
        public static float ColumnWidth = PixGame.PixelScale * 50.0f;

        protected HorizontalStack valueStack;
        protected TextBlock nameTextBlock;
        protected OptionsMenuValueText valueText;

        public OptionsMenuValueText ValueText { get { return valueText; } }

        /// <summary>
        /// Selected can only be written. On touch platforms setting it does nothing, so the
        /// highlight color appears only without touch.
        /// </summary>
        public bool Selected { set { if (!PixGameBase.SupportsTouch) { nameTextBlock.TextColor = value ? ItemHighlightColor : TextColor; } } }

        public OptionsMenuItem(string name)
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalPadding = PixGame.PixelScale;

            nameTextBlock = new TextBlock(name);
            nameTextBlock.TextColor = TextColor;
            nameTextBlock.Font = Font;
            nameTextBlock.HorizontalPadding = PixGame.PixelScale * 10;
            nameTextBlock.VerticalAlignment = EVerticalAlignment.Center;
            Children.Add(nameTextBlock);

            valueStack = new HorizontalStack();
            valueStack.HorizontalAlignment = EHorizontalAlignment.Stretch;
            valueStack.VerticalAlignment = EVerticalAlignment.Center;
            valueStack.Greedy = true;
            Children.Add(valueStack);

            valueText = new OptionsMenuValueText();
            valueStack.Children.Add(valueText);
        }

        public virtual void UpdateBinding()
        {
            // Changing the value text can change its width, so every binding refresh asks for a
            // new layout.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
	}

    public class BooleanOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;
        private bool invert;
        private string text1;
        private string text2;

        public BooleanOptionsMenuItem(string name, object srcObject, string property, string text1, string text2, bool invert)
            : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            this.text1 = text1;
            this.text2 = text2;
            this.invert = invert;

            // This is called here so the row shows the current property value as soon as it is
            // built.
            UpdateBinding();
        }

        public bool GetValue()
        {
            // The property is looked up by name on each call. It must be a public property holding
            // a bool, or the unboxing cast fails.
            return (bool)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(bool value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            base.UpdateBinding();

            bool useValue = GetValue();

            // With invert set, a stored false becomes true here and shows text2.
            if (invert)
            {
                useValue = !useValue;
            }

            if (useValue)
            {
                ValueText.Text = text2;
            }
            else
            {
                ValueText.Text = text1;
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            // Any of the three keys toggles the value. The negation is applied to the stored
            // value, not to the displayed one, so invert affects only the text.
            if (inputManager.WasClicked("MenuLeft") ||
                inputManager.WasClicked("MenuRight") ||
                inputManager.WasClicked("MenuSelect"))
            {
                PixGame.Instance.PlaySound("MenuSelect");
                SetValue(!GetValue());
            }
        }
    }

    public class PercentOptionsMenuItem : OptionsMenuItem
    {
        private object srcObject;
        private string property;

        /// <summary>
        /// These bounds are applied only in HandleInput. SetValue writes whatever it is given.
        /// </summary>
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public bool IsContinuous { get; set; }

        public PercentOptionsMenuItem(string name, object srcObject, string property)
            : base(name)
        {
            this.srcObject = srcObject;
            this.property = property;
            MinValue = 0.0f;
            MaxValue = 1.0f;
            IsContinuous = false;

            UpdateBinding();
        }

        public float GetValue()
        {
            return (float)srcObject.GetType().GetProperty(property).GetValue(srcObject, null);
        }

        public void SetValue(float value)
        {
            srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
            UpdateBinding();
        }

        public override void UpdateBinding()
        {
            base.UpdateBinding();

            float useValue = GetValue();
            // A stored 0.456 becomes 45.6, rounds to 46, and shows "46%".
            ValueText.Text = ((int)Math.Round(useValue * 100.0f)).ToString() + "%";
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (IsContinuous)
            {
                // All four axes are summed, so any stick direction moves the value and opposite
                // directions cancel. At 0.2 per second, a single axis held fully for 5 seconds
                // moves the value by 1. This path writes the property every frame and plays no
                // sound.
                float value = PixGameBase.InputManager.GetAxis("MoveLeftRight") +
                    PixGameBase.InputManager.GetAxis("MoveUpDown") +
                    PixGameBase.InputManager.GetAxis("LookLeftRight") +
                    PixGameBase.InputManager.GetAxis("LookUpDown");

                SetValue(PixUtil.Clamp(GetValue() + value * PixGame.Instance.SecondsElapsed * 0.2f, MinValue, MaxValue));
            }
            else
            {
                // Each press moves the value 0.1 and passes it through PixUtil.Clamp with MinValue
                // and MaxValue before writing it.
                if (inputManager.WasClicked("MenuLeft"))
                {
                    PixGame.Instance.PlaySound("MenuSelect");
                    SetValue(PixUtil.Clamp(GetValue() - 0.1f, MinValue, MaxValue));
                }
                else if (inputManager.WasClicked("MenuRight"))
                {
                    PixGame.Instance.PlaySound("MenuSelect");
                    SetValue(PixUtil.Clamp(GetValue() + 0.1f, MinValue, MaxValue));
                }
            }
        }
    }
}
