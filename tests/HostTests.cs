/*
 * Checks the host's start-up and per-update behaviour: camera placement and screen scale, vsync
 * and a half-pixel offset by platform and graphics device, clearing draws between frames, deferred
 * quit, on-screen keyboard answers, and pause and focus handling. Each test begins with Harness
 * Start, changes platform or input state, then drives frames.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class HostTests
{
    private static Camera UICamera()
    {
        return Object.FindObjectsOfType<Camera>().Last(c => c != Camera.main);
    }

    [Fact]
    public void StartPlacesCamerasAndScalesScreen()
    {
        // TestHost.Start reads MaxHeight when Start sends it the Start message, so it is set
        // before that and restored to 240 right after.
        TestHost.MaxHeight = 400;
        Start(1920, 1080);
        TestHost.MaxHeight = 240;

        // 1920x1080 at scale 3 is 640x360, within the 400 maximum height; scale 2 would give 540.
        Assert.Equal(3, PixGameBase.ScreenScale);
        Assert.Equal(new[] { 640, 360 }, new[] { GameUnderTest.ScreenWidth, GameUnderTest.ScreenHeight });
        Assert.Equal(0, QualitySettings.vSyncCount);
        Camera ui = UICamera();
        Assert.Equal(CameraClearFlags.Depth, ui.clearFlags);
        Assert.True(ui.orthographic);
        // 512 is 1 << 9, so the UI camera renders layer 9 only.
        Assert.Equal(512, ui.cullingMask);
        foreach (Camera camera in new[] { Camera.main, ui })
        {
            // The size is half the 360 height, and both cameras sit centred on the 640x360 game,
            // looking along +z.
            Assert.Equal(180f, camera.orthographicSize);
            Assert.Equal(new UnityEngine.Vector3(320, 180, -1), camera.transform.position);
            Assert.Equal(new UnityEngine.Vector3(0, 0, 1), camera.transform.forward);
        }
    }

    [Fact]
    public void DesktopAndWebPlayersGetVSyncAndDirect3D9GetsHalfPixelOffset()
    {
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.OSXWebPlayer })
        {
            Start();
            Application.platform = platform;
            SystemInfo.graphicsDeviceVersion = "Direct3D 9.0c [stand-in]";
            Host.StartGame(new TestGame(400, 240));
            Assert.Equal(1, QualitySettings.vSyncCount);
            // At the default 800x480 screen and scale 2, half a screen pixel is 0.25 game units,
            // added to the 200,120 centre.
            Assert.Equal(new UnityEngine.Vector3(200.25f, 120.25f, -1), Camera.main.transform.position);
        }
        Start();
        SystemInfo.graphicsDeviceVendor = "Emulated";
        // The fresh Start resets the device version, yet the UI camera is still expected to get
        // the 0.25 offset after this vendor change.
        Host.UpdateSpriteTransform();
        Assert.Equal(200.25f, UICamera().transform.position.x);
    }

    [Fact]
    public void UpdateDrawsOnlyThisFramesCallsAndExitQuitsOnTheNextUpdate()
    {
        Start();
        Harness.AddRoot(new TextBlock("Hi"));
        Frame();
        Assert.Equal(2, Quads("DefaultFont").Count);
        GameUnderTest.UserInterface.Elements.Clear();
        Frame();
        Assert.Empty(Quads());

        // Exit does not quit at once; the quit is requested only on the next Update.
        Host.Exit();
        Assert.False(Application.quitRequested);
        Frame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheKeyboardAnswersOnceOnTheUpdateAfterItIsDoneOrCancelled()
    {
        Start();
        List<string> answers = new List<string>();
        KeyboardInputCallback callback = (text, userData) => answers.Add((text ?? "null") + "/" + userData);
        Host.GetKeyboardInput("Name", "Your name", "Ann", callback, 1);
        TouchScreenKeyboard.lastOpened.text = "Bob";
        Frame();
        // Typed text is not reported until the keyboard is done. The second frame after done
        // checks that the answer comes only once.
        Assert.Empty(answers);
        TouchScreenKeyboard.lastOpened.done = true;
        Frame();
        Frame();
        Host.GetKeyboardInput("Name", "Your name", "Ann", callback, 2);
        TouchScreenKeyboard.lastOpened.wasCanceled = true;
        Frame();
        // A cancelled keyboard answers with null text.
        Assert.Equal(new[] { "Bob/1", "null/2" }, answers);
    }

    [Fact]
    public void ApplicationEventsReachTheGameOnlyOnceStarted()
    {
        GameObject early = new GameObject();
        early.AddComponent<UnityHost>();
        // A host with no started game must take these messages without failing.
        early.SendMessage("OnApplicationPause", true);
        early.SendMessage("OnApplicationFocus", true);

        Start();
        HostObject.SendMessage("OnApplicationPause", true);
        Frame();
        Assert.Equal(0.1f, GameUnderTest.SecondsElapsed);
        Time.deltaTime = 0.5f;
        Frame();
        // SecondsElapsed keeps the 0.1 of the last update that reached the game, so paused and
        // unfocused frames skip the game.
        Assert.Equal(0.1f, GameUnderTest.SecondsElapsed);
        HostObject.SendMessage("OnApplicationFocus", false);
        Frame();
        Assert.Equal(0.1f, GameUnderTest.SecondsElapsed);
        HostObject.SendMessage("OnApplicationFocus", true);
        Frame();
        // Regaining focus resumes updates with the new 0.5 delta, even though no unpause was sent.
        Assert.Equal(0.5f, GameUnderTest.SecondsElapsed);
        HostObject.SendMessage("OnApplicationQuit");
        Assert.True(GameUnderTest.Exited);
    }
}
