/*
 * A full-screen exit popup. It draws a black background, a base image, an animated ad area run by
 * a ZneGifLoader, a label, optional left/right arrows and two buttons. Start reads the network
 * country code and builds the GuiButtons and wires them to ButtonClicked. Each frame, Update sends
 * raw touches to HandleDownloadTouch and button input to the two buttons. OnGUI draws back to
 * front. The OK button and the Escape key quit the app. The No button stops the GIF loader and
 * loads the main menu.
 */
using UnityEngine;

public class ExitPromo : MonoBehaviour
{
    /// <summary>
    /// Button IDs passed to ButtonClicked through each GuiButton's ButtonPressedEvent.
    /// </summary>
    private const int BUTTON_ID_OK = 1;
    private const int BUTTON_ID_NO = 2;
    private const int BUTTON_ID_LEFT = 3;
    private const int BUTTON_ID_RIGHT = 4;

    private Texture2D _TexturePopup;

    private Texture2D blackTexture;
    private int _ScreenWidth;
    private int _ScreenHeight;

    private GuiButton _mTexturePopupBg;
    private Texture2D _mPromopopup;
    private Rect _mRectPromo;
    private GuiButton _mTextureDefault;
    private Rect _mRectDefault;
    private Texture2D _mTextureSoundLogo;
    private Rect _mRectSoundLogo;

    private GuiButton _mLeftButton;
    private GuiButton _mRightButton;

    /// <summary>
    /// The static ScaleX and ScaleY below give the same result as AlertHandlerPlugin's versions,
    /// computed as a percentage difference from the 480×800 base.
    /// </summary>
    private bool _isAddGifType = true;
    private Rect mRectTouch;

    private Texture2D mBannerTexture;
    private GuiButton _mTextLabel;

    public delegate void SoundPopupExit();
    public event showAlert alertEvent;
    public event SoundPopupExit mSoundPopupExit;
    public delegate void showAlert();

    private Texture2D PackageTexture;
    private int mURL_Length = 1;
    private string[] mTempPackage = new string[1];
    private string CountryCode = "in";
    private string[] mClickPackage;
    private string[] mPackageClickURL = new string[1];
    private string mDefaultUrl = "http://www.promo-site.example";

    private string AppName = string.Empty;

    private string GetNetworkType;

    private Rect mTempRect;



    private string URL;
    private int count;
    private int mTextureId;

    private Rect _RectPopup;
    private GuiButton mButtonSoundOk;
    private GuiButton mButtonSoundNo;
    private RateusPopup _RateUsPopup;
    private BannerAddImp _BannerAddImp;

    private ZneGifLoader _GifLoader;
    private bool mExitEntryStatus;
    private int _RateusCount = 1;
    private bool test = true;
    // Use this for initialization
    void Start()
    {

        // Gets the phone system service from the current activity to read the network country ISO
        // code. This overwrites the "in" default.
        AndroidJavaObject telManager = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getSystemService", "phone");
        CountryCode = telManager.Call<string> ("getNetworkCountryIso");

        AppName = ElnonorUtilityAndroid.GetGameName();
        // Spaces in the game name become underscores. For example, "My Game" becomes "My_Game".
        AppName = AppName.Replace(" ", "_");
        _ScreenWidth = Screen.width;
        _ScreenHeight = Screen.height;

        _mTexturePopupBg = new GuiButton("AdsPopupModule/base_216x12",-1);
        _mTextureDefault = new GuiButton("AdsPopupModule/default_229x19",-1);
        // The flag chooses between the sound label texture and the exit label texture.
        if (mExitEntryStatus)
        {
            _mTextLabel = new GuiButton("AdsPopupModule/sound_228x363",-1);
        }
        else
        {
            _mTextLabel = new GuiButton("AdsPopupModule/exit_230x369",-1);
        }

        mButtonSoundOk = new GuiButton("AdsPopupModule/exit_229x398",BUTTON_ID_OK);
        mButtonSoundNo = new GuiButton("AdsPopupModule/button_exit_400x398",BUTTON_ID_NO);



        mButtonSoundOk.ButtonPressedEvent += ButtonClicked;
        mButtonSoundNo.ButtonPressedEvent += ButtonClicked;


        _mLeftButton = new GuiButton("AdsPopupModule/left_241x312",BUTTON_ID_LEFT);
        _mRightButton = new GuiButton("AdsPopupModule/right_523x312",BUTTON_ID_RIGHT);

        // Enlarges the arrows' touch rectangles by 50. HandleDownloadTouch tests those enlarged
        // rectangles instead of calling HandleInput on the arrows.
        _mLeftButton.IncreaseTouchAreaOfButton (50);
        _mRightButton.IncreaseTouchAreaOfButton (50);

        _mLeftButton.ButtonPressedEvent += ButtonClicked;
        _mRightButton.ButtonPressedEvent += ButtonClicked;
        // A 1×1 black texture, stretched over the whole screen in OnGUI as the background.
        blackTexture = new Texture2D(1, 1);
        blackTexture.SetPixel(0, 0, Color.black);
        blackTexture.Apply();

        GameObject gifObject = GameObject.FindGameObjectWithTag ("ZneGifLoader");
        // Requires a GameObject tagged "ZneGifLoader" with that component. The ad drawing, the
        // arrow actions and ad clicks all go through it.
        _GifLoader = gifObject.GetComponent<ZneGifLoader>();
    }

    void ButtonClicked(int id)
    {
        if(id == BUTTON_ID_OK)
        {
            Application.Quit();
        }
        else if(id == BUTTON_ID_NO)
        {
            if(mSoundPopupExit != null)
            {
                mSoundPopupExit();
            }
            _GifLoader.StopElnonorGifLoader();
            GameModel._GameScene = GameModel.GameScene.GameMenu;
            Application.LoadLevel ("MainMenu");
            GameModel._isBGSoundEnabled = false;
        }
        else if(id == BUTTON_ID_LEFT)
        {
            _GifLoader.leftButtonPressed();
        }
        else if(id == BUTTON_ID_RIGHT)
        {
            _GifLoader.rightButtonPressed();
        }
    }

    /// <summary>
    /// Static, so it is shared by every ExitPromo. A touch end counts only if a touch began since
    /// the last handled end.
    /// </summary>
    private static bool mTouchHandler = false;
    void HandleDownloadTouch()
    {
        // Only single-finger touches are handled. Unity touch positions have their origin at the
        // bottom, so y is flipped to GUI coordinates, where the origin is at the top.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 tounchPoint = new Vector2(touch.position.x,Screen.height - touch.position.y);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    mTouchHandler = true;
                    break;
                case TouchPhase.Ended:
                    if(!mTouchHandler){ return;}
                    mTouchHandler = false;
                    // The arrows take priority over the ad area and count only while the loader
                    // shows them. A tap outside all three rectangles does nothing.
                    if(_mLeftButton._RectButtonLargeScale.Contains(new Vector2(tounchPoint.x,tounchPoint.y)) && _GifLoader.IsShowLeftRightButton())
                    {
                        _GifLoader.leftButtonPressed();
                    }
                    else if(_mRightButton._RectButtonLargeScale.Contains(new Vector2(tounchPoint.x,tounchPoint.y)) && _GifLoader.IsShowLeftRightButton())
                    {
                        _GifLoader.rightButtonPressed();
                    }
                    else if(_GifLoader.GetAdsRect().Contains(new Vector2(tounchPoint.x,tounchPoint.y)))
                    {
                        _GifLoader.HandleAdsClick();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The arrows get their input through HandleDownloadTouch. Only the two buttons are polled
    /// here. Escape quits the app instead of returning to the menu.
    /// </summary>
    void Update()
    {
        HandleDownloadTouch();
        mButtonSoundOk.HandleInput();
        mButtonSoundNo.HandleInput();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameModel._isBGSoundEnabled = false;
            Application.Quit();
        }
    }

    void OnGUI()
    {
        //Background Texture
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);

        _mTexturePopupBg.OnGui();
        // The GIF loader draws into the default button's rectangle, given that button's normal
        // texture.
        _GifLoader.drawGif(_mTextureDefault.RectButton,_mTextureDefault.GetNormalTexture());
        _mTextLabel.OnGui();

        //Left Right Buttons

        if(_GifLoader.IsShowLeftRightButton())
        {
            _mLeftButton.OnGui ();
            _mRightButton.OnGui ();
        }


        // The buttons are drawn last, so they appear on top of the ad and the label.
        mButtonSoundOk.OnGui();
        mButtonSoundNo.OnGui();

    }
    /// <summary>
    /// Grows x in proportion to how much wider the screen is than 480. For example, width 960 and x
    /// = 100 give xDiff 480, mulFact 100 and extra 100, so the result is 200.
    /// </summary>
    public static  float ScaleX(float x)
    {
        float screenWidth = Screen.width;
        float xDiff = screenWidth - 480;
        float mulFact = xDiff / 480 * 100;
        float calcPerDiff = x * mulFact/100;
        return x + calcPerDiff;
    }


    /// <summary>
    /// The vertical version of ScaleX, using an 800 base. For example, height 1200 and y = 100 give
    /// 150.
    /// </summary>
    public static float ScaleY(float y)
    {
        float screenHeight = Screen.height;
        float yDiff = screenHeight - 800;
        float mulFact = yDiff / 800 * 100;
        float calcPerDiff = y * mulFact / 100;
        return y + calcPerDiff;
    }
}
