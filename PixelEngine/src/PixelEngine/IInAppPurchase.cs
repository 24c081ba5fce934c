namespace PixelEngine
{
    /// <summary>
    /// A store's in-app purchase service. Purchase asks for the game to be bought; Update runs once
    /// a frame so the service can answer.
    /// </summary>
    public interface IInAppPurchase
    {
        void Purchase();
        void Update(float secondsElapsed);
    }
}
