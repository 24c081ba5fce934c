/*
 * Draws textured quads in Unity by collecting sprites into meshes, one GameObject per texture and
 * depth, found or created through GetSpriteBatch and cached in static dictionaries. Each Draw
 * turns a PixImage region into four UVs, four vertices with y flipped so y=0 is the screen's top
 * edge, and a color, stores them in a pooled SpriteBatchItem and puts the batch on the active
 * list. UpdateAll rebuilds each active batch's mesh, releases its items and spaces the batches
 * along z; ResetAll hides them and empties the list, and must run before the next round of Draw
 * calls, since UpdateMesh clears inUse and Activate would otherwise add a batch to the list again.
 */
using System.Collections.Generic;
using UnityEngine;
using Microsoft.Xna.Framework;
using PixelEngine;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class SpriteBatch : MonoBehaviour
{
    /// <summary>
    /// When false, each Draw writes 0 into the batch's own Depth field before building vertices, so
    /// its quads get z 0 and the value set in GetSpriteBatch is overwritten.
    /// </summary>
    public static bool DepthEnabled = true;

    static List<SpriteBatch> activeBatches = new List<SpriteBatch>();
    /// <summary>
    /// Keyed by texture, then by the exact float depth; depths that differ by any amount get
    /// separate batches and GameObjects.
    /// </summary>
    static Dictionary<Texture2D, Dictionary<float, SpriteBatch>> spriteBatches = new Dictionary<Texture2D, Dictionary<float, SpriteBatch>>();

    Texture2D texture;
    MeshRenderer meshRenderer;

    MeshFilter meshFilter;
    Mesh mesh;

    Vector3[] vertices;
    Color[] colors;
    Vector2[] uvs;
    int[] triangles;

    List<SpriteBatchItem> items = new List<SpriteBatchItem>();

    bool inUse = false;
    bool needTriangleReset = false;
    int previousVertexCount;

    public float Depth;

    public bool InUse { get { return inUse; } set { inUse = value; } }
    public Texture2D Texture
    {
        get { return texture; }
        set
        {
            texture = value;
            // Reading meshRenderer.material gives this renderer its own material instance, so each
            // batch holds its own texture without changing the shared TextureMaterial asset.
            meshRenderer.material.mainTexture = texture;
        }
    }

    public SpriteBatch()
    {
        vertices = new Vector3[4];
        uvs = new Vector2[4];
        colors = new Color[4];
        triangles = new int[6];
        FillTriangles();
        previousVertexCount = 4;
    }

    public static SpriteBatch GetSpriteBatch(PixImage image, float depth)
    {
        // Forcing depth 0 makes every draw of such an image share one batch for its texture.
        if (image.OneBatchOnly) depth = 0;

        Dictionary<float, SpriteBatch> batchesWithDepth;
        if (!spriteBatches.TryGetValue(image.Texture, out batchesWithDepth))
        {
            batchesWithDepth = new Dictionary<float, SpriteBatch>();
            spriteBatches[image.Texture] = batchesWithDepth;
        }
        if (batchesWithDepth.ContainsKey(depth))
            return batchesWithDepth[depth];
        else
        {
            SpriteBatch spriteBatch = CreateSpriteBatch(image.Texture);
            batchesWithDepth[depth] = spriteBatch;
            // Maps depth linearly between the camera's clip planes, scaled by .99 so depth 1 stays
            // inside the far plane: with near 0.3 and far 1000, depth 0.5 gives 0.3 + 999.7 × 0.5
            // × 0.99 ≈ 495.15 and depth 1 gives ≈ 989.7.
            spriteBatch.Depth = Camera.mainCamera.nearClipPlane + (Camera.mainCamera.farClipPlane - Camera.mainCamera.nearClipPlane) * depth * .99f;

            if (depth > 1)
            {
                spriteBatch.gameObject.layer = 9;
            }
            else
            {
                spriteBatch.gameObject.layer = 8;
            }


            return spriteBatch;
        }
    }

    /// <summary>
    /// Initialize must run before the Texture setter, because the setter writes to meshRenderer's
    /// material.
    /// </summary>
    protected static SpriteBatch CreateSpriteBatch(Texture2D texture)
    {
        GameObject go = new GameObject();
        go.AddComponent<SpriteBatch>();
        SpriteBatch spriteBatch = go.GetComponent<SpriteBatch>();
        spriteBatch.Initialize();
        spriteBatch.Texture = texture;
        return spriteBatch;
    }

    public void Initialize()
    {
        meshRenderer = gameObject.AddComponent<MeshRenderer>();

        meshFilter = gameObject.AddComponent<MeshFilter>();
        mesh = meshFilter.mesh;

        meshRenderer.material = Resources.Load("TextureMaterial") as Material;

        // The GameObject stays hidden until Activate switches it on at its first Draw.
        gameObject.SetActive(false);
    }

    public void Begin(bool sortByDepth)
    {

    }

    private void Activate()
    {
        if (!inUse)
        {
            activeBatches.Add(this);
            gameObject.SetActive(true);
            inUse = true;
        }
    }

    public void Draw(PixImage image, float x, float y, float depth, PixColor color, float scale = 1)
    {
        Rectangle re = new Rectangle(0, 0, image.Width, image.Height);
        Draw(image, x, y, ref re, depth, color, scale);
    }

    public void Draw(PixImage image, float x, float y, ref Rectangle srcRectangle, float depth, PixColor color, float scale = 1)
    {
        if (!DepthEnabled)
        {
            Depth = 0;
        }
        Activate();

        SpriteBatchItem sbi = SpriteBatchItem.Pool.ObtainObject();

        // UVs add the image's offset inside its texture and divide by the texture's actual size,
        // with V flipped because texture rows count from the bottom; the order right-bottom,
        // right-top, left-bottom, left-top matches the vertices. A 256×256 texture, offset (32,
        // 64) and source (0, 0, 16, 16) give U 0.125 to 0.1875 and V 0.6875 to 0.75.
        sbi.UVs = new Vector2[] { 
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight )
    };

        // ScreenHeight − y is the top edge in y-up world space. With ScreenHeight 480, x 10, y 20,
        // a 16×16 source and scale 2, the corners are (42, 428), (42, 460), (10, 428) and (10,
        // 460); z is the batch's Depth.
        sbi.Vertices = new Vector3[] { 
        new Vector3(x + srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y - srcRectangle.Height * scale, Depth),
        new Vector3(x + srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y, Depth),
        new Vector3(x, PixGame.Instance.ScreenHeight - y - srcRectangle.Height * scale, Depth),
        new Vector3(x, PixGame.Instance.ScreenHeight - y, Depth)
    };

        // PixColor bytes become 0–1 floats, e.g. 128 → about 0.502.
        sbi.Color = new Color((float)color.R / 255, (float)color.G / 255, (float)color.B / 255, (float)color.A / 255);

        items.Add(sbi);
    }

    public void Draw(PixImage image, ref Rectangle destRectangle, ref Rectangle srcRectangle, float depth, PixColor color, float scale = 1)
    {
        if (!DepthEnabled)
        {
            Depth = 0;
        }
        Activate();

        SpriteBatchItem sbi = SpriteBatchItem.Pool.ObtainObject();

        sbi.UVs = new Vector2[] { 
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight )
    };

        // The destination rectangle sets position and size while the source rectangle only picks
        // UVs; scale multiplies the width and height but not X and Y.
        sbi.Vertices = new Vector3[] { 
        new Vector3(destRectangle.X + destRectangle.Width * scale, PixGame.Instance.ScreenHeight - destRectangle.Y - destRectangle.Height * scale, Depth),
        new Vector3(destRectangle.X + destRectangle.Width * scale, PixGame.Instance.ScreenHeight - destRectangle.Y, Depth),
        new Vector3(destRectangle.X, PixGame.Instance.ScreenHeight - destRectangle.Y - destRectangle.Height * scale , Depth),
        new Vector3(destRectangle.X, PixGame.Instance.ScreenHeight - destRectangle.Y, Depth)
    };

        sbi.Color = new Color((float)color.R / 255, (float)color.G / 255, (float)color.B / 255, (float)color.A / 255);

        items.Add(sbi);
    }

    /// <summary>
    /// Sine and cosine of the current rotation, set by the rotated Draw just before its RotatePoint
    /// calls read them.
    /// </summary>
    float s, c;
    public void Draw(PixImage image, float x, float y, float depth, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, float scale = 1)
    {
        Rectangle re = new Rectangle(0, 0, image.Width, image.Height);
        Draw(image, x, y, ref re, depth, color, rotation, origin, scale);
    }

    public void Draw(PixImage image, float x, float y, ref Rectangle srcRectangle, float depth, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, float scale = 1)
    {
        if (!DepthEnabled)
        {
            Depth = 0;
        }

        Activate();

        SpriteBatchItem sbi = SpriteBatchItem.Pool.ObtainObject();

        sbi.UVs = new Vector2[] { 
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Right) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight ),
        new Vector2( (float) ( image.XOffset + srcRectangle.Left) / image.ActualWidth, (float) (image.ActualHeight - (image.YOffset + srcRectangle.Top)) / image.ActualHeight )
    };
        s = Mathf.Sin(rotation);
        c = Mathf.Cos(rotation);


        // Corner offsets are relative to the flipped (x, y). Height is negative because world y
        // points up. Scale sizes the quad and its origin alike.
        origin *= scale;
        sbi.Vertices = new Vector3[] { 
        RotatePoint(x, srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y, -srcRectangle.Height * scale, Depth, origin),
        RotatePoint(x, srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y, 0, Depth, origin),
        RotatePoint(x, 0, PixGame.Instance.ScreenHeight - y, -srcRectangle.Height * scale, Depth, origin),
        RotatePoint(x, 0, PixGame.Instance.ScreenHeight - y, 0, Depth, origin)
    };

        sbi.Color = new Color((float)color.R / 255, (float)color.G / 255, (float)color.B / 255, (float)color.A / 255);

        items.Add(sbi);
    }

    /// <summary>
    /// Turns a corner offset (x, y) about the origin and adds it to the flipped anchor (xOffset,
    /// yOffset); the origin's Y is added because corner heights are negative in y-up space. The
    /// turn is counterclockwise with y up: at rotation π/2 and origin (0, 0), corner (16, 0)
    /// becomes (0, 16), straight above the anchor.
    /// </summary>
    private Vector3 RotatePoint(float xOffset, float x, float yOffset, float y, float depth, Microsoft.Xna.Framework.Vector2 origin)
    {
        x -= origin.X;
        y += origin.Y;
        float tempX = x * c - y * s;
        float tempY = x * s + y * c;
        return new Vector3(tempX + xOffset, tempY + yOffset, depth);
    }

    private void FillTriangles()
    {
        // Each quad gets triangles (2, 1, 0) and (3, 1, 2), that is
        // left-bottom/right-top/right-bottom and left-top/right-top/left-bottom, both clockwise
        // with y up. The loop runs over vertices.Length, so triangles must hold vertices.Length /
        // 4 × 6 entries, as UpdateMesh allocates.
        for (int totalIndex = vertices.Length, triangleIndex = 0, vertexIndex = 0; vertexIndex < totalIndex; vertexIndex += 4)
        {
            triangles[triangleIndex++] = vertexIndex + 2;
            triangles[triangleIndex++] = vertexIndex + 1;
            triangles[triangleIndex++] = vertexIndex;

            triangles[triangleIndex++] = vertexIndex + 3;
            triangles[triangleIndex++] = vertexIndex + 1;
            triangles[triangleIndex++] = vertexIndex + 2;
        }
        needTriangleReset = true;
    }

    public void UpdateMesh()
    {
        int count = items.Count * 4;

        // Arrays grow whenever the quads no longer fit and shrink only above 32 vertices when less
        // than half is used: with 40 vertices and 4 quads, 16 × 2 = 32 < 40, so they are cut to
        // 16; at 32 or fewer they never shrink.
        if (count > vertices.Length || (vertices.Length > 32 && count * 2 < vertices.Length))
        {
            vertices = new Vector3[count];
            colors = new Color[count];
            uvs = new Vector2[count];

            triangles = new int[items.Count * 6];
            FillTriangles();
            previousVertexCount = count;
        }
        else if (count < previousVertexCount)
        {
            // Vertices left over from a larger earlier round collapse to one point, so their
            // triangles have no area and draw nothing while the arrays keep their size.
            for (int i = count; i < previousVertexCount; i++)
            {
                vertices[i].x = 0;
                vertices[i].y = 0;
                vertices[i].z = Depth;
            }
        }

        previousVertexCount = count;

        int vertIndex = 0;


        foreach (SpriteBatchItem sbi in items)
        {
            for (int vI = 0; vI < 4; vI++)
            {
                vertices[vertIndex + vI] = sbi.Vertices[vI];
            }
            for (int uvI = 0; uvI < 4; uvI++)
            {
                uvs[vertIndex + uvI] = sbi.UVs[uvI];
            }
            colors[vertIndex++] = sbi.Color;
            colors[vertIndex++] = sbi.Color;
            colors[vertIndex++] = sbi.Color;
            colors[vertIndex++] = sbi.Color;
        }

        // After the triangle array changes, Clear drops the old triangles first, since Unity
        // rejects new vertices when existing triangles index past the new vertex count.
        if (needTriangleReset)
        {
            mesh.Clear();
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        if (needTriangleReset)
        {
            mesh.triangles = triangles;
        }
        mesh.RecalculateBounds();

        // Items go back to the pool once copied, so a SpriteBatchItem must not be used after
        // UpdateMesh; the batch leaves inUse but stays in activeBatches and visible until
        // ResetAll.
        foreach (SpriteBatchItem sbi in items)
        {
            SpriteBatchItem.Pool.ReleaseObject(sbi);
        }
        items.Clear();
        inUse = false;
    }

    public static void ResetAll()
    {
        foreach (SpriteBatch sb in activeBatches)
        {
            sb.gameObject.SetActive(false);
        }
        activeBatches.Clear();
    }

    public static void UpdateAll()
    {
        // Batches get z positions counting down from the active count in activation order: with
        // three active batches the first activated gets z 3 and the last z 1, an offset added to
        // each vertex's Depth.
        float iter = activeBatches.Count;
        foreach (SpriteBatch sb in activeBatches)
        {
            sb.UpdateMesh();
            sb.transform.position = new Vector3(0, 0, iter);
            iter--;
        }
    }


}
