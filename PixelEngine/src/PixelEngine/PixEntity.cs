namespace PixelEngine
{
    /// <summary>
    /// A thing in the game world that the player can interact with, drawn with its animation's
    /// current frame.
    /// </summary>
    public class PixEntity : PixDrawable
    {
        public PixAnimation Animation { get; set; }

        /// <summary>
        /// What interacting would do, for the player to read; null when there is nothing to do.
        /// </summary>
        public virtual string ActionString
        {
            get { return null; }
        }

        public PixEntity()
        {
            Animation = new PixAnimation();
        }

        /// <summary>
        /// Called once the game has put the entity into its scene.
        /// </summary>
        public virtual void AddedToGame()
        {
        }

        public virtual void Interact(PixEntity entity)
        {
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            Animation.Update(secondsElapsed);
        }

        public override void Draw()
        {
            Image = Animation.CurrentFrame;
            base.Draw();
        }
    }
}
