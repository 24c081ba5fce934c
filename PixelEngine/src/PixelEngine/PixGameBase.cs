namespace PixelEngine
{
    /// <summary>
    /// The base for games: input with the default mappings, and entities put into and out of the
    /// scene.
    /// </summary>
    public class PixGameBase : PixGame
    {
        /// <summary>
        /// Screen pixels per game unit, set by UnityHost.SetScreenScale.
        /// </summary>
        public static int ScreenScale = 1;
        public static bool SupportsTouch;
        public static PixInputManager InputManager;

        public PixGameBase(int screenWidth, int screenHeight)
            : base(screenWidth, screenHeight)
        {
            InputManager = new PixInputManager();
            InputManager.AddDefaultMappings();
        }

        public void AddObject(PixEntity entity)
        {
            Scene.Add(entity);
            entity.AddedToGame();
        }

        public void RemoveObject(PixEntity entity)
        {
            Scene.Remove(entity);
        }
    }
}
