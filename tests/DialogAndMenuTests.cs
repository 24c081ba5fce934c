/*
 * Tests of dialogs and the options menu, driven through the harness and the Unity Input stub. They
 * check which DialogInput fires and when, which root receives a key, how option values line up,
 * how the menu selection wraps and changes Settings, and how touch devices show values as buttons.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class DialogAndMenuTests
{
    [Fact]
    public void InputDialogFiresOneInputAFrameAfterClosingAndClearsPressedInput()
    {
        Start();
        PixImage buttonA = GameUnderTest.SingleWhitePixelImage;
        // With an image set for button A, the Continue input shows an ImageElement while MenuLeft
        // shows a TextBlock, as the type checks below confirm.
        PixGameBase.InputManager.SetButtonImage(Buttons.A, buttonA);
        List<string> log = new List<string>();
        InputDialog dialog = new InputDialog(buttonA, new TextBlock("Sure?"),
            new DialogInput { ButtonName = "Continue", Text = "OK", CloseOnInput = true, Action = () => log.Add("ok") },
            new DialogInput { ButtonName = "ContinueOrBack", Text = "Also", Action = () => log.Add("also") },
            new DialogInput { ButtonName = "MenuLeft", Text = "Back", WaitForRelease = true, Action = () => log.Add("back") });
        dialog.CloseAction = () => log.Add("close");
        AddRoot(dialog);
        Frame();
        // The dialog's child is a list whose second entry holds one DialogButton per DialogInput,
        // in the order they were given.
        List<UIElement> buttons = ((ListUIElement)((ListUIElement)dialog.Child).Children[1]).Children;
        Assert.Equal(3, buttons.Count);
        Assert.IsType<ImageElement>(((ListUIElement)((DialogButton)buttons[0]).Child).Children[0]);
        Assert.IsType<TextBlock>(((ListUIElement)((DialogButton)buttons[2]).Child).Children[0]);

        // Holding Return for one Frame fires Continue, whose CloseAction runs before its Action.
        // The pressed input is then cleared, so ContinueOrBack does not also report a click that
        // frame.
        Input.SetKey(KeyCode.Return, true);
        Frame();
        Assert.Equal(new[] { "close", "ok" }, log);
        Assert.False(PixGameBase.InputManager.WasClicked("ContinueOrBack"));
        Assert.Equal(new[] { "MenuSelect" }, SoundsPlayed());
        Input.SetKey(KeyCode.Return, false);
        // MenuLeft has WaitForRelease, so nothing fires while Left is held; the action fires on
        // the Frame after the key is released.
        Input.SetKey(KeyCode.LeftArrow, true);
        Frame();
        Assert.Equal(2, log.Count);
        Input.SetKey(KeyCode.LeftArrow, false);
        Frame();
        Assert.Equal("back", log.Last());

        // Tapping the centre of the middle button fires ContinueOrBack's action.
        UILayout also = buttons[1].ContentLayout;
        Tap(also.Center.X, also.Center.Y);
        Frame();
        Assert.Equal("also", log.Last());
    }

    [Fact]
    public void ASimpleInputDialogOverAnotherRootTakesTheKeyAlone()
    {
        Start();
        List<string> log = new List<string>();
        // Both roots bind MenuBack, but only the topmost dialog's action runs. Its CloseAction is
        // not called, because that input has no CloseOnInput.
        AddRoot(new SimpleInputDialog(new TextBlock("Below"), new DialogInput { ButtonName = "MenuBack", Text = "Back", Action = () => log.Add("below") }));
        SimpleInputDialog dialog = new SimpleInputDialog(new TextBlock("Hi"),
            new DialogInput { ButtonName = "MenuBack", Text = "Back", Action = () => log.Add("back") });
        dialog.CloseAction = () => log.Add("close");
        AddRoot(dialog);
        Frame();
        Key(KeyCode.Escape);
        Assert.Equal(new[] { "back" }, log);
    }

    private static OptionsMenu Menu(Settings settings, out PercentOptionsMenuItem percent, out BooleanOptionsMenuItem boolean)
    {
        percent = new PercentOptionsMenuItem("Vol", settings, "Volume");
        boolean = new BooleanOptionsMenuItem("Flag", settings, "Flag", "no", "yes", true);
        // The hidden third item and the plain Last item matter for navigation, because the
        // selection skips the hidden index 2.
        OptionsMenu menu = new OptionsMenu(new List<OptionsMenuItem> { percent, boolean, new BooleanOptionsMenuItem("Hidden", settings, "Flag", "a", "b", false) { Visible = false }, new OptionsMenuItem("Last") });
        menu.SelectIndex(0, false);
        return AddRoot(menu);
    }

    [Fact]
    public void OptionsValuesEndAtOneRightEdge()
    {
        Start();
        PercentOptionsMenuItem percent;
        BooleanOptionsMenuItem boolean;
        Menu(new Settings { Volume = 0.95f }, out percent, out boolean);
        Frame();
        UILayout a = percent.ValueText.Child.ContentLayout, b = boolean.ValueText.Child.ContentLayout;
        // The value texts end at the same right edge (offset plus width), whatever their text
        // length.
        Assert.Equal(a.Offset.X + a.Width, b.Offset.X + b.Width);
    }

    [Fact]
    public void OptionsMenuMovesWithWrapAndChangesItsItemsValues()
    {
        Start();
        Settings settings = new Settings { Volume = 0.95f };
        PercentOptionsMenuItem percent;
        BooleanOptionsMenuItem boolean;
        OptionsMenu menu = Menu(settings, out percent, out boolean);
        Frame();
        Assert.Equal("95%", percent.ValueText.Text);
        // The three yellow font quads are the selected Vol label; when Last is selected the count
        // becomes four.
        Assert.Equal(3, Quads("DefaultFont").Count(q => q.Color.Equals(new UnityEngine.Color(1, 1, 0, 1))));

        // Right raises the volume from 0.95 to 1, shown as 100%.
        Key(KeyCode.RightArrow);
        Assert.Equal(1f, settings.Volume);
        Assert.Equal("100%", percent.ValueText.Text);
        Assert.Equal(new[] { "MenuSelect" }, SoundsPlayed());
        // Up from index 0 wraps to 3. Down goes from 3 to 0 and then 1, and Down from 1 skips the
        // hidden index 2 to land on 3.
        Key(KeyCode.UpArrow);
        Assert.Equal(3, menu.SelectedIndex);
        Assert.Equal(new[] { "MenuMove" }, SoundsPlayed());
        Key(KeyCode.DownArrow);
        Key(KeyCode.DownArrow);
        Assert.Equal(1, menu.SelectedIndex);
        Key(KeyCode.DownArrow);
        Assert.Equal(3, menu.SelectedIndex);
        Assert.Equal(4, Quads("DefaultFont").Count(q => q.Color.Equals(new UnityEngine.Color(1, 1, 0, 1))));

        Assert.Equal("yes", boolean.ValueText.Text);
        UILayout flagRow = boolean.ContentLayout;
        // The tap selects the row (index 1). After Left, Flag is true and the value text reads no
        // instead of yes.
        Tap(flagRow.Center.X, flagRow.Center.Y);
        Assert.Equal(1, menu.SelectedIndex);
        Key(KeyCode.LeftArrow);
        Assert.True(settings.Flag);
        Assert.Equal("no", boolean.ValueText.Text);

        menu.SelectIndex(0, false);
        // With IsContinuous on, LeftStickX held at -1 lowers the value on every Frame: 0.5 becomes
        // 0.48. With MinValue 0.47, the next Frame would give 0.46 but is clamped to 0.47.
        // LeftStickX must be defined in InputManager.asset or GetAxis throws.
        percent.IsContinuous = true;
        settings.Volume = 0.5f;
        Input.SetAxis("LeftStickX", -1);
        Frame();
        Assert.Equal(0.48f, settings.Volume, 5);
        percent.MinValue = 0.47f;
        Frame();
        Frame();
        Assert.Equal(0.47f, settings.Volume, 5);
    }

    [Fact]
    public void OnTouchDevicesTheValueIsAButtonAndNothingIsHighlighted()
    {
        // With touch on, the boolean value is a TextTouchButton and no font quad has blue 0, so
        // nothing is drawn yellow. Tapping the value sets Flag to true.
        Start(touch: true);
        Settings settings = new Settings();
        PercentOptionsMenuItem percent;
        BooleanOptionsMenuItem boolean;
        Menu(settings, out percent, out boolean);
        Frame();
        Assert.IsType<TextTouchButton>(boolean.ValueText.Child);
        Assert.DoesNotContain(Quads("DefaultFont"), q => q.Color.b == 0);

        UILayout value = boolean.ValueText.Child.ContentLayout;
        Tap(value.Center.X, value.Center.Y);
        Frame();
        Assert.True(settings.Flag);
    }
}
