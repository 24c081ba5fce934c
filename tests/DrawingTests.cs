/*
 * Checks that each DrawImage overload becomes a quad in a sprite batch mesh, and that batches are
 * grouped and resized across frames. Each test adds a scene drawable that replays a lambda on
 * every Draw, runs Frame, then reads the quads back with Quads. Because the lambda captures
 * locals, changing them between frames changes the next frame's draws.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class DrawingTests
{
    /// <summary>
    /// Replays the captured calls each time the scene draws it, so one instance issues the same
    /// draws every frame.
    /// </summary>
    private class DrawCalls : PixDrawable
    {
        public Action Calls;

        public override void Draw()
        {
            Calls();
        }
    }

    private static void DrawEachFrame(Action calls)
    {
        GameUnderTest.Scene.Add(new DrawCalls { Calls = calls });
    }

    [Fact]
    public void EachDrawFormEndsAsAQuadWithFlippedPositionsUVsAndColour()
    {
        Start();
        PixImage font = GameUnderTest.DefaultFont.Image;
        PixColor red = new PixColor(255, 0, 0, 255);
        Rectangle glyph = new Rectangle(8, 16, 8, 8);
        Rectangle dest = new Rectangle(30, 40, 20, 10);
        DrawEachFrame(() =>
        {
            Host.DrawImage(font, 10, 20, 0.5f, ref glyph, red);
            Host.DrawImage(font, 10, 20, 0.5f, ref glyph, red, 2);
            Host.DrawImage(font, 0.5f, ref glyph, ref dest, red);
            Host.DrawImage(font, 0, 0, 0.5f, red);
            Host.DrawImage(font, 0.5f, ref dest, red);
            Host.DrawImage(font, 10, 20, 2f, red, 0, new Microsoft.Xna.Framework.Vector2(4, 4), 2);
            Host.DrawImage(font, 10, 20, 3f, ref glyph, red, MathHelper.PiOver2, new Microsoft.Xna.Framework.Vector2(4, 4), 2);
        });
        Frame();

        // Sorting by depth, then X, then width gives an order that does not depend on how the
        // batches are enumerated.
        Quad[] quads = Quads("DefaultFont").OrderBy(q => q.Depth).ThenBy(q => q.X).ThenBy(q => q.Width).ToArray();
        // Expected: the whole 128x48 font image; the 8x8 glyph, plain and scaled by 2; both
        // destination-rectangle draws; the image scaled by 2 about origin 4,4, so it starts at
        // 10-8, 20-8; and the rotated glyph, which reads back with height -16.
        Assert.Equal(new[] { "0 0 128 48", "10 20 8 8", "10 20 16 16", "30 40 20 10", "30 40 20 10", "2 12 256 96", "2 28 16 -16" },
            quads.Select(q => Math.Round(q.X) + " " + Math.Round(q.Y) + " " + Math.Round(q.Width) + " " + Math.Round(q.Height)));
        // The glyph at x 8..16, y 16..24 of the 128x48 image gives u 0.0625..0.125, and v flipped
        // from the bottom: 1-16/48 = 2/3 and 1-24/48 = 0.5.
        Assert.Equal(new[] { 0.125f, 0.5f, 0.125f, 2 / 3f, 0.0625f, 0.5f, 0.0625f, 2 / 3f },
            quads[1].UV.SelectMany(uv => new[] { uv.x, uv.y }));
        Assert.Equal(new UnityEngine.Color(1, 0, 0, 1), quads[1].Color);
        // A layer depth of 0.5 is expected at 0.3 + 999.7*0.5*0.99, about 495.15.
        Assert.Equal(0.3f + 999.7f * 0.5f * 0.99f, quads[1].Depth, 3);
        Assert.Equal(quads[1].UV, quads[6].UV);
        // Only the draws at depths 2 and 3 are expected on layer 9.
        Assert.Equal(new[] { 8, 8, 8, 8, 8, 9, 9 }, quads.Select(q => q.Layer));
    }

    [Fact]
    public void BatchesAreKeptPerTextureAndDepthAndTheirArraysGrowAndShrink()
    {
        Start();
        PixImage font = GameUnderTest.DefaultFont.Image;
        PixImage pixel = GameUnderTest.SingleWhitePixelImage;
        int count = 20;
        DrawEachFrame(() =>
        {
            for (int i = 0; i < count; i++)
                Host.DrawImage(font, i, 0, 0.25f, PixColor.White);
            Host.DrawImage(font, 0, 0, 0.75f, PixColor.White);
            Host.DrawImage(pixel, 0, 0, 0.25f, PixColor.White);
        });
        Func<SpriteBatch> batch = () => SpriteBatch.GetSpriteBatch(font, 0.25f);
        Func<int> vertices = () => batch().gameObject.GetComponent<MeshFilter>().mesh.vertices.Length;

        Frame();
        Assert.Equal(22, Quads().Count);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<SpriteBatch>().Length);
        Assert.Equal(3f, batch().transform.position.z);
        // Twenty quads of four vertices each give 80.
        Assert.Equal(80, vertices());

        count = 5;
        Frame();
        Assert.Equal(20, vertices());
        count = 3;
        Frame();
        // Dropping from 5 to 3 quads keeps the 20-vertex array. The two spare quads read back
        // collapsed, so Quads skips them and counts 3 plus the other two batches' quads.
        Assert.Equal(20, vertices());
        Assert.Equal(5, Quads().Count);
        count = 6;
        Frame();
        Assert.Equal(24, vertices());
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Quads("DefaultFont").Where(q => q.Height == 48 && q.Depth < 300).Select(q => (int)q.X).OrderBy(x => x));

        font.OneBatchOnly = true;
        Frame();
        font.OneBatchOnly = false;
        // With OneBatchOnly set, the font's two depths are expected to share one batch, leaving
        // that batch and the pixel batch.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SpriteBatch>().Length);
    }
}
