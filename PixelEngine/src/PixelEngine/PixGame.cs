using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// The game that UnityHost starts and drives: a stack of game states over one scene. The
    /// screen size is in game units and is fixed when the game is made.
    /// </summary>
    public class PixGame
    {
        public static PixGame Instance;
        public static int PixelScale = 1;

        private UnityHost host;
        private List<PixGameState> gameStates = new List<PixGameState>();
        private Dictionary<string, PixSound> sounds = new Dictionary<string, PixSound>();
        private bool hasControl = true;

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }
        public float SecondsElapsed { get; private set; }
        public UnityHost GameHost { get { return host; } }
        public PixScene Scene { get; private set; }
        public PixFont DefaultFont { get; private set; }
        public PixImage SingleWhitePixelImage { get; private set; }

        /// <summary>
        /// The address ShowWebsite opens.
        /// </summary>
        public string WebsiteURL { get; set; }

        public PixGameState CurrentGameState
        {
            get { return gameStates.Count > 0 ? gameStates[gameStates.Count - 1] : null; }
        }

        public PixUI UserInterface
        {
            get { return CurrentGameState == null ? null : CurrentGameState.UserInterface; }
        }

        public PixGame(int screenWidth, int screenHeight)
        {
            Instance = this;
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            Scene = new PixScene();
        }

        public void SetGameHost(UnityHost host)
        {
            this.host = host;
        }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
            DefaultFont = host.LoadFont("DefaultFont", "DefaultFont");
            SingleWhitePixelImage = host.LoadImage("SingleWhitePixel", "SingleWhitePixel");
        }

        public PixSound LoadSound(string name, string soundPath)
        {
            sounds[name] = host.LoadSound(name, soundPath);
            return sounds[name];
        }

        /// <summary>
        /// A name that was never loaded plays nothing.
        /// </summary>
        public void PlaySound(string name)
        {
            PixSound sound;
            if (sounds.TryGetValue(name, out sound))
            {
                sound.Play();
            }
        }

        public void PushGameState(PixGameState state)
        {
            gameStates.Add(state);
            state.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// The state below becomes the top one again and is laid out afresh.
        /// </summary>
        public void PopGameState()
        {
            gameStates.RemoveAt(gameStates.Count - 1);
            if (UserInterface != null)
            {
                UserInterface.NeedLayoutUpdate = true;
            }
        }

        /// <summary>
        /// Input first (touches, then the UI's input), then the top state and the scene. Nothing
        /// advances while control is lost.
        /// </summary>
        public void UpdateInternal(float secondsElapsed)
        {
            if (!hasControl) return;
            SecondsElapsed = secondsElapsed;

            PixInputManager inputManager = PixGameBase.InputManager;
            inputManager.Update(secondsElapsed);
            PixUI userInterface = UserInterface;
            if (userInterface != null)
            {
                userInterface.UpdateLayout();
                inputManager.UpdateUserInterface(userInterface);
                userInterface.HandleInput(inputManager);
            }

            if (CurrentGameState != null)
            {
                CurrentGameState.Update(secondsElapsed);
            }
            Scene.Update(secondsElapsed);
        }

        public void Draw()
        {
            host.BeginDrawImages(true);
            Scene.Draw();
            if (CurrentGameState != null)
            {
                CurrentGameState.Draw();
            }
            host.EndDrawImages();
        }

        public void ShowWebsite()
        {
            host.OpenURL(WebsiteURL);
        }

        public virtual void LostControl()
        {
            hasControl = false;
        }

        public virtual void RegainedControl()
        {
            hasControl = true;
        }

        public virtual void Exiting()
        {
        }
    }
}
