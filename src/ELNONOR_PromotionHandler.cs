/*
 * Shows a portrait promotion screen for other apps. Start reads the network country code, builds
 * the buttons and requests a '#'-separated list of entries from the promotion server.
 * FatchPackageName passes the reply to SplitURL, which drops apps that are already installed or
 * recorded in PlayerPrefs, fills the shared static mPackageList and starts the first image
 * download. Previous and Next move mTextureId through that list and download each image into
 * PackageTexture, which OnGUI draws while Loading's static flag shows a spinner until it arrives.
 * Install, a tap on the image or Escape turn the screen back to landscape and load a scene chosen
 * by GameModel.mActiveScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Text.RegularExpressions;

public class ELNONOR_PromotionHandler : MonoBehaviour {
	
	public static bool isUnLockModuleActive = false;

	private const string BASE_URL_TO_GET_PACKAGES = "http://www.promo-content.example/app_content_v2/promotion/promotion.php";
	
	private const string BASE_URL_TO_GET_IMAGE 	  = "http://www.promo-content.example/app_content_v2/promotion/";
	
	/// <summary>
	/// IsPromotionUsed compares the "IsPackageInstalled" PlayerPrefs integer against this value.
	/// </summary>
	private const int MAX_POINTS				  = 10; // Enter maximum points,
	
	private const int PER_INSTALL_POINT			  = 5;
	
	/// <summary>
	/// PlayerPrefs key whose string value SplitURL and CheckUnlockStatus search with Contains; this
	/// class only reads it.
	/// </summary>
	private const string PACKAGE_SAVED_INFO		  = "installed_packages";
	
	/// <summary>
	/// Count of non-empty '#'-separated entries in the last server reply, set by SplitURL; it
	/// starts at 1 before any reply.
	/// </summary>
	private int mURL_Length 		=			 1;
	 
	private Texture2D PackageTexture;
	
	
	//------------------------------------------------------------------------------------
	private static List<string> mPackageList 		= new List<string>();  
	  
	/// <summary>
	/// Overwritten in Start with the telephony network code and sent as the countryCode query
	/// parameter.
	/// </summary>
	private string CountryCode = "in"; // set default code
	
	private string AppName = "Air Traffic Rsuh 2";
	
	private string[] mClickPackage;
	
	/// <summary>
	/// Trimmed copy of every reply entry before installed or saved packages are filtered out.
	/// </summary>
	private string[] mTempPackage 			= new string[1];
	
	public static string HitTest = null;
	
	public static string control = "0000";
	
	private GuiButton mInstallButton;
	
	private GuiButton mInstalledButton2;
	
	private GuiButton mNextButton;
	
	private GuiButton mPreviousButton;
	
	private Texture mTextureLabel;
	
	private Rect mTextureLabelRect;
	
	private Texture2D _TextureBlackBg;
	
	private Rect mBlackBackground;
	
	private string check;
	
	/// <summary>
	/// Index into mPackageList of the entry on screen; Previous and Next wrap it at both ends.
	/// </summary>
	private int mTextureId;
	
	/// <summary>
	/// Adds one for each entry SplitURL keeps and is never reset, so it grows over repeated
	/// replies.
	/// </summary>
	private int count;
	
	/// <summary>
	/// Static scratch value; after CheckUnlockStatus it holds the last package examined.
	/// </summary>
	public static string mFilterPackage = null;

	private string GetNetworkType;
	
	/// <summary>
	/// Raw text of the last successful package-list reply.
	/// </summary>
	private string test;
	
	/// <summary>
	/// Image area rebuilt on every OnGUI call; Update also uses it to hit-test taps.
	/// </summary>
	private Rect mAdsRect;

	//============================== Active Scripts ==========================
	
	public static string FILE_ACTIVE_PREFEB = "activeprefb";
	
	//---------------------------- Active Scripts ----------------------------
	
	private string URL; 

	/// <summary>
	/// Set when a touch begins here; a touch that ends without it being set is ignored.
	/// </summary>
	private bool mTouchHandler;

	private Rect mNextRect;

	private Rect mPreviousRect;

	private Rect mInstallRect;


	// Use this for initialization
	void Start () {
		// Switches to portrait and blocks the main thread for 100 ms before any layout is
		// computed.
		Screen.orientation = ScreenOrientation.Portrait;
		System.Threading.Thread.Sleep(100);
    	// getNetworkCountryIso gives the lowercase ISO country code of the registered network, or
    	// an empty string when there is none.
    	AndroidJavaObject telephonyManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
        CountryCode = telephonyManager.Call<string>("getNetworkCountryIso");
		
		
    	mTextureLabel = Resources.Load("UcloackModule/lable") as Texture2D;
		
		
		// Layout positions are in a 480x800 portrait reference and are scaled to the real screen;
		// OnGUI rebuilds this rectangle every frame.
		mTextureLabelRect = new Rect (ScaleX (18), 
									  ScaleY (46), 
									  ScaleX (mTextureLabel.width), 
									  ScaleY (mTextureLabel.height)
									);
		
		// Install, Previous and Next share one row at y 699 of the reference layout; OnGUI later
		// overwrites their rectangles.
		mInstallButton = new GuiButton ("UcloackModule/new-buttons/install",
									 "UcloackModule/new-buttons/installp",
									 166, 
									 699, 
									 1,
									 true
									);
		mInstallButton.ButtonPressedEvent +=  new GuiButton.ButtonPressed (Install_Button_Event);		
									
		mPreviousButton = new GuiButton ("UcloackModule/new-buttons/previous",
									 "UcloackModule/new-buttons/previousp",
									 18, 
									 699, 
									 2,
									 true
									);
		
		mPreviousButton.ButtonPressedEvent +=  new GuiButton.ButtonPressed (Previous_Button_Event);	
		
		mNextButton = new GuiButton ("UcloackModule/new-buttons/next",
									 "UcloackModule/new-buttons/nextp",
									 314, 
									 699, 
									 3,
									 true
									);
		mNextButton.ButtonPressedEvent +=  new GuiButton.ButtonPressed (Next_Button_Event);		
		
		// for newSample prefebb
		mInstalledButton2 = new GuiButton ("UcloackModule/buttons",
									 18, 
									 699, 
									 1,
									 true
									);
		
		// The single wide button used when there is at most one entry fires the same install
		// handler.
		mInstalledButton2.ButtonPressedEvent +=  new GuiButton.ButtonPressed (Install_Button_Event);	
		
		// A 1x1 texture that OnGUI stretches over the whole screen as a black backdrop.
		_TextureBlackBg = new Texture2D(1,1);
		_TextureBlackBg.SetPixel(1, 1, Color.black);
		_TextureBlackBg.Apply();
		
		AppName = ElnonorUtilityAndroid.GetGameName();
		// Spaces become underscores before the name is put unescaped into the query string.
		AppName = AppName.Replace(" ", "_");
		
		mBlackBackground = new Rect(0, 0, ScaleX(480), ScaleY(800) );
		
		try {
			// With country "in" and app name "My_Game" the query becomes
			// "?countryCode=in&platform=android&unity=1&appName=My_Game&v=2".
			string mURL_To_Send = BASE_URL_TO_GET_PACKAGES + "?" + "countryCode=" + CountryCode + "&" + "platform=android" + "&" + "unity=1" + "&" + "appName=" + AppName + "&v=2";
			Debug.Log(mURL_To_Send);
			WWW www = new WWW(mURL_To_Send);
			// The reply is handled asynchronously, so no image or list exists until
			// FatchPackageName finishes.
			StartCoroutine (FatchPackageName (www));
		} catch (Exception) {
		}	
	}
	
	
	/// <summary>
	/// Returns false only when the stored value equals MAX_POINTS (10); any other value, including
	/// the default 0, returns true.
	/// </summary>
	private static bool IsPromotionUsed () {
		int mChageLevel = PlayerPrefs.GetInt ("IsPackageInstalled", 0);
		if(mChageLevel == MAX_POINTS) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Returns to landscape, opens the shown entry's package if it passes IsValidPackageName, then
	/// loads the scene for mActiveScene 1 or 2; for any other value the scene stays.
	/// </summary>
	private void Install_Button_Event (int aId) {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		System.Threading.Thread.Sleep (100);
		if(mPackageList[mTextureId].Contains("_")) {
			string[] mSplit = new string[]{"_"};
				// For "7_org.sample.game" the split gives ["7", "org.sample.game"] and the second
				// part is the package to open.
				string[] mPackageNameOnly = mPackageList[mTextureId].Split(mSplit, StringSplitOptions.RemoveEmptyEntries);
			string mActualPackage = mPackageNameOnly[1].Trim();
			if(IsValidPackageName(mActualPackage)) {
				AlertHandlerPlugin.GetInstance().OpenUrl(mActualPackage);
			}
		
		} else {
			if(IsValidPackageName(mPackageList[mTextureId])) {
				AlertHandlerPlugin.GetInstance().OpenUrl(mPackageList[mTextureId]);
			}
		}
		
		if(GameModel.mActiveScene == 1) {
			Application.LoadLevel("SelectionScene");
		}else if(GameModel.mActiveScene == 2) {
			Application.LoadLevel("path");
		}
	}
	
	/// <summary>
	/// Needs at least two dot-separated segments, each a letter followed by letters, digits or
	/// underscores: "com.game" passes, while "game", "com..game" and "1com.game" fail.
	/// </summary>
	private static bool IsValidPackageName (string aName) {
		return !string.IsNullOrEmpty(aName) &&
			Regex.IsMatch(aName, @"^[A-Za-z][A-Za-z0-9_]*(\.[A-Za-z][A-Za-z0-9_]*)+$");
	}
	
	/// <summary>
	/// Clears the texture and raises the loading flag so the spinner shows until the new image
	/// arrives; with 3 entries the index goes 0 to 2.
	/// </summary>
	private void Previous_Button_Event (int aId) {
		PackageTexture = null;
		Loading._isProgressRuning = true;
		mTextureId -- ;
		if(mTextureId < 0) {
			mTextureId = (mPackageList).Count - 1;
		}
		try {
			// An "id_package" entry fetches "<id>.jpg"; a bare entry fetches "<package>.jpg".
			if(mPackageList[mTextureId].Contains("_")) {
				string[] mSplit = new string[]{"_"};
				string[] mPackageNameOnly = mPackageList[mTextureId].Split(mSplit, StringSplitOptions.RemoveEmptyEntries);
				string mPackageID = mPackageNameOnly[0].Trim();
				
				string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageID +".jpg";
				URL = mPackageImageToGet;
				WWW www1 = new WWW (mPackageImageToGet);
				StartCoroutine (DownloadStaticTexture (www1));
				
			} else {
				string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageList[mTextureId] +".jpg";
				URL = mPackageImageToGet;
				WWW www = new WWW (mPackageImageToGet);
				StartCoroutine (DownloadStaticTexture (www));
			}
		} catch(Exception) {
		}
	}
	
	/// <summary>
	/// Mirrors Previous_Button_Event; with 3 entries the index goes from 2 back to 0.
	/// </summary>
	private void Next_Button_Event (int aId) {
		PackageTexture = null;
		Loading._isProgressRuning = true;
		mTextureId ++ ;
		if(mTextureId > (mPackageList).Count - 1) {
			mTextureId = 0;
		}
		try {
			if(mPackageList[mTextureId].Contains("_")) {
				string[] mSplit = new string[]{"_"};
				string[] mPackageNameOnly = mPackageList[mTextureId].Split(mSplit, StringSplitOptions.RemoveEmptyEntries);
				string mPackageID = mPackageNameOnly[0].Trim();
				
				string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageID +".jpg";
				URL = mPackageImageToGet;
				WWW www1 = new WWW (mPackageImageToGet);
				StartCoroutine (DownloadStaticTexture (www1));
			}else {
				string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageList[mTextureId] +".jpg";
				URL = mPackageImageToGet;
				WWW www = new WWW (mPackageImageToGet);
				StartCoroutine (DownloadStaticTexture (www));
			}
		} catch(Exception) {
		}
	}
	
	/// <summary>
	/// On success stores the raw text and hands it to SplitURL; on error it only logs, so the list
	/// stays empty and no image is shown.
	/// </summary>
	private IEnumerator FatchPackageName ( WWW www ) {
		yield return www;
		try {
			if( www.error == null ) {
				string result		= www.text;
				test				= www.text;
				Debug.Log ("WWW Ok!: " 		+ www.text);
				SplitURL(result);
			} else {
				Debug.Log ("WWW Error: hello " + www.error);
			}
		} catch {
		}
	}
	
	/// <summary>
	/// A reply such as "3_com.a.game # com.b.app" becomes two trimmed entries, "3_com.a.game" and
	/// "com.b.app".
	/// </summary>
	private void SplitURL(string result) {
		
		try {
			string[] mSplit = new string[]{"#"};
			
			string[] mPackageName = result.Split(mSplit, System.StringSplitOptions.RemoveEmptyEntries);
			
			 mURL_Length = mPackageName.Length;
			
			mTempPackage = new string [mURL_Length];

			for(int i =0; i < mTempPackage.Length; i++) {
				mTempPackage[i] = mPackageName[i].Trim();
			}
			
			// Cleared before refilling so a repeated reply does not add duplicates.
			mPackageList.Clear();
			for (int i = 0; i < mTempPackage.Length; i++) {
				// The saved-packages check is a substring test, so a short package name also
				// matches inside a longer saved one. Both checks take the package of an
				// "id_package" entry.
				string mPackage = mTempPackage[i].Contains("_") ? mTempPackage[i].Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries)[1].Trim() : mTempPackage[i];
				// Keeps an entry only if its package is neither installed on the device nor found
				// in the saved PlayerPrefs string.
				if (!ElnonorUtilityAndroid.IsPackageInstalled(mPackage) && !PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty).Contains(mPackage)) {
					mPackageList.Add(mTempPackage[i]);
					count ++;
				}				
			}
			
			// When nothing is left to promote, the screen leaves at once with the same scene
			// choice as Install.
			if(mPackageList.Count == 0) {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				System.Threading.Thread.Sleep (100);
				if (GameModel.mActiveScene == 1) {
					Application.LoadLevel("SelectionScene");
				} else if (GameModel.mActiveScene == 2) {
					Application.LoadLevel("path");
				}
			} else {

				// The first entry's image is fetched right away; mTextureId is still 0 at this
				// point.
				if(mPackageList[0].Contains("_")) {
					string[] mSplit1 = new string[]{"_"};
					string[] mPackageNameOnly = mPackageList[0].Split(mSplit1, StringSplitOptions.RemoveEmptyEntries);
					string mPackageID = mPackageNameOnly[0].Trim();
					
					string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageID +".jpg";
					URL = mPackageImageToGet;
					WWW www2 = new WWW (mPackageImageToGet);
					StartCoroutine (DownloadStaticTexture (www2));
				}
				else {
					string mPackageImageToGet = BASE_URL_TO_GET_IMAGE + mPackageList[0] +".jpg";
					URL = mPackageImageToGet;
					WWW www = new WWW (mPackageImageToGet);
					StartCoroutine (DownloadStaticTexture (www));
				}
			}
		} catch (Exception) {
		}
	}
	
	/// <summary>
	/// LoadImageIntoTexture resizes the 1x1 texture to the downloaded image; once PackageTexture is
	/// set, Update clears the loading flag.
	/// </summary>
	private IEnumerator DownloadStaticTexture ( WWW www ) {
		yield return www;
		try {
			if ( www.error == null ) {
				Texture2D ServerTexture = new Texture2D (1, 1);
				www.LoadImageIntoTexture (ServerTexture);
				PackageTexture = ServerTexture;
				Debug.Log ("WWW Ok!: " + www.text);
			}	else {
				Debug.Log ("WWW Error: hello " + www.error);
			}
		} catch {
		}
		StopCoroutine ("DownloadStaticTexture");
	}
	
	
	/// <summary>
	/// Escape shows the top banner ad, returns to landscape and loads the scene for mActiveScene 1
	/// or 2.
	/// </summary>
	void Update(){
		 if(Input.GetKeyDown(KeyCode.Escape)) {
				System.Threading.Thread.Sleep (100);
				InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
				if(GameModel.mActiveScene == 1) {
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					System.Threading.Thread.Sleep (100);
					Application.LoadLevel("SelectionScene");
				} else if(GameModel.mActiveScene == 2) {
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					System.Threading.Thread.Sleep (100);
					Application.LoadLevel("path");
				}
		}
		
		// Only single-finger touches are handled; with two or more touches neither tap path runs.
		if(Input.touchCount == 1) {
        	Touch t = Input.GetTouch(0);
			switch(t.phase) {
				case TouchPhase.Began: {
					mTouchHandler = true;
					break;
				}
				case TouchPhase.Ended:{
					// Check for touchphase is started in game scene.
					// to solve issue of taping on both prefeb on same time.
					if(!mTouchHandler) {
						// This return leaves Update entirely, so button input and the loading-flag
						// check are skipped for this frame.
						return;
					}
					mTouchHandler = false;
					// A tap inside the image area behaves like the Install button.
					if(mAdsRect.Contains(new Vector2(t.position.x, t.position.y))) {
						Install_Button_Event(1);
					}
					break;
				}
			}
		}
		
		// More than one entry shows the three-button row; one entry or an empty list uses the
		// single wide button.
		if(mPackageList.Count > 1) {
			mInstallButton.HandleInput();
			
			mPreviousButton.HandleInput();
			
			mNextButton.HandleInput();
		}else {
			mInstalledButton2.HandleInput();
		}
		if(PackageTexture != null) {
			Loading._isProgressRuning = false;
		}
	}
	
	/// <summary>
	/// Stores the key name in the static FILE_ACTIVE_PREFEB and resets its PlayerPrefs integer to 0
	/// before loading the promotion scene; CheckUnlockStatus later sets the same key to 1.
	/// </summary>
	public static void LoadPromoScene (string aLevelStatus) {
		FILE_ACTIVE_PREFEB = aLevelStatus;
		PlayerPrefs.SetInt (FILE_ACTIVE_PREFEB, 0);
		Application.LoadLevel("ELNONOR_Promotion_Handler");
	}
	
	/// <summary>
	/// Checks the entries kept from the last promotion visit; if any package is now installed, is
	/// not in the saved string and is not this app, it sets the active key and "IsPackageInstalled"
	/// to 1. Otherwise it writes nothing, so an earlier 1 stays.
	/// </summary>
	public static void CheckUnlockStatus() {

		for (int i = 0; i < mPackageList.Count; i++) {

			if(mPackageList[i].Contains("_")) {
					string[] mSplit = new string[]{"_"};
					string[] mPackageNameOnly = mPackageList[i].Split(mSplit, StringSplitOptions.RemoveEmptyEntries);
					// The part after '_' is the package, as the install button opens it.
					mFilterPackage = mPackageNameOnly[1].Trim();
				} else {
					mFilterPackage = mPackageList[i];
				}
			
			if (ElnonorUtilityAndroid.IsPackageInstalled(mFilterPackage) && !PlayerPrefs.GetString(PACKAGE_SAVED_INFO, string.Empty).Contains(mFilterPackage)) {
				if (mFilterPackage != ElnonorUtilityAndroid.GetPackageName()) {
					PlayerPrefs.SetInt(FILE_ACTIVE_PREFEB, 1);	
					PlayerPrefs.SetInt ("IsPackageInstalled", 1);
				}
			}		
		}
		
	}
	
	/// <summary>
	/// Waits for the request and only logs whether it succeeded.
	/// </summary>
	private IEnumerator checkHitUrl (WWW www) {
		yield return www;
		try {
			if(www.error == null) {
				Debug.Log ("Url Hit");
			} else {
				Debug.Log ("Error " + www.error);
			}
		} catch {
		}
	}
	
	void OnGUI() {
		try {
				// Rectangles are rebuilt on every GUI pass so they follow the current screen size.
				mTextureLabelRect = new Rect (ScaleX (18), 
									  ScaleY (46), 
									  ScaleX (mTextureLabel.width), 
									  ScaleY (mTextureLabel.height)
									);
									
			mAdsRect = new Rect (ScaleX (18), 
								 ScaleY (100), 
								 ScaleX (444),
								 ScaleY (600)
								);
								
				// The black backdrop is drawn only while no image download is pending.
				if(!Loading._isProgressRuning) {						 
					GUI.DrawTexture (mBlackBackground, _TextureBlackBg);
				}
				GUI.DrawTexture (mAdsRect, PackageTexture);
				
				GUI.DrawTexture (mTextureLabelRect, mTextureLabel);
			
				if(mPackageList.Count > 1) {
					// Each frame, button rectangles are reset to 148x56 reference cells at x 18,
					// 166 and 314, scaled by AlertHandlerPlugin rather than this class's helpers.
					mInstallButton.X = AlertHandlerPlugin.ScaleX (166);
					mInstallButton.Y = AlertHandlerPlugin.ScaleY (701);
					mInstallButton.Width = AlertHandlerPlugin.ScaleX (148);
					mInstallButton.Height = AlertHandlerPlugin.ScaleY (56);
					mInstallButton.OnGui();
				
					mPreviousButton.X = AlertHandlerPlugin.ScaleX (18);
					mPreviousButton.Y = AlertHandlerPlugin.ScaleY (701);
					mPreviousButton.Width = AlertHandlerPlugin.ScaleX (148);
					mPreviousButton.Height = AlertHandlerPlugin.ScaleY (56);
					mPreviousButton.OnGui();
				
					mNextButton.X = AlertHandlerPlugin.ScaleX (314);
					mNextButton.Y = AlertHandlerPlugin.ScaleY (701);
					mNextButton.Width = AlertHandlerPlugin.ScaleX (148);
					mNextButton.Height = AlertHandlerPlugin.ScaleY (56);
					mNextButton.OnGui();
				} else {
					// The single button spans 444 reference units, the full image width.
					mInstalledButton2.X = AlertHandlerPlugin.ScaleX (18);
					mInstalledButton2.Y = AlertHandlerPlugin.ScaleY (699);
					mInstalledButton2.Width = AlertHandlerPlugin.ScaleX (444);
					mInstalledButton2.Height = AlertHandlerPlugin.ScaleY (56);
					mInstalledButton2.OnGui();
				}			
			} catch (Exception) {		
		}

	}
	
	/// <summary>
	/// Equals x * Screen.width / 480; at width 720, ScaleX(18) = 18 + 18 * 50 / 100 = 27.
	/// </summary>
	private float ScaleX (float x) {
		float mkx_value = ((Screen.width - 480) / 480.0f) * 100;
		float xValue = (x * mkx_value) / 100;
		
		return x + (xValue);
	}
	
	/// <summary>
	/// Equals y * Screen.height / 800; at height 1280, ScaleY(46) = 46 + 46 * 60 / 100 = 73.6.
	/// </summary>
	private float ScaleY (float y) {
		float mky_value = ((Screen.height - 800) / 800.0f) * 100;
		float yValue = (y * mky_value) / 100;
		return y + (yValue);
	}
}
