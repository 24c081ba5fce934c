/*
 * Tests of the adventure layer. One test drives an OpenableContainer straight through open, close
 * and reopen, and checks its animation, action text, held item, sound and drawn quads at each
 * step. The other feeds scripted console input to the example program and looks for one line of
 * its frame report.
 */
using System;
using System.IO;
using AdventureLib;
using PixelEngine;
using Xunit;
using static Harness;

public class AdventureTests
{
    [Fact]
    public void OpenableContainerShowsAndHidesItsItem()
    {
        Start();
        PixImage pixel = GameUnderTest.SingleWhitePixelImage;
        OpenableContainer chest = new OpenableContainer { Name = "Chest", X = 5, Y = 6, Width = 10, Height = 10 };
        chest.Animation.AddSequence("Closed", pixel);
        // Open has two frames with the font image first, so a DefaultFont quad over the chest
        // shows that the open animation has started; the test expects it to be gone one Frame
        // later.
        chest.Animation.AddSequence("Open", GameUnderTest.DefaultFont.Image, pixel);
        chest.Animation.SecondsPerFrame = 0.15f;
        InventoryItem key = new InventoryItem { Name = "Key" };
        chest.Item = key;
        GameUnderTest.AddObject(chest);
        Frame();
        Assert.Equal("Closed", chest.Animation.CurrentSequence);
        Assert.Single(Quads("SingleWhitePixel"));
        Assert.Equal("Open Chest", chest.ActionString);
        // Putting the key back is only offered while the chest is open, so the closed chest gives
        // null.
        Assert.Null(chest.GetItemInteractText(key));

        chest.Interact(null);
        Frame();
        Assert.True(chest.Open);
        Assert.Equal("Close Chest", chest.ActionString);
        Assert.Equal("Put Key in Chest", chest.GetItemInteractText(key));
        Assert.Contains(key, GameUnderTest.Scene.Drawables);
        // Opening puts the item at the chest's X and Y (5, 6) and adds it to the scene's
        // drawables.
        Assert.Equal(new[] { 5f, 6f }, new[] { key.X, key.Y });
        Assert.Equal(new[] { "Click" }, SoundsPlayed());
        Quad frame = Assert.Single(Quads("DefaultFont"));
        Assert.Equal(new[] { 5f, 6f, 10f, 10f }, new[] { frame.X, frame.Y, frame.Width, frame.Height });
        Frame();
        Assert.Empty(Quads("DefaultFont"));

        // Closing takes effect without a Frame. The sequence goes back to Closed and the key
        // leaves the drawables but stays the chest's Item, so the reopen below shows it again.
        chest.Interact(null);
        Assert.False(chest.Open);
        Assert.Equal("Closed", chest.Animation.CurrentSequence);
        Assert.DoesNotContain(key, GameUnderTest.Scene.Drawables);
        Assert.Same(key, chest.Item);
        Assert.Equal(new[] { "Click" }, SoundsPlayed());
        chest.Interact(null);
        Assert.Contains(key, GameUnderTest.Scene.Drawables);
    }

    [Fact]
    public void TheExampleOpensTheChestOnAClick()
    {
        TextWriter output = Console.Out;
        StringWriter written = new StringWriter();
        // This is a script that Example.Program.Main reads through Console.In. The test only
        // checks that the report for frame 4 shows the chest open.
        Console.SetIn(new StringReader("Escape\n\nmouse:100,264\n\n"));
        Console.SetOut(written);
        try
        {
            Example.Program.Main();
        }
        finally
        {
            // Restored in finally so that a throwing Main does not leave later output going into
            // the StringWriter.
            Console.SetOut(output);
        }
        Assert.Contains("frame 4: 9 sprites; sound Click; screen room, volume 100%, hints off, chest open", written.ToString());
    }
}
