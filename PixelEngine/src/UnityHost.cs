/*
 * Runs a PixGame inside Unity as a MonoBehaviour. StartGame sets up the cameras, hands this host
 * to the game, and then initializes it and loads its content. Unity's per-frame Update then drives
 * the game's update and draw, resetting the SpriteBatch instances before and flushing them after.
 * The host also supplies platform services: screen metrics, volume, content loading from Unity
 * Resources, store links and the on-screen keyboard. Every draw call goes to a SpriteBatch chosen
 * by image and depth.
 */
using System;
using System.IO;
using System.Text;
using PixelEngine;

public class UnityHost : UnityEngine.MonoBehaviour
{

	/// <summary>
	/// Set by Exit. The quit happens at the next Update that is not hibernating.
	/// </summary>
	private bool doExit = false;
	/// <summary>
	/// While positive, Update only counts it down and skips the game's update and drawing.
	/// </summary>
	private float hibernateSeconds = 0f;

	public Microsoft.Xna.Framework.Matrix CameraTransform { get; set; }
	private Microsoft.Xna.Framework.Matrix spriteTransform = Microsoft.Xna.Framework.Matrix.Identity;
	
	private PixelEngine.PixImage image;
	private PixelEngine.PixGame pixGame;
	private UnityEngine.Camera uiCamera;
	/// <summary>
	/// Set by GetKeyboardInput and polled in Update until the keyboard is done or cancelled.
	/// </summary>
	private UnityEngine.TouchScreenKeyboard keyboard;
	private KeyboardInputCallback keyboardCallback;
	private object keyboardUserData;
	public PixGame PixGame
	{
		get
		{
			return pixGame;
		}
	}

	public bool IsTrialMode { get ; set ; }

	public float MasterVolume
	{
		get
		{
			return UnityEngine.AudioListener.volume;
		}
		set
		{
			UnityEngine.AudioListener.volume = value;
		}
	}

	public int ScreenPPI
	{
		get
		{
			// Unity reports dpi as a float, and the cast truncates it.
			return (int)UnityEngine.Screen.dpi;
		}           
	}

	public int ScreenWidth
	{
		get
		{
			return UnityEngine.Screen.width;
		}
	}

	public int ScreenHeight
	{
		get
		{
			return UnityEngine.Screen.height;
		}
	}

	
	
	/// <summary>
	/// Order matters here. uiCamera must exist before UpdateSpriteTransform configures it, and
	/// SetGameHost runs before Initialize so the game can use the host while it initializes.
	/// </summary>
	public virtual void StartGame(PixGame game)
	{
		pixGame = game;
		//fix to get windows games properly postioned
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
		{
			UnityEngine.QualitySettings.vSyncCount = 1;
		}

		UnityEngine.GameObject uiCameraObject = new UnityEngine.GameObject();
		uiCameraObject.AddComponent<UnityEngine.Camera>();
		uiCamera = uiCameraObject.GetComponent<UnityEngine.Camera>();
		// Clearing only depth lets the UI camera draw over the main camera's image without erasing
		// it.
		uiCamera.clearFlags = UnityEngine.CameraClearFlags.Depth;
		uiCamera.orthographic = true;
		uiCamera.cullingMask = 512;

		UpdateSpriteTransform();

		pixGame.SetGameHost(this);
		pixGame.Initialize();
		pixGame.LoadContent();
	}

	/// <summary>
	/// Gives both cameras the same orthographic view. The orthographic size is half the visible
	/// height in world units, so Screen.height / (2 * ScreenScale) makes one game unit span
	/// ScreenScale pixels. For example, 960 px at scale 4 gives a size of 120 and 240 visible
	/// units. On Direct3D 9 or an emulated device, both cameras are shifted by half a pixel,
	/// expressed in game units.
	/// </summary>
	public void UpdateSpriteTransform()
	{
		float positionOffset = 0;

		if(UnityEngine.SystemInfo.graphicsDeviceVersion.ToLower().StartsWith("direct3d 9") ||
		   UnityEngine.SystemInfo.graphicsDeviceVendor == "Emulated")
		{
			positionOffset = -0.5f / PixGameBase.ScreenScale;
		}
		
		UnityEngine.Camera.main.orthographicSize  = UnityEngine.Screen.height / (2f * PixGameBase.ScreenScale);
		UnityEngine.Camera.main.transform.position = new UnityEngine.Vector3(pixGame.ScreenWidth / 2 - positionOffset, pixGame.ScreenHeight / 2 - positionOffset, -1f);
		UnityEngine.Camera.main.transform.LookAt(new UnityEngine.Vector3(UnityEngine.Camera.main.transform.position.x, UnityEngine.Camera.main.transform.position.y, 1), new UnityEngine.Vector3(0, 1, 0));

		uiCamera.orthographicSize  = UnityEngine.Screen.height / (2f * PixGameBase.ScreenScale);
		uiCamera.transform.position = new UnityEngine.Vector3(pixGame.ScreenWidth / 2 - positionOffset, pixGame.ScreenHeight / 2 - positionOffset, -1f);
		uiCamera.transform.LookAt(new UnityEngine.Vector3(uiCamera.transform.position.x, uiCamera.transform.position.y, 1), new UnityEngine.Vector3(0, 1, 0));
	}  

	/// <summary>
	/// Picks the smallest whole scale, starting at 1, at which the screen height fits within
	/// maxHeight. For a 1920x1080 screen and a maxHeight of 400, scales 1, 2 and 3 give heights
	/// 1080, 540 and 360, so the scale is 3 and the size is 640x360. Integer division truncates
	/// both values.
	/// </summary>
	protected void SetScreenScale(int maxHeight, out int newWidth, out int newHeight)
	{
		int screenScale = 0;
		do
		{
			++screenScale;

			newWidth = UnityEngine.Screen.width / screenScale;
			newHeight = UnityEngine.Screen.height / screenScale;
		} while (newHeight > maxHeight);
		PixGameBase.ScreenScale = screenScale;
	}

	public void ResizeScreen(int newWidth, int newHeight)
	{
	}

	public void Run()
	{
	}

	public void Exit()
	{
		doExit = true;
	}

	public void OpenURL(string url)
	{
		// Web players open the link through browser JavaScript. Backslashes and single quotes are
		// escaped so the URL stays inside the quoted string literal, and a null URL becomes an
		// empty string there.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer)
		{
			string safeUrl = url == null ? "" : url.Replace("\\", "\\\\").Replace("'", "\\'");
			UnityEngine.Application.ExternalEval("window.open('" + safeUrl + "','Open URL')");
		}
		else
		{
			UnityEngine.Application.OpenURL(url);
		}
	}

	public void Suspend()
	{
	}

	public void RateGame()
	{
		ShowGamePage(AppStore.AppID);
	}

	/// <summary>
	/// Builds a store-specific URI from the app ID. Store types not listed do nothing.
	/// </summary>
	public void ShowGamePage(string appID)
	{
		switch (AppStore.StoreType)
		{
			case EAppStore.GooglePlay:
				OpenURL("market://details?id=" + appID);
				break;
			case EAppStore.Amazon:
				OpenURL("amzn://apps/android?p=" + appID);
				break;
			case EAppStore.IOS:
				OpenURL("itms-apps://itunes.apple.com/app/id" + appID);
				break;
			case EAppStore.Mac:
				OpenURL("macappstore://itunes.apple.com/app/id" + appID);
				break;
			case EAppStore.Nook://Nook is retired
			default:
				break;
		}
	}

	public void ShowCompanyInStore()
	{
		switch (AppStore.StoreType)
		{
			case EAppStore.GooglePlay:
				OpenURL("market://search?q=pub:Brarafen+Software");
				break;
			case EAppStore.Amazon:
				OpenURL("amzn://apps/android?p=" + AppStore.AppID + "&showAll=1");
				break;
			case EAppStore.IOS:
				OpenURL("itms-apps://itunes.com/apps/cyvivel");
				break;
			case EAppStore.Mac:
				OpenURL("http://appstore.com/mac/cyvivel");
				break;
			default:
				// Stores without a listing page fall back to the game's website.
				pixGame.ShowWebsite();
				break;
		}		
	}
	
	public void PurchaseGame()
	{
		// Uses in-app purchase when it is available; otherwise it opens the store page of the
		// upsell app.
		if (AppStore.InAppPurchase != null)
		{
			AppStore.InAppPurchase.Purchase();
		}
		else
		{
			ShowGamePage(AppStore.UpsellAppID);
		}
	}

	public void GetKeyboardInput(string title, string description, string defaultText, KeyboardInputCallback callback, object userData)
	{
		// Update calls back once the keyboard is done or cancelled.
		keyboard = UnityEngine.TouchScreenKeyboard.Open(defaultText);
		// Only one request is tracked, so a second call replaces the first keyboard and its
		// callback before the first one answers.
		keyboardCallback = callback;
		keyboardUserData = userData;
	}

	public System.IO.Stream OpenContentStream(string path)
	{
		// Unity Resources paths use forward slashes, hence the replacement. A missing or non-text
		// asset causes a FileNotFoundException, and the returned stream is read-only over the
		// asset's bytes.
		UnityEngine.TextAsset content = UnityEngine.Resources.Load(path.Replace("\\", "/")) as UnityEngine.TextAsset;
		if (content == null)
		{
			throw new FileNotFoundException("No content at " + path, path);
		}
		return new MemoryStream(content.bytes, false);
	}

	public PixImage LoadImage(string imageName, string imagePath)
	{
		// A missing asset, or one that is not a Texture2D, becomes null through the as cast and is
		// passed to PixImage as null. The result is also kept in the image field.
		image = new PixImage(UnityEngine.Resources.Load(imagePath.Replace("\\", "/")) as UnityEngine.Texture2D);
		return image;
	}

	public PixFont LoadFont(string name, string fontPath)
	{
		return new PixFont(LoadImage(name, fontPath));
	}

	public PixSound LoadSound(string name, string soundPath)
	{
		UnityEngine.AudioClip loadedSound = UnityEngine.Resources.Load(soundPath.Replace("\\", "/")) as UnityEngine.AudioClip;
		return new PixSound(name, new PixelEngine.SoundEffect(loadedSound));
	}

	public void ClearDepth()
	{
		// This host uses Z-translation for depth, not XNA depth buffer stuff
	}

	public void ClearScreen(PixColor color)
	{
	}

	public void BeginDrawImages(bool depthEnabled)
	{
		// Applies to the SpriteBatch instances used by the draw calls that follow.
		SpriteBatch.DepthEnabled = depthEnabled;
	}

	public void EndDrawImages()
	{
	}

	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color)
	{
		// Coordinates are cast to int, which truncates toward zero, so 10.7 draws at 10.
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, depth, color);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, depth, color, scale);
	}

	public void DrawImage(PixImage image, float depth, ref Microsoft.Xna.Framework.Rectangle destRect, PixColor color)
	{
		// The source rectangle starts at the image's top-left corner and has the destination's
		// size, so this draws that part of the image at the destination position.
		Microsoft.Xna.Framework.Rectangle srcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, destRect.Width, destRect.Height);
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, destRect.X, destRect.Y, ref srcRectangle, depth, color);
	}

	public void DrawImage(PixImage image, float depth, ref Microsoft.Xna.Framework.Rectangle destRect, PixColor color, float scale)
	{
		Microsoft.Xna.Framework.Rectangle srcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, destRect.Width, destRect.Height);
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, destRect.X, destRect.Y, ref srcRectangle, depth, color, scale);
	}

	public void DrawImage(PixImage image, float depth, ref Microsoft.Xna.Framework.Rectangle srcRect, ref Microsoft.Xna.Framework.Rectangle destRect, PixColor color)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, ref destRect, ref srcRect, depth, color);
	}

	public void DrawImage(PixImage image, float depth, ref Microsoft.Xna.Framework.Rectangle srcRect, ref Microsoft.Xna.Framework.Rectangle destRect, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, ref destRect, ref srcRect, depth, color, scale);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, ref Microsoft.Xna.Framework.Rectangle srcRect, PixColor color)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, ref srcRect, depth, color);
	}
	private int mod(int x, int m) {
		return (x%m + m)%m;
	}

	public void DrawImage(PixImage image, float x, float y, float depth, ref Microsoft.Xna.Framework.Rectangle srcRect, PixColor color, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, ref srcRect, depth, color, scale);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, depth, color, rotation, origin, scale);
	}

	public void DrawImage(PixImage image, float x, float y, float depth, ref Microsoft.Xna.Framework.Rectangle srcRect, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, float scale)
	{
		SpriteBatch.GetSpriteBatch(image, depth).Draw(image, (int) x, (int) y, ref srcRect, depth, color, rotation, origin, scale);
	}

	public void DrawText(StringBuilder stringBuilder, PixFont font, float x, float y, float depth, PixColor color, float scale)
	{
		font.DrawString(stringBuilder, (int) x, (int) y, depth, color, scale);
	}

	public void BeginDrawModels()
	{
	}

	public void EndDrawModels()
	{
	}

	private void Update()
	{
		if (hibernateSeconds > 0) {
			hibernateSeconds -= UnityEngine.Time.deltaTime;
		} else {
			// Batches are reset before the game draws and flushed by UpdateAll afterwards, so each
			// frame renders only that frame's calls.
			SpriteBatch.ResetAll();

			if (doExit) {
				UnityEngine.Application.Quit ();
			}

			if (AppStore.InAppPurchase != null) {
				AppStore.InAppPurchase.Update (UnityEngine.Time.deltaTime);
			}

			// A cancelled keyboard answers null, as XNA's keyboard input does.
			if (keyboard != null && (keyboard.done || keyboard.wasCanceled)) {
				UnityEngine.TouchScreenKeyboard closed = keyboard;
				// Clearing the field before the callback runs lets the callback open a new
				// keyboard without it being dropped.
				keyboard = null;
				keyboardCallback (closed.wasCanceled ? null : closed.text, keyboardUserData);
			}

			pixGame.UpdateInternal (UnityEngine.Time.deltaTime);
			pixGame.Draw ();		
		
			//draw any pending render calls
			SpriteBatch.UpdateAll ();
		}
	}

	private void OnApplicationQuit()
	{
		pixGame.Exiting();
	}

	private void OnApplicationPause()
	{
		// pixGame stays null until StartGame runs, and Unity can send pause and focus events
		// before then.
		if (pixGame != null) {
			pixGame.LostControl ();
		}
	}

	private void OnApplicationFocus(bool focus)
	{
		if (focus && pixGame != null) {
			pixGame.RegainedControl ();
		}
	}
}
