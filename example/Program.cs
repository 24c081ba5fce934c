using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays Unity's part and no more: an 800x480 screen, the main camera and the host object, then
    /// one Update per line of standard input, a tenth of a second each, and OnApplicationQuit at the
    /// end of input or when the game asks to quit. A line holds the input
    /// of its frame, separated by spaces: KeyCode names held (Return, Escape, DownArrow...),
    /// mouse:X,Y for the left button held there, touch:ID,X,Y for a finger down there (screen
    /// pixels, origin bottom-left). Each frame prints what it drew and what changed.
    /// </summary>
    public static class Program
    {
        private static Dictionary<int, Touch> lastTouches = new Dictionary<int, Touch>();

        public static void Main()
        {
            Screen.width = 800;
            Screen.height = 480;
            Time.deltaTime = 0.1f;
            Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
            GameObject hostObject = new GameObject("Host");
            ExampleHost host = hostObject.AddComponent<ExampleHost>();
            hostObject.SendMessage("Start");
            ExampleGame game = (ExampleGame)host.PixGame;
            Console.WriteLine("started: game " + game.ScreenWidth + "x" + game.ScreenHeight + " at scale " + PixelEngine.PixGameBase.ScreenScale);

            string values = "";
            string line;
            for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
            {
                SetInput(line);
                hostObject.SendMessage("Update");
                Input.EndFrame();

                List<string> report = new List<string> { "frame " + frame + ": " + CountSprites() + " sprites" };
                foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
                {
                    if (!source.isPlaying) continue;
                    report.Add("sound " + source.clip.name);
                    // The placeholder clips are shorter than a frame, so they have ended by the next.
                    source.Stop();
                }
                foreach (string url in Application.openedURLs)
                {
                    report.Add("opened " + url);
                }
                Application.openedURLs.Clear();
                if (Application.quitRequested)
                {
                    report.Add("quit requested");
                }
                string nowValues = "screen " + (game.UserInterface.Elements[0] is RoomView ? "room" : "options")
                    + ", volume " + Math.Round(host.MasterVolume * 100) + "%, hints " + (game.ShowHints ? "on" : "off")
                    + ", chest " + (game.Chest.Open ? "open" : "closed");
                if (nowValues != values)
                {
                    report.Add(nowValues);
                    values = nowValues;
                }
                Console.WriteLine(string.Join("; ", report));
                if (Application.quitRequested) break;
            }
            hostObject.SendMessage("OnApplicationQuit");
            Console.WriteLine("quit");
        }

        private static void SetInput(string line)
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                Input.SetKey(key, false);
            }
            Input.SetMouseButton(0, false);
            Dictionary<int, Touch> touches = new Dictionary<int, Touch>();

            foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = token.Split(':');
                if (parts.Length == 1)
                {
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), token, true), true);
                    continue;
                }
                float[] numbers = Array.ConvertAll(parts[1].Split(','), n => float.Parse(n, CultureInfo.InvariantCulture));
                if (parts[0] == "mouse")
                {
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                    Input.SetMouseButton(0, true);
                }
                else
                {
                    Touch touch = new Touch { fingerId = (int)numbers[0], position = new Vector2(numbers[1], numbers[2]), phase = TouchPhase.Began };
                    Touch last;
                    if (lastTouches.TryGetValue(touch.fingerId, out last) && last.phase != TouchPhase.Ended)
                    {
                        touch.phase = last.position.x == touch.position.x && last.position.y == touch.position.y ? TouchPhase.Stationary : TouchPhase.Moved;
                    }
                    touches[touch.fingerId] = touch;
                }
            }

            // A finger down last frame and missing now has just lifted.
            foreach (Touch last in lastTouches.Values)
            {
                if (last.phase != TouchPhase.Ended && !touches.ContainsKey(last.fingerId))
                {
                    Touch ended = last;
                    ended.phase = TouchPhase.Ended;
                    touches[last.fingerId] = ended;
                }
            }
            lastTouches = touches;
            Input.SetTouches(new List<Touch>(touches.Values).ToArray());
        }

        /// <summary>
        /// Quads in the meshes of the batches shown this frame; a quad collapsed to one point is an
        /// unused one.
        /// </summary>
        private static int CountSprites()
        {
            int sprites = 0;
            foreach (SpriteBatch batch in UnityEngine.Object.FindObjectsOfType<SpriteBatch>())
            {
                Vector3[] vertices = batch.gameObject.GetComponent<MeshFilter>().mesh.vertices;
                for (int i = 0; i + 3 < vertices.Length; i += 4)
                {
                    if (!vertices[i].Equals(vertices[i + 1]) || !vertices[i].Equals(vertices[i + 3]))
                        ++sprites;
                }
            }
            return sprites;
        }
    }
}
