/*
 * While the static isElnonorAuthentication flag is true, shows a password popup over a dimmed
 * screen. Otherwise nothing is drawn or handled. Start loads textures, places the buttons and
 * downloads the string that input is compared against. The edit button opens the touch keyboard,
 * and OnGUI copies its text into the entered password. The submit button runs the comparison and
 * switches to an alert that shows the outcome. The alert's OK button clears both flags, which
 * closes the popup.
 */
using UnityEngine;
using System.Collections;

public class Elnonor_Authentication : MonoBehaviour
{
	public static bool isElnonorAuthentication = false;
	/// <summary>
	/// Update and OnGUI both branch on this flag, so the buttons that take input are always the
	/// ones being drawn.
	/// </summary>
	private bool _isAlerShowing = false;
	
	private Texture2D mTexturePop;
	private Texture2D mTextureAlert;
	private Texture2D blackTexture;
	
	private Rect mRectPop, mRectAlert;
	private GuiButton mEditButton, mOkButton, mSubmitButton, mAlertOkButton;
	
	private GUISkin _GuiSkin;
	private GUIStyle FontScore;
	
	private TouchScreenKeyboard keyboardName;
	/// <summary>
	/// Stays empty until the download succeeds, and an empty value never matches, so submitting
	/// earlier always fails.
	/// </summary>
	private string mServerPassword = string.Empty;
	private string mEnterPassword = string.Empty;
	private string mCheck = string.Empty;

	void Start ()
	{
		FontScore = new GUIStyle ();
		// Font size grows with screen width: at 960 pixels wide it is 15 * 960 / 480 = 30.
		FontScore.fontSize = 15 * Screen.width / 480;
		
		blackTexture = new Texture2D (1, 1);
		blackTexture.SetPixel (0, 0, Color.black);
		blackTexture.Apply ();

		mTexturePop = Resources.Load ("Authentication/popup") as Texture2D;
		mRectPop = new Rect ((Screen.width - ScaleX (mTexturePop.width)) / 2, (Screen.height - ScaleY (mTexturePop.height)) / 2,
		                    Scale.SetX (mTexturePop.width), Scale.SetY (mTexturePop.height));
		
		mTextureAlert = Resources.Load ("Authentication/Alert") as Texture2D;
		mRectAlert = new Rect ((Screen.width - ScaleX (mTextureAlert.width)) / 2, (Screen.height - ScaleY (mTextureAlert.height)) / 2,
		                      Scale.SetX (mTextureAlert.width), Scale.SetY (mTextureAlert.height));
		
		// The edit button (id 1) and submit button (id 2) share one handler that switches on the
		// id, so these ids must stay distinct.
		mEditButton = new GuiButton ("Authentication/edit", 0, 0, 1);
		mEditButton.X = mRectPop.x + Scale.SetX (5);
		mEditButton.Y = mRectPop.y + Scale.SetY (83);
		mEditButton.Width = mRectPop.width;
		mEditButton.ButtonPressedEvent += new GuiButton.ButtonPressed (Edit_Button_Event);
		
		mSubmitButton = new GuiButton ("Authentication/submit", 0, 0, 2);
		mSubmitButton.X = mRectPop.x + (mRectPop.width - mSubmitButton.Width) / 2;
		mSubmitButton.Y = mRectPop.y + ScaleY (180);
		mSubmitButton.ButtonPressedEvent += new GuiButton.ButtonPressed (Edit_Button_Event);

		// Both fields refer to the same button. Its id 1 is the case that Alert_Button_Event
		// handles.
		mAlertOkButton = mOkButton = new GuiButton ("Authentication/ok", 0, 0, 1);
		mAlertOkButton.X = mRectAlert.x + (mRectAlert.width - mAlertOkButton.Width) / 2;
		mAlertOkButton.Y = mRectAlert.y + ScaleX (245);
		mAlertOkButton.ButtonPressedEvent += new GuiButton.ButtonPressed (Alert_Button_Event);
		
		StartCoroutine (readTextFromServer ());
	}
	
	IEnumerator readTextFromServer ()
	{
		WWW www = new WWW ("http://auth.example/other/psw.php");
		yield return www;

		// On error the stored password is left as it was.
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (www.error);
		} else {
			string filetext = www.text;
			mServerPassword = filetext;
		}
	}

	private void Alert_Button_Event (int aId)
	{
		switch (aId) {
		case 1:	//OK_BUTTON_ID:
			_isAlerShowing = false;
			isElnonorAuthentication = false;
			break;
		}
	}

	private void Edit_Button_Event (int aId)
	{
		switch (aId) {
		case 1:
			mEnterPassword = string.Empty;
			keyboardName = TouchScreenKeyboard.Open (mEnterPassword);
			break;
		case 2:
			PasswordAuthentication ();
			// The comparison runs before the alert opens, so mCheck already holds the message that
			// the alert draws.
			_isAlerShowing = true;
			break;
		}
	}

	private void PasswordAuthentication ()
	{
		// Lower-casing and trimming both sides makes " Secret " match "secret".
		string mUser = mEnterPassword.ToLower ().Trim ();
		string mServer = mServerPassword.ToLower ().Trim ();

		if (mServer.Length > 0 && mUser.Equals (mServer)) {
			Debug.Log ("Matched");
			// This overwrites the saved total rather than adding to it.
			PlayerPrefs.SetInt ("TotalCoins", 2000000);
			mCheck = " Set 2000000 Coins ";
		} else {
			Debug.Log ("Not Matched");
			mCheck = "Password Not Matched";
		}
	}

	void Update ()
	{
		if (isElnonorAuthentication) {
			// If the alert is showing, this same Escape press also reaches the check below in this
			// frame and loads MainMenu.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				isElnonorAuthentication = false;
			}

			if (!_isAlerShowing) {
				mEditButton.HandleInput ();
				mSubmitButton.HandleInput ();
			} else {
				mAlertOkButton.HandleInput ();
				if (Input.GetKeyDown (KeyCode.Escape)) {
					Application.LoadLevel ("MainMenu");
				}
			}
		}
	}


	void OnGUI ()
	{
		if (isElnonorAuthentication) {
			// Copying the keyboard text on every GUI pass keeps the label in step with typing.
			if (keyboardName != null)
				mEnterPassword = keyboardName.text;

			// The colour is saved and restored so that the 0.8 alpha dims only the full-screen
			// overlay.
			Color tempColor = GUI.color;
			GUI.color = new Color (tempColor.r, tempColor.g, tempColor.b, 0.8f);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
			GUI.color = tempColor;

			if (!_isAlerShowing) {
				GUI.DrawTexture (mRectPop, mTexturePop);
				mEditButton.OnGui ();
				mSubmitButton.OnGui ();
				GUI.Label (new Rect (mEditButton.X + Scale.SetX (30), mEditButton.Y + Scale.SetY (10),
				                     Scale.SetX (200), Scale.SetY (200)), "<color=white>" + mEnterPassword + "</color>", FontScore);
			} else {
				GUI.DrawTexture (mRectAlert, mTextureAlert);
				mAlertOkButton.OnGui ();
				GUI.Label (new Rect (mRectAlert.x + Scale.SetX (10), mRectAlert.y + Scale.SetY (60),
				                     Scale.SetX (200), Scale.SetY (200)), "<color=white>" + mCheck + "</color>", FontScore);
			}
		}
	}
	
	/// <summary>
	/// The result equals x * Screen.width / 800: at 1280 wide, extra is 480, scale is 60, and 100
	/// becomes 160.
	/// </summary>
	private float ScaleX (float x)
	{
		float extraLength = Screen.width - 800;
		float scale = (extraLength / 800) * 100;
		float result = x * scale / 100;
		return (x + result);
	}
	
	private float ScaleY (float y)
	{
		float extraLength = Screen.height - 480;
		float scale = (extraLength / 480) * 100;
		float result = y * scale / 100;
		return (y + result);
	}
}
