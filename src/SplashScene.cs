/*
 * Splash screen that loads its background and screen size in Start, then on the first physics step
 * sets the game state and asks InitializeAddHandler to start a full ad for the Start position,
 * passing MainMenu. OnGUI draws nothing.
 */
using UnityEngine;

public class SplashScene : MonoBehaviour 
{
	private Texture2D 	_TextureBg;
	private int 		_ScreenWidth;
	private int 		_ScreenHeight;
	private bool 		_IsAddStarted;


	void Start ()
	{
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;
		_TextureBg =  Resources.Load ("SplashScreen/splash") as Texture2D;
	}
	void FixedUpdate ()
	{
		// Once only: the physics steps before the scene changes request nothing again.
		if (_IsAddStarted)
			return;
		_IsAddStarted = true;
		GameModel._GameState = GameModel.GameState.GameSoundPopUp;
		InitializeAddHandler.StartSkipFullAdd (InitializeAddHandler.AddPosition.Start, "MainMenu");
	}
	void OnGUI ()
	{
	}
	#region HelperFunction
	/// <summary>
	/// Scales x by Screen.width / 800 and y by Screen.height / 480.
	/// </summary>
	private float ScaleX (float x)
	{
		float proportioanlScaleX = ((Screen.width - 800) / 800.0f) * 100;
		float tempX = (x * proportioanlScaleX) / 100.0f;
		return (x + tempX);
	}
	private float ScaleY (float y)
	{
		float proportioanlScaleY = ((Screen.height - 480) / 480.0f) * 100;
		float tempY = (y * proportioanlScaleY) / 100.0f;
		return (y + tempY);
	}
	#endregion
}
