/*
 * A rate-us popup with five smiley buttons and a close button, drawn over a translucent black
 * layer. ShowRateUsDialog decides, through a count saved in PlayerPrefs, whether to show it this
 * time, then ShowRateUsDialogFromMenu lays out the buttons and sets the shared dialog flag in
 * AlertHandlerPlugin. OnGUI draws and Update polls input only while that flag and the local flag
 * are both set. Smileys 1–3 mark the app as rated and send an email. Smileys 4–5 mark it as rated
 * and open a URL built from the package name. The close button and Escape just close the popup.
 * Each close raises _mRateUsDialogEvent(false).
 */
using UnityEngine;

public class RateUsDropDown : MonoBehaviour {



	private const int BUTTON_SMILEY_1 = 1;
	private const int BUTTON_SMILEY_2 = 2;
	private const int BUTTON_SMILEY_3 = 3;
	private const int BUTTON_SMILEY_4 = 4;
	private const int BUTTON_SMILEY_5 = 5;
	private const int BUTTON_EXIT = 6;

	private Texture2D _mBackground;
	private Rect _mFullScreenRect = new Rect(0,0,Screen.width,Screen.height);
	private GuiButton _mCloseButton;
	private Rect _mBackgroundRect;
	private GuiButton[] _mSmileyArray = new GuiButton[5];
	private Texture2D blackTexture;
    bool mShowingRateUsDialog = false;
    /// <summary>
    /// Static, so it lasts for the process. After the first check it makes every later
    /// IsRateUsDialogWillBeShow call return false.
    /// </summary>
    public static bool _mIsAlradyShown = false;
    public delegate void DialogOpenedDelegate(bool aStatus);
    public event DialogOpenedDelegate _mRateUsDialogEvent;
    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// Shows the popup without the frequency check. Each call creates new smiley and close buttons
    /// and a new overlay texture.
    /// </summary>
    public void ShowRateUsDialogFromMenu()
    {
        mShowingRateUsDialog = true;
        _mSmileyArray[0] = new GuiButton ("rateus/smilely1",43,_mBackgroundRect.y+161,BUTTON_SMILEY_1);
        _mSmileyArray[1] = new GuiButton ("rateus/smilely2",105,_mBackgroundRect.y+155,BUTTON_SMILEY_2);
        _mSmileyArray[2] = new GuiButton ("rateus/smilely3",174,_mBackgroundRect.y+144,BUTTON_SMILEY_3);
        _mSmileyArray[3] = new GuiButton ("rateus/smilely4",252,_mBackgroundRect.y+135,BUTTON_SMILEY_4);
        _mSmileyArray[4] = new GuiButton ("rateus/smilely5",341,_mBackgroundRect.y+121,BUTTON_SMILEY_5);

        blackTexture = new Texture2D (10, 10);
        for (int j = 0; j < 10; j++) {
            for (int i = 0; i < 10; i++) {
                blackTexture.SetPixel (i, j, Color.black);
            }
        }
        blackTexture.Apply ();
        _mFullScreenRect = new Rect(0,0,Screen.width,Screen.height);
        float width = 0;
        // The total row width is the sum of the smiley widths plus four gaps of 6. The row is then
        // centred horizontally.
        for(int i=0;i<_mSmileyArray.Length;i++)
        {
            width = width + _mSmileyArray[i].Width;
        }
        float spaceingBetweenIcon = 6;
        width = width + (spaceingBetweenIcon * (_mSmileyArray.Length - 1));

        float posX = (Screen.width - width)/2.0f;
        for(int i=0;i<_mSmileyArray.Length;i++)
        {
            _mSmileyArray[i].X = posX;
            posX = posX + spaceingBetweenIcon + _mSmileyArray[i].Width;
        }

        for(int i=0;i<_mSmileyArray.Length;i++)
        {
            // Aligns the bottoms of all smileys at the fifth smiley's Y plus ScaleY(97), by
            // subtracting each smiley's own height.
            _mSmileyArray[i].Y = _mSmileyArray[4].Y + (AlertHandlerPlugin.ScaleY(97) - _mSmileyArray[i].Height);
            _mSmileyArray[i].ButtonPressedEvent += buttonClicked;
        }
        _mBackground = Resources.Load("rateus/base") as Texture2D ;
        // The background is centred horizontally at the top, scaled from its texture size to the
        // 480×800 layout.
        _mBackgroundRect = new Rect((Screen.width - AlertHandlerPlugin.ScaleX(_mBackground.width))/2.0f,0, AlertHandlerPlugin.ScaleX(_mBackground.width), AlertHandlerPlugin.ScaleY(_mBackground.height));
        _mCloseButton = new GuiButton ("rateus/exit",0,_mBackgroundRect.y+7,BUTTON_EXIT);
        // Puts the close button's right edge ScaleX(5) inside the background's right edge.
        _mCloseButton.X = ((Screen.width - AlertHandlerPlugin.ScaleX(_mBackground.width))/2.0f) + AlertHandlerPlugin.ScaleX(_mBackground.width) - AlertHandlerPlugin.ScaleX(5) - _mCloseButton.Width;
        _mCloseButton.ButtonPressedEvent += buttonClicked;
		AlertHandlerPlugin.SetDialogStatus (true);
        if(_mRateUsDialogEvent != null)
        {
            _mRateUsDialogEvent(true);
        }

	}
    
	/// <summary>
	/// Increments the saved "RateUSCount", but saves it only on the first check of the process.
	/// Returns true only when the new count is odd, "RatedApp" is not 1, and no check has happened
	/// yet. For example, a stored 0 becomes 1, which is saved and returns true. In the next
	/// process, 1 becomes 2, which is even and returns false.
	/// </summary>
	public static bool IsRateUsDialogWillBeShow()
	{
		int count = PlayerPrefs.GetInt ("RateUSCount", 0);
		count++;
        if (!_mIsAlradyShown)
        {
            PlayerPrefs.SetInt("RateUSCount", count);
        }
		if(count % 2 == 0 || (PlayerPrefs.GetInt("RatedApp",0) == 1) || (_mIsAlradyShown == true))
		{
			Debug.Log ("Rate App 1");

            _mIsAlradyShown = true;
			return false;
		}
		Debug.Log ("Rate App 2");
        _mIsAlradyShown = true;
		return true;

	}
	/// <summary>
	/// When the check fails, subscribers still get false, so a caller waiting on the event can
	/// carry on.
	/// </summary>
	public void ShowRateUsDialog()
	{
		
		if(!IsRateUsDialogWillBeShow())
		{	
	        if(_mRateUsDialogEvent != null)
	        {
	            _mRateUsDialogEvent(false);
	        }
	        return;
		}
	    mShowingRateUsDialog = true;
        ShowRateUsDialogFromMenu();


	}
	/// <summary>
	/// The close button does not set "RatedApp". Any smiley sets it to 1, so
	/// IsRateUsDialogWillBeShow returns false from then on.
	/// </summary>
	private void buttonClicked(int aButtonId)
	{
		switch (aButtonId) 
		{
		case BUTTON_EXIT:
	        mShowingRateUsDialog = false;
		    AlertHandlerPlugin.SetDialogStatus (false);
            if(_mRateUsDialogEvent != null)
            {
                _mRateUsDialogEvent(false);
            }
            break;
		case BUTTON_SMILEY_1:
		case BUTTON_SMILEY_2:
		case BUTTON_SMILEY_3:
	        mShowingRateUsDialog = false;
		    PlayerPrefs.SetInt("RatedApp",1);
		    AlertHandlerPlugin.SetDialogStatus (false);
            if(_mRateUsDialogEvent != null)
            {
                _mRateUsDialogEvent(false);
            }
		    AlertHandlerPlugin.GetInstance().sendEmail();
            break;
		case BUTTON_SMILEY_4:
		case BUTTON_SMILEY_5:
	        mShowingRateUsDialog = false;
		    PlayerPrefs.SetInt("RatedApp",1);
		    AlertHandlerPlugin.SetDialogStatus (false);
            if(_mRateUsDialogEvent != null)
            {
                _mRateUsDialogEvent(false);
            }
            // Passes the package name to OpenUrl, which replaces any "mmitand" marker and opens
            // the result on the UI thread.
            AlertHandlerPlugin.GetInstance ().OpenUrl (ElnonorUtilityAndroid.GetPackageName());
	        break;
		}
	}

	public bool IsShowingRateUsDialog()
	{
		return AlertHandlerPlugin.IsAppShowingDialog();
	}

	/// <summary>
	/// GUI.depth 1 together with a 0.7-alpha black tint dims the whole screen behind the popup. The
	/// colour is then reset before the background and buttons are drawn.
	/// </summary>
	void OnGUI() {
	    if (AlertHandlerPlugin.IsAppShowingDialog() && mShowingRateUsDialog)
	    {
	        GUI.depth = 1;
	        Color black = new Color(0, 0, 0, 0.7f);
	        GUI.color = black;
	        GUI.DrawTexture(_mFullScreenRect, blackTexture);
	        GUI.color = new Color(255, 255, 255, 1f);
	        GUI.DrawTexture(_mBackgroundRect, _mBackground);
	        _mCloseButton.OnGui();
	        for (int j = 0; j < 5; j++)
	        {
	            _mSmileyArray[j].OnGui();
	        }
	    }
	}

	// Update is called once per frame
	void Update () {

	    if (mShowingRateUsDialog)
	    {
	        // Buttons are polled only while at least one touch is down. Escape closes the popup
	        // the same way as the close button.
	        if (Input.touchCount > 0 && (AlertHandlerPlugin.IsAppShowingDialog()))
	        {
	            _mCloseButton.HandleInput();
	            for (int i = 0; i < _mSmileyArray.Length; i++)
	            {
	                _mSmileyArray[i].HandleInput();
	            }
	        }
	        if (Input.GetKeyDown(KeyCode.Escape))
	        {
	            AlertHandlerPlugin.SetDialogStatus(false);
	            mShowingRateUsDialog = false;
                if(_mRateUsDialogEvent != null)
                {
                    _mRateUsDialogEvent(false);
                }
            }
	    }
	}
}
