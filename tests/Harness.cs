using System.Collections.Generic;
using PixelEngine;
using UnityEngine;
using Xunit;

// The engine keeps its game, input and batches in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestHost : UnityHost
{
    public static int MaxHeight = 240;

    private void Start()
    {
        int width, height;
        SetScreenScale(MaxHeight, out width, out height);
        StartGame(new TestGame(width, height));
    }
}

public class TestGame : PixGameBase
{
    public bool Exited;

    public TestGame(int screenWidth, int screenHeight)
        : base(screenWidth, screenHeight)
    {
        WebsiteURL = "https://example.org/game";
    }

    public override void LoadContent()
    {
        base.LoadContent();
        foreach (string sound in new[] { "Click", "MenuMove", "MenuSelect" })
            LoadSound(sound, sound);
        PushGameState(new PixGameState());
    }

    public override void Exiting()
    {
        Exited = true;
    }
}

/// <summary>
/// A drawn quad read back from the meshes, in game units with the origin at the top left.
/// </summary>
public class Quad
{
    public string Texture;
    public float X, Y, Width, Height, Depth;
    public int Layer;
    public UnityEngine.Vector2[] UV;
    public UnityEngine.Color Color;
}

/// <summary>
/// Plays Unity's part as the example does: screen, main camera, host object, Start, then Updates.
/// </summary>
public static class Harness
{
    public static GameObject HostObject;
    public static TestHost Host;
    public static TestGame GameUnderTest;

    public static TestGame Start(int screenWidth = 800, int screenHeight = 480, bool touch = false)
    {
        Input.Reset();
        Application.openedURLs.Clear();
        Application.evaluatedScripts.Clear();
        Application.quitRequested = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        QualitySettings.vSyncCount = 0;
        SystemInfo.graphicsDeviceVersion = "OpenGL 4.5";
        SystemInfo.graphicsDeviceVendor = "Stand-in";
        AudioListener.volume = 1;
        Screen.width = screenWidth;
        Screen.height = screenHeight;
        Time.deltaTime = 0.1f;
        AppStore.StoreType = EAppStore.GooglePlay;
        AppStore.InAppPurchase = null;
        PixGameBase.SupportsTouch = touch;
        PixInputManager.UseUnityMouse = true;

        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        HostObject = new GameObject("Host");
        Host = HostObject.AddComponent<TestHost>();
        HostObject.SendMessage("Start");
        GameUnderTest = (TestGame)Host.PixGame;
        Frame();
        SoundsPlayed();
        return GameUnderTest;
    }

    public static void Frame()
    {
        HostObject.SendMessage("Update");
        Input.EndFrame();
    }

    /// <summary>
    /// Puts the mouse at a point in game units, with the button up or down, and runs a frame.
    /// </summary>
    public static void Mouse(float x, float y, bool down)
    {
        Input.mousePosition = new UnityEngine.Vector3(x * PixGameBase.ScreenScale, (GameUnderTest.ScreenHeight - y) * PixGameBase.ScreenScale, 0);
        Input.SetMouseButton(0, down);
        Frame();
    }

    /// <summary>
    /// An idle frame first, so the tap is not taken for the second half of a double tap.
    /// </summary>
    public static void Tap(float x, float y)
    {
        Frame();
        Mouse(x, y, true);
        Mouse(x, y, false);
    }

    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Frame();
        Input.SetKey(key, false);
        Frame();
    }

    public static T AddRoot<T>(T element) where T : UIElement
    {
        GameUnderTest.UserInterface.Add(element);
        return element;
    }

    public static List<Quad> Quads()
    {
        List<Quad> quads = new List<Quad>();
        foreach (SpriteBatch batch in Object.FindObjectsOfType<SpriteBatch>())
        {
            Mesh mesh = batch.gameObject.GetComponent<MeshFilter>().mesh;
            UnityEngine.Vector3[] v = mesh.vertices;
            UnityEngine.Vector2[] uv = mesh.uv;
            for (int i = 0; i + 3 < v.Length; i += 4)
            {
                if (v[i].Equals(v[i + 1]) && v[i].Equals(v[i + 3])) continue;
                quads.Add(new Quad
                {
                    Texture = batch.Texture.name,
                    X = v[i + 3].x,
                    Y = GameUnderTest.ScreenHeight - v[i + 3].y,
                    Width = v[i].x - v[i + 3].x,
                    Height = v[i + 3].y - v[i].y,
                    Depth = batch.Depth,
                    Layer = batch.gameObject.layer,
                    UV = new[] { uv[i], uv[i + 1], uv[i + 2], uv[i + 3] },
                    Color = mesh.colors[i]
                });
            }
        }
        return quads;
    }

    public static List<Quad> Quads(string texture)
    {
        return Quads().FindAll(q => q.Texture == texture);
    }

    /// <summary>
    /// Names of the clips whose sources are playing; they are stopped, as a short clip ends.
    /// </summary>
    public static List<string> SoundsPlayed()
    {
        List<string> played = new List<string>();
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            if (!source.isPlaying) continue;
            played.Add(source.clip.name);
            source.Stop();
        }
        return played;
    }
}
