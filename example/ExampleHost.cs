using PixelEngine;

namespace Example
{
    /// <summary>
    /// The Unity script that starts the game: the screen is scaled so the game is at most 240 units
    /// tall, and the mouse acts as a touch.
    /// </summary>
    public class ExampleHost : UnityHost
    {
        private void Start()
        {
            PixInputManager.UseUnityMouse = true;
            int width, height;
            SetScreenScale(240, out width, out height);
            StartGame(new ExampleGame(width, height));
        }
    }
}
