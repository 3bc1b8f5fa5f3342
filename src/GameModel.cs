/*
 * Holds game-wide values as public static fields, so any script can read and change them without a
 * reference to an instance. Start and Update are empty. GameState and GameScene list the same
 * screens and play states, and GameScene adds InGame.
 */
using UnityEngine;

public class GameModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public enum GameState
	{
		SceneLoading,
		GameSoundPopUp,
		GameMenu,
		GameAbout,
		Gamehelp,
		GameScore,
		GameStateStanding,
		GameStatePlaying,
		GameStatePaused,
		GameStateGameOver
	};
	
	/// <summary>
	/// GameScene is a separate type from GameState, so converting between them needs a cast. The
	/// shared names have the same underlying values, 0 through 9.
	/// </summary>
	public enum GameScene
	{
		SceneLoading,
		GameSoundPopUp,
		GameMenu,
		GameAbout,
		Gamehelp,
		GameScore,
		GameStateStanding,
		GameStatePlaying,
		GameStatePaused,
		GameStateGameOver,
		InGame
	};
	
	/// <summary>
	/// Both start at the standing state rather than at loading.
	/// </summary>
	public static	GameState _GameState = GameState.GameStateStanding;
	public static	GameScene _GameScene = GameScene.GameStateStanding;
	
	
	/// <summary>
	/// Each array has one entry per index 0-9, and only index 0 starts at 1 in both lock arrays.
	/// </summary>
	public static int[] _mLockCar = new int[10] {1, 0, 0, 0, 0, 0, 0, 0, 0, 0};
	public static int[] _mLockPath = new int[10] {1, 0, 0, 0, 0, 0, 0, 0, 0, 0};
	/// <summary>
	/// The cost at index i is 4000 * i, for example 12000 at index 3 and 0 for the first.
	/// </summary>
	public static int[] _mRequiredCoin = new int[10] {0, 4000, 8000, 12000, 16000, 20000, 24000, 28000, 32000, 36000};
	
	public static float _mCarSpeed = 0.0f;
	
	public static float direction = 0.0f;
	public static bool mTouchRace = false;
	public static bool mMoveBg = false;
	public static bool mTouchBreak = false;
	
	public static float _mBGMOVEMENT = 1.0f;
	public static int _mTraveledDis = 0;
	/// <summary>
	/// These start at 7 and 3, which fall within the ten-entry arrays above.
	/// </summary>
	public static int _PathSelected = 7;
	public static int _CarSelected = 3;
	/// <summary>
	/// Health, player health and fuel all start at 20.
	/// </summary>
	public static float _Health = 20.0f;
	public static float _PlayerHealth = 20.0f;
	public static int _Coins = 10000;
	public static float _Fuel = 20.0f;
	public static bool _RemoveNegObj = false;
	public static int _DistanceMileStone = 0;
	public static int _BackDistanceMileStone = 0;
	public static float _JumpSpeedX = 0.0f;
	public static float _ObjPosX = 0.0f;
	
	public static bool _isBGSoundEnabled = false;
	public static bool _isCarSoundEnabled = false;
	
	public static bool _mJumpFuel = false;
	public static	bool _mFuelHelthAnn = false;
	public static bool _JumpNoticeFuel = false;

	public static bool _mJumpHealth = false;
	public static bool _JumpNoticeHealth = false;
	public static bool _mJump = false;
	public static bool _JumpNotice = false;

	public static float _mAirTimeNotice = 0.0f;
	public static int _mAirTime = 0;
	public static float _carY = 0.0f;
	
	public static bool _mPlayNegSound = false;
	public static bool _mDustRise = true;
	public static bool _mCarMovingForward = true;
	public static bool _mDriverInjured = false;
	public static float _FuelPOs = 0.0f;
	public static float _HealthPOs = 0.0f;
	public static int minButtonNum = 0;
	public static bool _CarTurned = false;
	
	public static bool _IsBuyPopUpOpen = false;
	public static int mActiveScene = 0;
	
	// Update is called once per frame
	void Update () {
	
	}
}
