/*
 * Drives the car selection screen: it shows the chosen car's name, coin total and sound, share and
 * rate buttons, and opens the chosen car's level if that car is unlocked. Start loads textures and
 * buttons, starts sounds and reads each car's lock state from PlayerPrefs. Update and OnGUI then
 * route input and drawing to one layer per frame: the buy popup first, then the rate-us popup,
 * otherwise the main screen. The selected car index lives in GameModel.minButtonNum, which other
 * code can change. Update notices that change and swaps the car sound clip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Slection : MonoBehaviour 
{

	/// <summary>
	/// IDs given to each GuiButton and handed back to ButtonClicked through ButtonPressedEvent; the
	/// settings button carries BUTTON_ID_RATE_US, so pressing it opens the rate-us popup.
	/// </summary>
	private const int BUTTON_ID_CARSOUND_ON 		= 4;
	private const int BUTTON_ID_CARSOUND_OFF 		= 5;
	private const int BUTTON_ID_BGSOUND_ON 			= 6;
	private const int BUTTON_ID_BGSOUND_OFF 		= 7;
	private const int BUTTON_ID_SHAREAPP 			= 8;
	private const int BUTTON_ID_RATE_US				= 9;
	private GuiButton 		mButtonCarSoundOn;
	private GuiButton 		mButtonCarSoundOff;
	private GuiButton 		mButtonBgSoundOn;
	private GuiButton 		mButtonBgSoundOff;
	private GuiButton 		mButtonShareApp;
	private GuiButton 		mButtonSetting;
	private Texture2D 		_mTextureCarNameBg;
	private Rect 	  		_mRectCarNameBg;
	/// <summary>
	/// Ten name textures, indexed by GameModel.minButtonNum, so the selected car index has to stay
	/// within 0 to 9 here.
	/// </summary>
	private Texture2D[]		_mTextureCarName = new Texture2D[10];
	private Rect 	  		_mRectCarName;
	/// <summary>
	/// Engine clips indexed by GameModel.minButtonNum; the array needs an entry for every
	/// selectable car.
	/// </summary>
	[SerializeField] private AudioClip[] 	_mCarSounds;
	private	AudioPlayer1 	_AudioPlayer;
	/// <summary>
	/// Car index whose clip is loaded into the AudioSource; Update compares it with minButtonNum to
	/// detect a new selection.
	/// </summary>
	private int				_mFirstCar;
	private bool 			_mCarSound;
	private bool 			_mBgSound;
	private RateusPopup 	_RateUsPopup;

	public Button[] LockBttn;
	public Button[] CarRate;
	public Button FreeUnlock;
	public Button FreeUnlock1;

	private string subject 	= "Action Game for You";
	private string body 	= "Hi! Please download exciting 'Action' game. https://share.example/action-game";


	[SerializeField]private GUISkin 		_GuiSkin;
	private GUIStyle						_SpeedStyle;
	/// <summary>
	/// Coin total shown on screen, re-read from PlayerPrefs every Update so coins granted elsewhere
	/// appear at once.
	/// </summary>
	private int	 	_Coins;

	private BuyPopUP								mBuyPopUP;
	private BannerAddImp 						_BannerAddImp;
	/// <summary>
	/// True while ShareScreenshot runs, so repeated share presses don't start overlapping share
	/// intents.
	/// </summary>
	private bool									mIsProcessing;

	#region MonoBehaviour FUnctions
	void Awake ()
	{
		// Runs before Start, so SoundHandler already sees the saved car when it picks the clip; a
		// missing key gives car 0.
		GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedCar");
	}
	// Use this for initialization
	void Start () 
	{
		_SpeedStyle = new GUIStyle(); 		
		_SpeedStyle.fontSize = (int) ScaleX(33);


		LoadTexture ();
		LoadButton ();
		SoundHandler ();
		_RateUsPopup = new RateusPopup();
		// A stored 1 means unlocked; a missing "Car"+i key reads as 0, so the car stays locked.
		for(int i=0;i<GameModel._mLockCar.Length;i++)
		{
			GameModel._mLockCar[i]=PlayerPrefs.GetInt("Car"+i);
		}
		// Car 0 is unlocked whatever is stored.
		GameModel._mLockCar[0]=1;
		CheckCarLock ();
		_Coins = PlayerPrefs.GetInt("TotalCoins");
		mBuyPopUP = new BuyPopUP();
		_BannerAddImp = GetComponent<BannerAddImp> ();
		ELNONOR_PromotionHandler.CheckUnlockStatus ();
		checkActiviation ();
		CheckUnLockActivation ();
	}
	/// <summary>
	/// Hides the rate and lock overlays of every unlocked car; LockBttn and CarRate need at least
	/// as many entries as GameModel._mLockCar, or indexing throws.
	/// </summary>
	void CheckCarLock()
	{
		for (int i = 0; i < GameModel._mLockCar.Length; i++) 
		{
			if(GameModel._mLockCar[i]==1)
			{
				CarRate[i].GetComponent<RectTransform>().gameObject.SetActive (false);
				LockBttn[i].GetComponent<RectTransform>().gameObject.SetActive (false);
			}
		}
	}
	#endregion

	#region Texture And Button
	private void SoundHandler ()
	{
		// The scene needs an object tagged AudioPlayer carrying AudioPlayer1, or the next line
		// throws; music already playing carries on without restarting.
		GameObject lAudioSource = GameObject.FindGameObjectWithTag ("AudioPlayer");
		_AudioPlayer = lAudioSource.GetComponent<AudioPlayer1>();
		if(GameModel._isBGSoundEnabled && !_AudioPlayer.IsAudioPlaying)
		{
			_AudioPlayer.PlaySound();	
		}
		_mFirstCar = GameModel.minButtonNum;
		GetComponent<AudioSource>().clip = _mCarSounds [GameModel.minButtonNum];
		if (GameModel._isCarSoundEnabled) {
			GetComponent<AudioSource>().volume=0.3f;
			GetComponent<AudioSource>().Play ();
		}
	}
	/// <summary>
	/// Name textures load from files named 1 to 10, so texture i comes from file i+1.
	/// </summary>
	private void LoadTexture ()
	{
		_mTextureCarNameBg = Resources.Load ("Selection/carselection/Name-Board") as Texture2D;
		for(int i=0;i<_mTextureCarName.Length;i++)
		{
			_mTextureCarName[i] = Resources.Load ("Selection/carselection/name/"+(i+1)) as Texture2D;
		}
		InitializeRect ();
	}
	/// <summary>
	/// Centres the name board horizontally; the negative y of 33 scaled units puts its top above
	/// the screen edge.
	/// </summary>
	private void InitializeRect ()
	{
		float width = ScaleX (_mTextureCarNameBg.width);
		float height = ScaleY (_mTextureCarNameBg.height);
		float x = (Screen.width - width) / 2;
		float y = -ScaleY (33);
		_mRectCarNameBg = new Rect (x, y, width, height);
	}
	/// <summary>
	/// The buttons are laid out in screen space from the bottom edge, inset 10 scaled units. Each
	/// on/off pair shares one position, and Update and OnGUI use only the member that matches the
	/// current setting, so the pair appears to toggle.
	/// </summary>
	private void LoadButton ()
	{
		float x = 0;
		float y = 0;
		
		mButtonCarSoundOn = new GuiButton ("Selection/carselection/sound-on", x, y, BUTTON_ID_CARSOUND_ON);
		mButtonCarSoundOn.X = ScaleX (10);
		mButtonCarSoundOn.Y = Screen.height - mButtonCarSoundOn.Height - (ScaleY (10));

		mButtonCarSoundOff = new GuiButton ("Selection/carselection/sound-off", x, y, BUTTON_ID_CARSOUND_OFF);
		mButtonCarSoundOff.X = ScaleX (10);
		mButtonCarSoundOff.Y = Screen.height - mButtonCarSoundOff.Height - (ScaleY (10));

		mButtonBgSoundOn = new GuiButton ("Selection/carselection/music", x, y, BUTTON_ID_BGSOUND_ON);
		// Placed to the right of the car sound button, offset by its own width plus 15 scaled
		// units.
		mButtonBgSoundOn.X = mButtonCarSoundOn.X + mButtonBgSoundOn.Width + (ScaleX (15));
		mButtonBgSoundOn.Y = Screen.height - mButtonBgSoundOn.Height - (ScaleY (10));

		mButtonBgSoundOff = new GuiButton ("Selection/carselection/music-off", x, y, BUTTON_ID_BGSOUND_OFF);
		mButtonBgSoundOff.X = mButtonCarSoundOn.X + mButtonBgSoundOff.Width + (ScaleX (15));
		mButtonBgSoundOff.Y = Screen.height - mButtonBgSoundOff.Height - (ScaleY (10));

		mButtonShareApp = new GuiButton ("Selection/carselection/share-button", x, y, BUTTON_ID_SHAREAPP);
		mButtonShareApp.X = Screen.width - mButtonShareApp.Width - (ScaleX (10));
		mButtonShareApp.Y = Screen.height - mButtonShareApp.Height - (ScaleY (10));

		mButtonSetting = new GuiButton ("Selection/carselection/settings", x, y, BUTTON_ID_RATE_US);
		// Sits to the left of the share button, which is anchored at the bottom-right corner.
		mButtonSetting.X = mButtonShareApp.X - mButtonSetting.Width - (ScaleX (15));
		mButtonSetting.Y = Screen.height - mButtonSetting.Height - (ScaleY (10));
		
		mButtonCarSoundOn.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonCarSoundOff.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonBgSoundOn.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonBgSoundOff.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonShareApp.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
		mButtonSetting.ButtonPressedEvent += new GuiButton.ButtonPressed (ButtonClicked);
	}
	/// <summary>
	/// The "on" buttons are shown while a sound is enabled, so pressing one turns that sound off;
	/// the "off" buttons turn it back on, and the car sound restarts at volume 0.3.
	/// </summary>
	private void ButtonClicked (int id)
	{
		switch (id)
		{
		case BUTTON_ID_CARSOUND_ON :
			GameModel._isCarSoundEnabled = false;
			GetComponent<AudioSource>().Stop(); 
			break;
		case BUTTON_ID_CARSOUND_OFF :
			GameModel._isCarSoundEnabled = true;
			GetComponent<AudioSource>().volume=0.3f;
			GetComponent<AudioSource>().Play (); 
			break;
		case BUTTON_ID_BGSOUND_ON :
			GameModel._isBGSoundEnabled = false;
			_AudioPlayer.StopSound();
			break;
		case BUTTON_ID_BGSOUND_OFF :
			GameModel._isBGSoundEnabled = true;
			_AudioPlayer.PlaySound();
			break;
		case BUTTON_ID_SHAREAPP :
			if(!mIsProcessing)
				StartCoroutine("ShareScreenshot");
			break;
		case BUTTON_ID_RATE_US :
			_RateUsPopup.IsRateUsShow = true;
			break;
		}
	}


	public IEnumerator ShareScreenshot ()
	{
		mIsProcessing = true;
		// Waiting for the end of the frame lets the current frame finish before the Android calls
		// run.
		yield return new WaitForEndOfFrame ();
		
		// In the editor no intent is built, and the coroutine only sets and clears mIsProcessing.
		if (!Application.isEditor) 
		{
			// Builds an ACTION_SEND intent of type text/plain with a title, subject and body as
			// extras, and starts it from the current Unity activity.
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TITLE"), "Share Via");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), body);
			
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
			
		}
		
		mIsProcessing = false;
	}



	/// <summary>
	/// An unlocked car (lock value 1) hides the banner and stops the car sound. It saves the choice
	/// under SelectedCar, which Awake reads on the next visit, and loads the "path" scene. A locked
	/// car opens the buy popup for that index instead.
	/// </summary>
	public void SelectCar ()
	{
		if(GameModel._mLockCar[GameModel.minButtonNum]==1)
		{
		_BannerAddImp.SetXAndY(false,350,50,false);
		InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			GetComponent<AudioSource>().Stop();
		GameModel._CarSelected = GameModel.minButtonNum;
		PlayerPrefs.SetInt("SelectedCar",GameModel._CarSelected);
		Application.LoadLevel("path");
		}
		else
		{
			
			mBuyPopUP.mBuyPopUpShow = true;
			GameModel._IsBuyPopUpOpen = true;
			mBuyPopUP.CheckValue (GameModel.minButtonNum);
		}
	}


	 /// <summary>
	 /// Runs only while CheckUnlockVisibility.isUnlockVisible is set; it marks loading as in
	 /// progress and opens the promo scene keyed "file1".
	 /// </summary>
	 public void FreeUnlockClicked ()
	{
		if (CheckUnlockVisibility.isUnlockVisible) 
		{
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			ELNONOR_PromotionHandler.CheckUnlockStatus ();
			Loading._isProgressRuning = true;
			GameModel.mActiveScene = 1;
			             ELNONOR_PromotionHandler.LoadPromoScene ("file1");
		}
	}
	/// <summary>
	/// Same as FreeUnlockClicked but for the promo keyed "file2".
	/// </summary>
	public void FreeUnlockClicked2(){
		if (CheckUnlockVisibility.isUnlockVisible) 
		{
			InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
			ELNONOR_PromotionHandler.CheckUnlockStatus ();
			Loading._isProgressRuning = true;
			GameModel.mActiveScene = 1;
			ELNONOR_PromotionHandler.LoadPromoScene ("file2");
		}
	}
	/// <summary>
	/// FreeUnlock stays visible only while unlocking is allowed, "file1" is not yet 1 and car 1 is
	/// still locked. FreeUnlock1 works the same way with "file2" and car 4.
	/// </summary>
	void checkActiviation()
	{ ELNONOR_PromotionHandler.CheckUnlockStatus ();
		if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt ("file1",0)!=1 && GameModel._mLockCar[1]!=1) 
		{
			FreeUnlock.image.enabled=true;
		}
		else
		{
			FreeUnlock.image.enabled=false;	
		}
		
		if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt ("file2",0)!=1 && GameModel._mLockCar[4]!=1) 
		{
			FreeUnlock1.image.enabled=true;
		}
		else
		{
			FreeUnlock1.image.enabled=false;	
		}
	}
	/// <summary>
	/// Grants each promo reward once. When "file1" is 1 and "Test" is not, 4000 coins are added;
	/// for example 500 becomes 4500. "Test" is then set to 1, so later calls skip it. "file2" gives
	/// 16000 the same way, guarded by "Test1".
	/// </summary>
	void CheckUnLockActivation()
	{
		if (PlayerPrefs.GetInt ("file1") == 1 && PlayerPrefs.GetInt("Test",0) != 1){
			int val=PlayerPrefs.GetInt("TotalCoins",0);
			val+=4000;
			PlayerPrefs.SetInt("TotalCoins",val);
			PlayerPrefs.SetInt("Test",1);
		}

		if (PlayerPrefs.GetInt ("file2")==1 && PlayerPrefs.GetInt("Test1",0) != 1) {
			int val=PlayerPrefs.GetInt("TotalCoins",0);
			val+=16000;
			PlayerPrefs.SetInt("TotalCoins",val);
			PlayerPrefs.SetInt("Test1",1);
		}
	}

	#endregion 

	#region Update and OnGui
	/// <summary>
	/// While a popup is open, only that popup gets input; the main buttons, lock overlays and coin
	/// refresh wait until it closes.
	/// </summary>
	void Update ()
	{if (!mBuyPopUP.mBuyPopUpShow) {
		  if(!_RateUsPopup.IsRateUsShow)
		{
			CheckCarLock ();
			_Coins = PlayerPrefs.GetInt ("TotalCoins");
			if (GameModel._isCarSoundEnabled) {
				mButtonCarSoundOn.HandleInput ();
			} else {
				mButtonCarSoundOff.HandleInput ();
			}
			if (GameModel._isBGSoundEnabled) {
				mButtonBgSoundOn.HandleInput ();
			} else {
				mButtonBgSoundOff.HandleInput ();
			}
			mButtonShareApp.HandleInput ();
			mButtonSetting.HandleInput ();
			// Reacts to a car chosen elsewhere: it loads that car's clip and plays it only if car
			// sound is enabled.
			if (_mFirstCar != GameModel.minButtonNum) {
				_mFirstCar = GameModel.minButtonNum;
				GetComponent<AudioSource> ().clip = _mCarSounds [GameModel.minButtonNum];
				if (GameModel._isCarSoundEnabled) {
					GetComponent<AudioSource> ().volume = 0.3f;
					GetComponent<AudioSource> ().Play ();
				}
			}
			// Escape stops both the music and the car sound and returns to MainMenu.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				_AudioPlayer.StopSound ();
				GetComponent<AudioSource> ().Stop ();
				GameModel._GameState = GameModel.GameState.GameMenu;
				Application.LoadLevel ("MainMenu");
			}
			// Runs every frame, so a promo reward earned in another scene is credited and the
			// free-unlock buttons update without reloading.
			CheckUnLockActivation ();
			checkActiviation ();
		}
		else
		{
			_RateUsPopup.HandleInput();
			if (Input.GetKeyDown (KeyCode.Escape)) {
				_RateUsPopup.IsRateUsShow = false;
			}
		}
	}
	else{
		mBuyPopUP.Update();
	}
	
}
	private void OnGUI ()
	{
		// The banner is shown and positioned on every OnGUI call in each of the three layers;
		// nothing is drawn while GameScene is InGame.
		if (GameModel._GameScene != GameModel.GameScene.InGame)
		{ if (!mBuyPopUP.mBuyPopUpShow) 
		{
				if(!_RateUsPopup.IsRateUsShow)
				{
			float width = ScaleX (_mTextureCarName [GameModel.minButtonNum].width);
			float height = ScaleY (_mTextureCarName [GameModel.minButtonNum].height);
			float x = (Screen.width - width) / 2;
			float y = ScaleY (80);
			GUI.DrawTexture (new Rect (x, y, width, height), _mTextureCarName [GameModel.minButtonNum]);
			if (GameModel._isCarSoundEnabled) {
				mButtonCarSoundOn.OnGui ();
			} else {
				mButtonCarSoundOff.OnGui ();
			}
			if (GameModel._isBGSoundEnabled) {
				mButtonBgSoundOn.OnGui ();
			} else {
				mButtonBgSoundOff.OnGui ();
			}
			mButtonShareApp.OnGui ();
			mButtonSetting.OnGui ();
			GUI.skin = _GuiSkin;
			string text = GetTextFromInt (_Coins);
			
			Vector2 size = _SpeedStyle.CalcSize (new GUIContent (text));
			// The coin label starts at the horizontal centre and sits 34 scaled units above the
			// bottom edge.
			x = Screen.width/2;
			y = Screen.height - ScaleY (34);
			GUI.Label (new Rect (x, y, size.x, size.y), "<color=Black> -" + text + "</color>", _SpeedStyle);
			InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
			_BannerAddImp.SetXAndY(true,350,50,true);
				}
				else
				{
					_RateUsPopup.OnGui();
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				_BannerAddImp.SetXAndY(true,350,50,true);
				}
		}else
			{
				mBuyPopUP.Draw();
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				_BannerAddImp.SetXAndY(true,350,50,true);
			}
		}
	}
	#endregion

	#region HelperFunction
	/// <summary>
	/// Pads short numbers for display: 5 becomes "005", 42 becomes "042", 123 stays "123". Four
	/// digits gain one zero ("1234" becomes "01234"), and five or more are left as they are.
	/// </summary>
	private string GetTextFromInt (int score)
	{
		string tempName = "" + score;
		if (tempName.Length <= 3) {
			if (tempName.Length == 1) {
				tempName = "00" + tempName;
			} 
			else if (tempName.Length == 2) {
				tempName = "0" + tempName;
			} 
			else if (tempName.Length == 3) {
				tempName = "" + tempName;
			}
		} 
		else if (tempName.Length == 4) {
			tempName = "0" + tempName;
		}
		return tempName;
	}
	/// <summary>
	/// Scales a size laid out for an 800-pixel-wide screen, which works out to x * Screen.width /
	/// 800; at width 1280, 10 becomes 10 + 10 * 60 / 100 = 16.
	/// </summary>
	private float ScaleX (float x)
	{
		float proportioanlScaleX = ((Screen.width - 800) / 800.0f) * 100;
		float tempX = (x * proportioanlScaleX) / 100.0f;
		return (x + tempX);
	}
	/// <summary>
	/// Same as ScaleX against a 480-pixel height; at height 960, 33 becomes 66.
	/// </summary>
	private float ScaleY (float y)
	{
		float proportioanlScaleY = ((Screen.height - 480) / 480.0f) * 100;
		float tempY = (y * proportioanlScaleY) / 100.0f;
		return (y + tempY);
	}
	#endregion
	}
