using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class InputTests
{
    private class Recorder : UIElement
    {
        public string Action;
        public bool Press, Clear;
        public List<string> Log = new List<string>();

        public Recorder()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public override void HandleInput(PixInputManager m)
        {
            // Injected presses and clears apply before the states are read. Both flags then reset,
            // so each affects one frame only.
            if (Press) m.AddPressed(Action);
            if (Clear) m.ClearPressed();
            Press = Clear = false;
            Log.Add((m.IsDown(Action) ? "D" : "") + (m.WasPressed(Action) ? "P" : "") + (m.WasReleased(Action) ? "R" : "")
                + (m.WasClicked(Action) ? "C" : "") + (m.GetInitialInput() ? "I" : ""));
        }

        public override bool HandleGesture(PixGesture g)
        {
            Log.Add(g.GestureType + " " + g.Position.X + "," + g.Position.Y + " " + g.Delta.X + "," + g.Delta.Y
                + (g.GestureType == EPixGestureType.Pinch ? " " + g.Position2.X + "," + g.Position2.Y + " " + g.Delta2.X + "," + g.Delta2.Y : ""));
            return true;
        }
    }

    /// <summary>
    /// Runs one frame with the element in place, then clears what it logged, so each test's log
    /// starts empty.
    /// </summary>
    private static Recorder Record(string action)
    {
        Start();
        Recorder recorder = AddRoot(new Recorder { Action = action });
        Frame();
        recorder.Log.Clear();
        return recorder;
    }

    /// <summary>
    /// Holds the key for the given number of frames, then runs one frame with it released.
    /// </summary>
    private static void Hold(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        for (int i = 0; i < frames; i++) Frame();
        Input.SetKey(key, false);
        Frame();
    }

    [Fact]
    public void ActionsReportDownPressedReleasedAndClicked()
    {
        Recorder recorder = Record("Continue");
        Hold(KeyCode.Space, 2);
        Hold(KeyCode.JoystickButton0, 1);
        recorder.Press = true;
        Frame();
        Frame();
        // Space held for two frames logs DPCI, D, R, and the joystick button held for one logs
        // DPCI, R. An injected press logs DP and then RC on the next frame, so its click comes
        // with the release rather than the press.
        Assert.Equal(new[] { "DPCI", "D", "R", "DPCI", "R", "DP", "RC" }, recorder.Log);

        recorder.Log.Clear();
        Input.SetKey(KeyCode.Space, true);
        recorder.Clear = true;
        Frame();
        Input.SetKey(KeyCode.Space, false);
        recorder.Action = "MenuDown";
        Input.SetAxis("LeftStickY", -1);
        Frame();
        recorder.Action = "MenuSelect";
        PixGameBase.InputManager.AddMapping("MenuSelect", new KeyMapping(PixInputKey.Left));
        Hold(KeyCode.LeftArrow, 1);
        // Clearing while Space is held leaves only D. The stick at -1 presses MenuDown (DPC). The
        // added Left key mapping presses MenuSelect for one frame (DPC) and then releases it (R).
        // Space's release is not seen because the tracked action changed.
        Assert.Equal(new[] { "D", "DPC", "DPC", "R" }, recorder.Log);
    }

    [Fact]
    public void AxesImagesAndControllerChoiceFollowTheirOrder()
    {
        Start();
        PixInputManager input = PixGameBase.InputManager;
        Input.SetKey(KeyCode.RightArrow, true);
        Input.SetAxis("LeftStickX", 0.5f);
        Input.SetAxis("DPadY", -1);
        Frame();
        Assert.Equal(new[] { 0.5f, -1f, 0f, 0f }, new[] { input.GetAxis("MoveLeftRight"), input.GetAxis("MoveUpDown"), input.GetAxis("LookUpDown"), input.GetAxis("Unknown") });
        Assert.Throws<System.ArgumentException>(() => Input.GetAxis("LeftTrigger"));
        Input.SetAxis("LeftStickX", 0);
        Input.SetKey(KeyCode.LeftArrow, true);
        Frame();
        Assert.Equal(0f, input.GetAxis("MoveLeftRight"));
        Input.SetKey(KeyCode.RightArrow, false);
        // Releasing Right with no frame in between already gives -1, so GetAxis reads the keys as
        // they are now.
        Assert.Equal(-1f, input.GetAxis("MoveLeftRight"));

        PixImage image = GameUnderTest.SingleWhitePixelImage;
        input.SetButtonImage(Buttons.A, image);
        input.AddMapping("Keys", new KeyMapping(PixInputKey.X));
        input.AddMapping("Keys", new ButtonMapping(Buttons.A));
        Assert.Same(image, input.GetInputImage("MenuSelect"));
        Assert.Null(input.GetInputImage("MenuNext"));
        // Keys gets no image even though its second mapping is button A, which has one.
        Assert.Null(input.GetInputImage("Keys"));
        Assert.Null(input.GetInputImage("Unknown"));

        Input.SetJoystickNames("Pad");
        Assert.True(input.UseControllerAsPrimaryInput());
        Input.SetJoystickNames();
        Assert.True(input.UseControllerAsPrimaryInput());
    }

    [Fact]
    public void MouseTouchesBecomeTapsDoubleTapsDragsHoldsAndFlicks()
    {
        Recorder recorder = Record("None");
        Frame();
        Frame();
        Time.deltaTime = 0.05f;
        Mouse(10, 10, true);
        Mouse(10, 10, false);
        Mouse(10, 10, true);
        Mouse(10, 10, false);
        Time.deltaTime = 0.1f;
        Tap(20, 10);
        Mouse(10, 10, true);
        Mouse(20, 10, true);
        Mouse(150, 10, true);
        Mouse(150, 10, false);
        Mouse(10, 10, true);
        Mouse(60, 10, true);
        Mouse(60, 10, false);
        Mouse(10, 10, true);
        Mouse(150, 10, false);
        for (int i = 0; i < 12; i++) Mouse(10, 10, true);
        recorder.Log.RemoveAll(entry => entry == "");
        // Two taps 0.05 s apart make a double tap. Dragging 10 to 20 to 150 logs deltas 10 and
        // 130, then a flick of 140 units over three 0.1 s frames: 140/0.3 = 466.67. The 50-unit
        // drag ends without a flick, while jumping 140 in one frame flicks at 1400. Twelve held
        // frames at one point give a hold.
        Assert.Equal(new[] { "Tap 10,10 0,0", "DoubleTap 10,10 0,0", "Tap 20,10 0,0", "Drag 20,10 10,0", "Drag 150,10 130,0",
            "Flick 10,10 466.66666,0", "Drag 60,10 50,0", "Flick 10,10 1400,0", "Hold 10,10 0,0" }, recorder.Log);
    }

    [Fact]
    public void TwoMovingTouchesPinchWithoutTapping()
    {
        Recorder recorder = Record("None");
        Touch first = new Touch { fingerId = 7, position = new UnityEngine.Vector2(100, 400), phase = TouchPhase.Began };
        Touch second = new Touch { fingerId = 3, position = new UnityEngine.Vector2(300, 400), phase = TouchPhase.Began };
        Input.SetTouches(first, second);
        Frame();
        first.phase = second.phase = TouchPhase.Moved;
        first.position = new UnityEngine.Vector2(80, 400);
        second.position = new UnityEngine.Vector2(320, 420);
        Input.SetTouches(first, second);
        Frame();
        first.phase = TouchPhase.Stationary;
        Input.SetTouches(first, second);
        Frame();
        first.phase = second.phase = TouchPhase.Ended;
        Input.SetTouches(first, second);
        Frame();
        recorder.Log.RemoveAll(entry => entry == "");
        // At scale 2 on a 480-high screen, finger 3 moves from 150,40 to 160,30 and finger 7 from
        // 50,40 to 40,40, giving one pinch. The stationary and released frames add no pinch or
        // tap.
        Assert.Equal(new[] { "Pinch 160,30 10,-10 40,40 -10,0" }, recorder.Log);
    }
}
