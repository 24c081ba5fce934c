using PixelEngine;
using UnityEngine;

/// <summary>
/// One queued quad: its four corners, their UVs and one colour, in FillTriangles' corner order.
/// </summary>
public class SpriteBatchItem
{
    public static PixPool<SpriteBatchItem> Pool = new PixPool<SpriteBatchItem>();

    public Vector2[] UVs;
    public Vector3[] Vertices;
    public Color Color;
}
