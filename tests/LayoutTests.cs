/*
 * Checks layout: alignment, padding, stacking of visible children, greedy and absolute children,
 * inherited alpha, dialog placement and nine-patch slicing. Trees are added as roots on the
 * 400x240 game screen and laid out by one Frame. They are then compared through each element's
 * content box or the quads drawn.
 */
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class Settings
{
    public bool Flag { get; set; }
    public float Volume { get; set; }
}

public class LayoutTests
{
    /// <summary>
    /// Returns the laid-out content's offset X, offset Y, width and height.
    /// </summary>
    private static float[] Box(UIElement element)
    {
        UILayout l = element.ContentLayout;
        return new[] { l.Offset.X, l.Offset.Y, l.Width, l.Height };
    }

    [Fact]
    public void ElementsAlignPadAndStackTheirVisibleChildren()
    {
        Start();
        TextBlock right = new TextBlock("abc") { HorizontalAlignment = EHorizontalAlignment.Right, HorizontalPadding = 5 };
        TextBlock hidden = new TextBlock("hidden") { Visible = false };
        TextBlock ab = new TextBlock("ab") { VerticalAlignment = EVerticalAlignment.Bottom };
        UIElement greedy = new UIElement { Greedy = true, HorizontalAlignment = EHorizontalAlignment.Stretch };
        TextBlock absolute = new TextBlock("z") { HorizontalAlignment = EHorizontalAlignment.Absolute, HorizontalPadding = 3 };
        HorizontalStack row = new HorizontalStack { HorizontalAlignment = EHorizontalAlignment.Stretch, Alpha = 0.5f };
        row.Children.AddRange(new UIElement[] { ab, greedy, absolute, new TextBlock("tall") { Height = 12 } });
        TextBlock inButton = new TextBlock("x");
        BorderedTouchButton button = new BorderedTouchButton("B") { Child = inButton };
        UIElement centred = new UIElement { Width = 100, Height = 20, HorizontalPadding = 2, VerticalPadding = 2, HorizontalAlignment = EHorizontalAlignment.Center };
        VerticalStack column = new VerticalStack { HorizontalAlignment = EHorizontalAlignment.Stretch, Alpha = 0.5f };
        column.Children.AddRange(new UIElement[] { right, hidden, row, button, centred });
        AddRoot(column);
        Frame();

        // The column height is 50 = right 8 + row 12 + button 10 + centred 20; the hidden block
        // adds nothing.
        Assert.Equal(new[] { 0f, 0f, 400f, 50f }, Box(column));
        // Three 8-wide characters make 24, right-aligned with padding 5: 400-5-24 = 371.
        Assert.Equal(new[] { 371f, 0f, 24f, 8f }, Box(right));
        // Bottom-aligned in the 12-high row that starts at y 8: 8+12-8 = 12.
        Assert.Equal(new[] { 0f, 12f, 16f, 8f }, Box(ab));
        // The greedy child takes the width that ab (16) and the tall block (32) leave: 400-16-32 =
        // 352.
        Assert.Equal(new[] { 16f, 8f, 352f, 12f }, Box(greedy));
        // The absolute child takes no place in the row. Its padding 3 sets x, and its width is
        // 400-3.
        Assert.Equal(new[] { 3f, 8f, 397f, 8f }, Box(absolute));
        Assert.Equal(new[] { 1f, 21f, 8f, 8f }, Box(inButton));
        // 100x20 centred gives x 150; less padding 2 on each side that becomes 152,32 and 96x16.
        Assert.Equal(new[] { 152f, 32f, 96f, 16f }, Box(centred));
        Assert.Equal(0.25f, ab.ContentLayout.Alpha);
        // Nested alphas give 0.5*0.5 = 0.25, and 0.25*255 = 63.75 is expected as 63.
        Assert.Equal(63 / 255f, Quads("DefaultFont").Min(q => q.Color.a), 3);
    }

    [Fact]
    public void ADialogsStretchedContentsTakeTheRoomLeftAndPutItsButtonsAtTheBottom()
    {
        Start();
        SimpleInputDialog dialog = AddRoot(new SimpleInputDialog(new TextBlock("Hi"), new DialogInput { ButtonName = "Yes", Text = "Yes" }, new DialogInput { ButtonName = "No", Text = "No" }));
        Frame();
        UILayout contents = dialog.Children[0].ContentLayout, buttons = dialog.Children[1].ContentLayout;
        Assert.Equal(240f, buttons.Offset.Y + buttons.Height);
        // The buttons end at the 240 bottom edge, and the contents fill the whole height above
        // them.
        Assert.Equal(buttons.Offset.Y, contents.Height);
    }

    [Fact]
    public void NinePatchesDrawNineSlices()
    {
        Start();
        Texture2D texture = new Texture2D(9, 9) { name = "nine" };
        PixImage image = new PixImage(texture);
        GameUnderTest.Scene.Add(new NinePatchDrawable(image) { X = 10, Y = 20, Width = 40, Height = 30 });
        AddRoot(new NinePatch(image) { Child = new UIElement { Width = 20, Height = 10 }, HorizontalAlignment = EHorizontalAlignment.Right });
        AddRoot(new NinePatch(image, 2) { Child = new UIElement { Width = 20, Height = 10 }, HorizontalAlignment = EHorizontalAlignment.Left });
        Frame();

        List<Quad> slices = Quads("nine");
        // The 40x30 drawable at 10,20 splits into 4-unit corners, 32-wide and 22-high edges, and a
        // 32x22 centre.
        Assert.Equal(new[] { "10 20 4 4", "10 24 4 22", "10 46 4 4", "14 20 32 4", "14 24 32 22", "14 46 32 4", "46 20 4 4", "46 24 4 22", "46 46 4 4" },
            slices.Where(q => q.Layer == 8).OrderBy(q => q.X).ThenBy(q => q.Y).Select(q => q.X + " " + q.Y + " " + q.Width + " " + q.Height));
        // The right-aligned 20x10 patch ends at x 400, leaving a 12x2 centre.
        Assert.Equal(new[] { "380 0 4 4", "380 4 4 2", "380 6 4 4", "384 0 12 4", "384 4 12 2", "384 6 12 4", "396 0 4 4", "396 4 4 2", "396 6 4 4" },
            slices.Where(q => q.Layer == 9 && q.X >= 380).OrderBy(q => q.X).ThenBy(q => q.Y).Select(q => q.X + " " + q.Y + " " + q.Width + " " + q.Height));
        // The patch built with 2 is expected to have 2x2 corners.
        Assert.Equal(4, slices.Count(q => q.Width == 2 && q.Height == 2));
        Quad middle = slices.First(q => q.Width == 32 && q.Height == 22);
        // The centre slice samples the middle texel of the 9x9 texture, 4/9 to 5/9 on both axes.
        Assert.Equal(new[] { 4 / 9f, 4 / 9f, 5 / 9f, 5 / 9f }, new[] { middle.UV[3].x, middle.UV[0].y, middle.UV[0].x, middle.UV[3].y });
    }
}
