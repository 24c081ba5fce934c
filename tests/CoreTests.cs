/*
 * Tests of the core engine run through the harness: glyph drawing from font cells, root
 * backgrounds and touch routing with capture, drag and drop between roots, and the game-state
 * stack. Probe records each touch state it receives and, on a press, can capture the touch or
 * start a drag. CountingState counts its Update calls, so a test can see whether a state below the
 * top is updated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class CoreTests
{
    /// <summary>
    /// Capture and drag start only on Pressed, and capture is let go on Released. HandleTouch
    /// always returns true, so every touch routed to a Probe counts as handled.
    /// </summary>
    private class Probe : UIElement
    {
        public bool Captures;
        public string Drag;
        public List<string> Events = new List<string>();

        public override bool HandleTouch(PixTouch touch)
        {
            Events.Add(touch.TouchState.ToString());
            if (touch.TouchState == EPixTouchState.Pressed && Captures) CaptureTouch(touch.TouchID);
            if (touch.TouchState == EPixTouchState.Pressed && Drag != null) BeginDrag(touch.TouchID, Drag, PixGame.Instance.SingleWhitePixelImage, 1, 1);
            if (touch.TouchState == EPixTouchState.Released) ReleaseTouch();
            return true;
        }

        /// <summary>
        /// Only the string "apple" is accepted, and the probe itself is then the drop target.
        /// </summary>
        public override UIElement AcceptsDrop(object dropObject, Microsoft.Xna.Framework.Vector2 dropPosition)
        {
            return "apple".Equals(dropObject) ? this : null;
        }

        public override void HandleDrop(object dropObject) { Events.Add("drop " + dropObject); }
        public override void HandleDragCompleted(object dropObject) { Events.Add("completed " + dropObject); }
        public override void HandleDragCancelled(object dropObject) { Events.Add("cancelled " + dropObject); }
    }

    private class CountingState : PixGameState
    {
        public int Updates;
        public override void Update(float secondsElapsed) { ++Updates; }
    }

    /// <summary>
    /// Every root is 50 by 20. The tests hit a Left root at x 10 and a Right root at x 380 to 390,
    /// so their coordinates depend on the UI width the harness sets up.
    /// </summary>
    private static Probe Root(EHorizontalAlignment alignment)
    {
        return AddRoot(new Probe { Width = 50, Height = 20, HorizontalAlignment = alignment });
    }

    [Fact]
    public void TextIsDrawnGlyphByGlyphFromTheFontCells()
    {
        Start();
        AddRoot(new TextBlock("A\u00e9") { HorizontalPadding = 3 });
        Frame();
        // Sorted by X, the glyphs for A and é start at 3 (the padding) and 11, so the first glyph
        // advances 8 units.
        Quad[] glyphs = Quads("DefaultFont").OrderBy(q => q.X).ToArray();
        Assert.Equal(new[] { 3f, 11f }, glyphs.Select(q => q.X));
        // UV[3] is a corner of the glyph's cell in the 128 by 48 font texture: (8/128, 32/48) for
        // A and (120/128, 40/48) for é, so a character outside ASCII still gets its own cell.
        Assert.Equal(new[] { 8 / 128f, 32 / 48f }, new[] { glyphs[0].UV[3].x, glyphs[0].UV[3].y });
        Assert.Equal(new[] { 120 / 128f, 40 / 48f }, new[] { glyphs[1].UV[3].x, glyphs[1].UV[3].y });

        GameUnderTest.UserInterface.Elements.Clear();
        GameUnderTest.Scene.Add(new ScaledText());
        Frame();
        // Scale 2 makes each glyph 16 wide and advances by 16, so "ab" gives quads at x 0 and 16.
        Assert.Equal(new[] { "0 16", "16 16" }, Quads("DefaultFont").OrderBy(q => q.X).Select(q => q.X + " " + q.Width));
    }

    private class ScaledText : PixDrawable
    {
        public override void Draw()
        {
            PixGame.Instance.GameHost.DrawText(new StringBuilder("ab"), PixGame.Instance.DefaultFont, 0, 0, 0, PixColor.White, 2);
        }
    }

    [Fact]
    public void RootsDrawTheirBackgroundAndTouchesGoToTheElementUnderThemOrTheCapturer()
    {
        Start();
        Probe left = Root(EHorizontalAlignment.Left);
        left.BackgroundColor = new PixColor(0, 0, 255, 128);
        left.HorizontalPadding = 2;
        bool clicked = false;
        left.ClickAction = e => clicked = true;
        Probe right = Root(EHorizontalAlignment.Right);
        right.Captures = true;
        Frame();
        Quad background = Assert.Single(Quads("SingleWhitePixel"));
        Assert.Equal(new[] { 0f, 0f, 50f, 20f }, new[] { background.X, background.Y, background.Width, background.Height });
        // The 0-255 colour bytes are divided by 255 to become Unity's float channels, so an alpha
        // of 128 becomes 128/255.
        Assert.Equal(new UnityEngine.Color(0, 0, 1, 128 / 255f), background.Color);

        // The tap lands inside the left root, so its ClickAction runs, and left records Pressed
        // and Released.
        Tap(10, 10);
        Assert.True(clicked);
        // The press on the right root is captured there. The move and release at 10,10 still go to
        // it as Moved and Released, even though the pointer is over the left root. Only the next
        // press reaches the left root, which gives left its third event.
        Mouse(390, 10, true);
        Mouse(10, 10, true);
        Mouse(10, 10, false);
        Mouse(10, 10, true);
        Assert.Equal(new[] { "Pressed", "Moved", "Released" }, right.Events);
        Assert.Equal(new[] { "Pressed", "Released", "Pressed" }, left.Events);
    }

    [Fact]
    public void ADragDropsOnTheElementThatAcceptsItOrIsCancelled()
    {
        Start();
        Probe source = Root(EHorizontalAlignment.Left);
        source.Drag = "apple";
        Probe target = Root(EHorizontalAlignment.Right);
        Frame();

        // Pressing the source starts a drag of "apple". Moving to 380,12 draws the drag image at
        // 379,11 on layer 9.
        Mouse(10, 10, true);
        Mouse(380, 12, true);
        Quad image = Assert.Single(Quads("SingleWhitePixel"));
        Assert.Equal(new[] { 379f, 11f, 9 }, new[] { image.X, image.Y, image.Layer });
        // The release over the target makes it receive the drop and the source get
        // HandleDragCompleted. The source records no Released, so the drag took that release
        // instead of the touch handling.
        Mouse(380, 12, false);
        Assert.Equal(new[] { "Pressed", "completed apple" }, source.Events);
        Assert.Equal(new[] { "drop apple" }, target.Events);

        // Released at 200,10, where no root accepts the drop, so the source gets
        // HandleDragCancelled and the target records nothing new.
        Mouse(10, 10, true);
        Mouse(200, 10, false);
        Assert.Equal("cancelled apple", source.Events.Last());
        Assert.Single(target.Events);
    }

    [Fact]
    public void PoppingTheTopStateBringsBackTheStateBelow()
    {
        // While the menu state is on top, the state below gets no Updates and only the menu's four
        // glyphs ("Go" and "no") are drawn. After Escape pops the top state, MenuMove plays, the
        // state below is updated and its five-glyph "Below" text is drawn.
        Start();
        CountingState below = new CountingState();
        GameUnderTest.PushGameState(below);
        AddRoot(new TextBlock("Below"));
        GameUnderTest.PushGameState(new PixGameState());
        AddRoot(new OptionsMenu(new List<OptionsMenuItem> { new BooleanOptionsMenuItem("Go", new Settings(), "Flag", "no", "yes", false) }));
        Frame();
        Assert.Equal(0, below.Updates);
        Assert.Equal(4, Quads("DefaultFont").Count);

        Key(KeyCode.Escape);
        Assert.Equal(new[] { "MenuMove" }, SoundsPlayed());
        Assert.Equal(2, below.Updates);
        Assert.Equal(5, Quads("DefaultFont").Count);
    }
}
