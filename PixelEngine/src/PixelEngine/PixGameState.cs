namespace PixelEngine
{
    /// <summary>
    /// One screen of the game, such as a menu or a room. Only the state on top of the game's stack
    /// is updated and drawn, and only its UI gets input.
    /// </summary>
    public class PixGameState
    {
        public PixUI UserInterface { get; private set; }

        public PixGameState()
        {
            UserInterface = new PixUI();
        }

        public virtual void Update(float secondsElapsed)
        {
        }

        public virtual void Draw()
        {
            UserInterface.Draw();
        }
    }
}
