/*
 * Runs the main menu scene. On start it plays the background and engine sounds, subscribes to the
 * start/exit dialog and sets the sound button image from the static sound flags. Menu clicks
 * arrive through ButtonClicked, which loads the selection scene, opens links, shows the score,
 * help or about screens, shares the app or toggles sound. The start/exit, rate-us, score and
 * help/about pop-ups report start and exit events back here; each handler hides the top banner ad
 * while its pop-up is open and shows it again on exit. Escape opens the exit dialog only while
 * none of those pop-ups is active.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class Mainmenu : MonoBehaviour
{
    //this delegate defines prototype of delegate function that can be registered at Init so that at runtime it can be called
    public delegate void ScreenBackEvent();

    //event = analogous to Init of callback array, but here we just register one callback and at runtime call that callback
    public event ScreenBackEvent _BackEvent;

    /// <summary>
    /// Back-key states: STATE_OF_BACK_KEY starts as STATE_EXIT_FROM_APP and the score button
    /// switches it to STATE_EXIT_FROM_SCORE. Being static, the value outlives this object.
    /// </summary>
    public static int STATE_EXIT_FROM_RATE_US = 1;
    public static int STATE_EXIT_FROM_SCORE = 2;
    public static int STATE_EXIT_FROM_APP = 3;
    public static int STATE_OF_BACK_KEY = STATE_EXIT_FROM_APP;
    public static bool mBackEventStatus = false;
    public static int CURRENT_EVENT = 1;

    //declaration of button_event_id constant
    private const int BUTTON_ID_PLAY = 1;
    private const int BUTTON_ID_STORE = 2;
    private const int BUTTON_ID_SCORE = 3;
    private const int BUTTON_ID_ABOUT = 4;
    private const int BUTTON_ID_HELP = 5;
    private const int BUTTON_ID_LIKE = 6;
    private const int BUTTON_ID_SHARE = 7;
    private const int BUTTON_SOUND_BUTTON = 8;

    //declaration of button texture name constant
    private const int BUTTON_PLAY = 1;
    private const int BUTTON_SCORE = 2;
    private const int BUTTON_STORE = 3;
    private const int BUTTON_ABOUT = 4;
    private const int BUTTON_HELP = 5;
    private const int BUTTON_FACEBOOK = 6;
    private const int BUTTON_SHARE = 7;
    private const int BUTTON_SOUND = 8;

    //also public so that our entry exit dialog handler can access the events using MainMenu Object.
    public const int EVENT_EXIT_APP = 1;
    public const int EVENT_EXIT_SCORE_MODULE = 2;

    private Texture2D _mTextureBg;
    private Rect _mRectBg;
    private Texture2D _mTextureGameName;
    private Rect _mRectGameName;
    private Texture2D[] _mTextureTruck = new Texture2D[1];
    private Rect _mRectTruck;
    private Texture2D[] _mTextureTruckLight = new Texture2D[2];
    private Rect[] _mRectTruckLight = new Rect[2];
    private Texture2D _mTextureAbout;
    private Rect _mRectAbout;
    private Texture2D _mTextureHelp;
    private Rect _mRectHelp;
    private GuiButton[] mMenuButton = new GuiButton[7];
    /// <summary>
    /// Shared by every audio method and reassigned by each tag lookup, so its target depends on
    /// which lookup ran last. After Start it is the object tagged MainMenuAudioPlayer, because that
    /// lookup runs last; after StopBackgroundMusic it is the one tagged MainMenuAudioPlayer1.
    /// </summary>
    private MainMenuAudioPlayer _AudioPlayer;
    private RateusPopup _RateUsPopup;
    private BannerAddImp _BannerAddImp;
    private RateUsDropDown _mRateUsDropDown;

    /// <summary>
    /// Filled from the AdsId preference in Awake; a key that was never saved reads as "0".
    /// </summary>
    private string mAdsId = string.Empty;
    private bool mIsProcessing;
    /// <summary>
    /// subject and body become the subject and text extras of the share intent built in
    /// ShareScreenshot.
    /// </summary>
    private string subject = "Action Game for You";
    private string body = "Hi! Please download exciting 'Action' game. https://link.example/game";

    private bool _MovePlayBtn = false;
    private bool _MoveStoreBtn = false;
    private bool _MoveScoreBtn = false;
    private bool _MoveShareBtn = false;
    private bool _MoveHelpBtn = false;
    private bool _MoveAboutBtn = false;
    private bool _MoveFbBtn = false;
    private bool _MoveTruck = false;
    private int _mTruckImg = 0;
    private bool _mTruckAnnim = false;
    int truckimgCounter = 0;
    int updateCount = 0;
    int count = 0;

    private bool _ShineInc = false;
    private float _mLightShine = 1f;
    private bool _ShowLight = false;

    private bool _mMoveTitle = true;

    void Awake()
    {
        // Only the exact stored string "3" sets the full-version flag; any other value, including
        // the "0" default, leaves the flag as it was. Awake runs before Start, so the flag is set
        // before the menu starts any sound.
        mAdsId = PlayerPrefs.GetString("AdsId", "0");
        if (mAdsId == "3")
        {
            InitializeAddHandler.mIsApplicationFullVersion = true;
        }

    }

    void Start()
    {
        // The background lookup runs first and the engine lookup last, so _AudioPlayer ends up on
        // the object tagged MainMenuAudioPlayer.
        PlayBackgroundMusic();
        _BannerAddImp = GetComponent<BannerAddImp>();
        PlayJeepSoundMusic();
        //Event handler
        ElnonorStartExitDlgHandler.GetInstance().mStartExitEventHandler += StartExitDialogEventHandler;
        // Called here so the icon matches whatever the static sound flags hold when the scene
        // opens.
        changeSoundButton();
    }

    /// <summary>
    /// Plays track 1 on the player tagged MainMenuAudioPlayer, but only when background sound is on
    /// and that player is idle, so repeated calls from the dialog handlers do not restart it.
    /// FindGameObjectWithTag returns null when no object has the tag, and GetComponent then throws.
    /// </summary>
    public void PlayJeepSoundMusic()
    {
        GameObject AudioObject;
        AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer");
        _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();

        if (GameModel._isBGSoundEnabled && !_AudioPlayer.IsAudioPlaying)
        {
            _AudioPlayer.PlaySound(1);
        }
    }

    /// <summary>
    /// Same pattern for the player tagged MainMenuAudioPlayer1, using the no-argument PlaySound; a
    /// call while that player is already playing does nothing.
    /// </summary>
    public void PlayBackgroundMusic()
    {
        GameObject AudioObject;
        AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer1");
        _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();
        if (GameModel._isBGSoundEnabled && !_AudioPlayer.IsAudioPlaying)
        {
            _AudioPlayer.PlaySound();
        }
    }

    /// <summary>
    /// Stops the MainMenuAudioPlayer1 player only while background sound is enabled; with sound off
    /// the call does nothing.
    /// </summary>
    public void StopBackgroundMusic()
    {
        GameObject AudioObject;
        AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer1");
        _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();
        if (GameModel._isBGSoundEnabled)
        {
            _AudioPlayer.StopSound();
        }
    }

    /// <summary>
    /// ESoundYes and ESoundNo set both sound flags together, restart the menu audio and car
    /// animation, show the banner, and then open the rate-us dialog with its events routed to
    /// entryExitEventRateUsHandler. EAppExit quits. EAppNotExit and EDialogExit restore the banner,
    /// music and animation. EDialogStarted silences the background player and hides the banner.
    /// </summary>
    public void StartExitDialogEventHandler(ElnonorStartExitDlgHandler.EStartExitDialogEvents aEventName)
    {
        switch (aEventName)
        {
            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.ESoundYes:
                GameModel._isBGSoundEnabled = true;
                GameModel._isCarSoundEnabled = true;
                PlayBackgroundMusic();
                PlayJeepSoundMusic();
                startMainMenuAnimation();

                showOrHideBanner(true);
                RateUsHandler.mRateUsDialogExitEventHandler += entryExitEventRateUsHandler;
                RateUsHandler.GetInstance().showRateUsDialog();

                changeSoundButton();
                break;

            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.ESoundNo:
                GameModel._isCarSoundEnabled = false;
                GameModel._isBGSoundEnabled = false;
                // The flags were just cleared, so startMainMenuAnimation starts no sound in this
                // case and only resets the car animation.
                startMainMenuAnimation();

                showOrHideBanner(true);
                RateUsHandler.mRateUsDialogExitEventHandler += entryExitEventRateUsHandler;
                RateUsHandler.GetInstance().showRateUsDialog();

                changeSoundButton();
                break;

            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.EAppExit:
                // Application.Quit has no effect when running in the editor.
                Application.Quit();
                break;

            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.EAppNotExit:
                showOrHideBanner(true);
                PlayBackgroundMusic();
                PlayJeepSoundMusic();
                startMainMenuAnimation();
                break;

            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.EDialogStarted:
                // Only the background player is stopped here; the player tagged
                // MainMenuAudioPlayer is left as it was.
                StopBackgroundMusic();
                showOrHideBanner(false);
                break;

            case ElnonorStartExitDlgHandler.EStartExitDialogEvents.EDialogExit:
                showOrHideBanner(true);
                PlayBackgroundMusic();
                PlayJeepSoundMusic();
                startMainMenuAnimation();
                break;
        }
    }

    /// <summary>
    /// true shows the top banner ad and false hides it; the pop-up handlers pass false when a
    /// pop-up starts and true when it exits.
    /// </summary>
    public void showOrHideBanner(bool aStatus)
    {
        if (aStatus)
        {
            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
        }
        else
        {
            InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
        }
    }

    /// <summary>
    /// Starts the MainMenuAudioPlayer sound only when background sound is on, then sets the time of
    /// the Animator on the object named CarAtMainMenu back to zero. GameObject.Find only returns
    /// active objects, so that object must be active when this runs.
    /// </summary>
    public void startMainMenuAnimation()
    {
        GameObject AudioObject;
        AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer");
        _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();
        if (GameModel._isBGSoundEnabled && !_AudioPlayer.IsAudioPlaying)
        {
            _AudioPlayer.PlaySound();
        }
        AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer");
        _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();
        if (GameModel._isBGSoundEnabled)
        {
            _AudioPlayer.PlaySound(1);
        }

        GameObject AnimObj = GameObject.Find("CarAtMainMenu");
        Animator AnimScr = AnimObj.GetComponent<Animator>();
        AnimScr.SetTime(0);
    }

    /// <summary>
    /// Keeps the banner hidden while the rate-us dialog is shown and brings it back when the dialog
    /// exits.
    /// </summary>
    public void entryExitEventRateUsHandler(RateUsHandler.ERateUsDialogEvents aEvent)
    {
        switch (aEvent)
        {
            case RateUsHandler.ERateUsDialogEvents.EDialogExit:
                showOrHideBanner(true);

                break;
            case RateUsHandler.ERateUsDialogEvents.EDialogStarted:
                showOrHideBanner(false);
                break;
        }
    }

    private void LoadTexture()
    {
        _mTextureBg = Resources.Load<Texture2D>("Mainmenu/bg");
        _mTextureGameName = Resources.Load<Texture2D>("Mainmenu/Name");
        _mTextureAbout = Resources.Load<Texture2D>("Mainmenu/About");
        _mTextureHelp = Resources.Load<Texture2D>("Mainmenu/help");
        for (int i = 0; i < _mTextureTruck.Length; i++)
        {
            _mTextureTruck[i] = Resources.Load<Texture2D>("Mainmenu/Truck/" + (i + 1));
        }
        for (int i = 0; i < _mTextureTruckLight.Length; i++)
        {
            _mTextureTruckLight[i] = Resources.Load<Texture2D>("Mainmenu/Truck/Light");
        }
        SetPosition();
    }



    private void SetPosition()
    {
        float textureWidth = ScaleX(_mTextureBg.width);
        float textureHeight = ScaleY(_mTextureBg.height);
        _mRectBg = new Rect(0, 0, Screen.width, Screen.height);

        textureWidth = ScaleX(_mTextureGameName.width);
        textureHeight = ScaleY(_mTextureGameName.height);
        _mRectGameName = new Rect((Screen.width - textureWidth) / 2, -textureHeight, textureWidth, textureHeight);

        textureWidth = ScaleX(_mTextureTruck[0].width);
        textureHeight = ScaleY(_mTextureTruck[0].height);
        _mRectTruck = new Rect(ScaleX(366), -textureHeight, textureWidth, textureHeight);


        textureWidth = Screen.width;
        textureHeight = Screen.height;
        _mRectAbout = new Rect(-0, 0, textureWidth, textureHeight);

        textureWidth = Screen.width;
        textureHeight = Screen.height;
        _mRectHelp = new Rect(-0, 0, textureWidth, textureHeight);

        textureWidth = ScaleX(_mTextureTruckLight[0].width);
        textureHeight = ScaleY(_mTextureTruckLight[0].height);
        _mRectTruckLight[0] = new Rect(ScaleX(400), ScaleY(140), textureWidth, textureHeight);

        textureWidth = ScaleX(_mTextureTruckLight[1].width);
        textureHeight = ScaleY(_mTextureTruckLight[1].height);
        _mRectTruckLight[1] = new Rect(ScaleX(455), ScaleY(140), textureWidth, textureHeight);

    }


    private void LoadButton()
    {
        int[] texturesID = { BUTTON_PLAY, BUTTON_SCORE, BUTTON_STORE, BUTTON_HELP, BUTTON_ABOUT, BUTTON_FACEBOOK, BUTTON_SHARE };
        for (int i = 0; i < mMenuButton.Length; i++)
        {
            mMenuButton[i] = new GuiButton("Mainmenu/Buttons/" + (i + 1), 0, 0, texturesID[i]);
            mMenuButton[i].ButtonPressedEvent += ButtonClicked;
        }
        SetButtonPosition();
    }

    private void SetButtonPosition()
    {
        float x = 0;
        float y = 0;
        for (int i = 0; i < mMenuButton.Length; i++)
        {
            if (i == 0)
            {
                x = Screen.width + mMenuButton[i].Width;
                y = ScaleY(121);
            }
            else if (i == 1)
            {
                y = ScaleY(210);
                x = Screen.width + mMenuButton[i].Width;
            }
            else if (i == 2)
            {
                y = ScaleY(299);
                x = Screen.width + mMenuButton[i].Width;
            }
            else if (i == 3)
            {
                y = Screen.height;
                x = ScaleY(98);
            }
            else if (i == 4)
            {
                y = Screen.height;
                x = ScaleY(178);
            }
            else if (i == 5)
            {
                y = Screen.height;
                x = ScaleY(258);
            }
            else
            {
                y = Screen.height;
                x = ScaleY(18);
            }
            mMenuButton[i].X = x;
            mMenuButton[i].Y = y;
        }
    }

    public void bclick(int id)
    {
    }

    /// <summary>
    /// Dispatches a menu button id from the BUTTON_ID_ constants or 8 for the sound toggle; any
    /// other id falls to default and does nothing. The help and about cases remove the canvas
    /// handler before adding it, so repeated presses leave exactly one subscription.
    /// </summary>
    public void ButtonClicked(int id)
    {
        switch (id)
        {
            case BUTTON_ID_PLAY:
                // Hides the banner and stops the music before the scene switch. The SelectedCar
                // preference, 0 when never saved, is copied into GameModel.minButtonNum for the
                // selection scene.
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                StopBackgroundMusic();
                _AudioPlayer.StopSound();
                GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedCar");
                Application.LoadLevel("SelectionScene");
                break;

            case BUTTON_ID_STORE:
                string moreurl = "https://play.google.com/store/apps/dev?id=0000000000000000000";
                Application.OpenURL(moreurl);
                break;
            case BUTTON_ID_SCORE:
                STATE_OF_BACK_KEY = STATE_EXIT_FROM_SCORE;
                // Subscribed once, however often the score button is pressed.
                ScoreModuleHandler._ScoreModuleEvent -= ScoreModuleEventHandler;
                ScoreModuleHandler._ScoreModuleEvent += ScoreModuleEventHandler;
                ScoreModuleHandler.GetInstance().showScoreScreen();
                break;
            case BUTTON_ID_HELP:
                AboutHelpCanvas.mAboutHelpCanvasEvent -= AboutHelpCanvasEventHandler;
                AboutHelpCanvas.mAboutHelpCanvasEvent += AboutHelpCanvasEventHandler;
                AboutHelpCanvas.showHelpCanvas();
                break;
            case BUTTON_ID_ABOUT:
                AboutHelpCanvas.mAboutHelpCanvasEvent -= AboutHelpCanvasEventHandler;
                AboutHelpCanvas.mAboutHelpCanvasEvent += AboutHelpCanvasEventHandler;
                AboutHelpCanvas.showAboutCanvas();
                break;
            case BUTTON_ID_LIKE:
                Application.OpenURL("https://social.example/pages/game-studio");
                break;
            case BUTTON_ID_SHARE:
                AlertHandlerPlugin.GetInstance().shareApp(this);
                break;
            case BUTTON_SOUND_BUTTON:
                GameObject AudioObject;
                // The toggle stops the background and engine players and starts them again; the car
                // flag flips with it to stay in step.
                AudioObject = GameObject.FindGameObjectWithTag("MainMenuAudioPlayer1");
                _AudioPlayer = AudioObject.GetComponent<MainMenuAudioPlayer>();

                // Trace with sound on: both players stop, both flags flip to off and nothing
                // restarts. With sound off: the flags flip to on, the background player plays and
                // PlayJeepSoundMusic starts the other player if it is idle. The car flag is
                // flipped rather than copied, so if it differed from the background flag it still
                // differs afterwards.
                if (GameModel._isBGSoundEnabled)
                {
                    _AudioPlayer.StopSound();
                    GameObject.FindGameObjectWithTag("MainMenuAudioPlayer").GetComponent<MainMenuAudioPlayer>().StopSound();
                }
                GameModel._isBGSoundEnabled = !GameModel._isBGSoundEnabled;
                GameModel._isCarSoundEnabled = !GameModel._isCarSoundEnabled;

                if (GameModel._isBGSoundEnabled)
                {
                    _AudioPlayer.PlaySound();
                    PlayJeepSoundMusic();
                }
                // Runs after the flip, so the icon reflects the new state.
                changeSoundButton();
                break;

            default:
                break;
        }
    }

    /*
         <summary>
         Change the sound button
         </summary>
        */
    private void changeSoundButton()
    {
        // With background sound on the soundoff image is loaded, and with it off the soundon
        // image, so the icon swaps on each toggle. Each call builds a new sprite covering the
        // whole texture with a centred pivot. The object named soundButtonMainMenu must be active
        // and carry an Image, and the texture must exist under Resources; otherwise this throws.
        GameObject SoundButton = GameObject.Find("soundButtonMainMenu");
        Image ButtonImage = SoundButton.GetComponent<Image>();
        Texture2D ButtonTexture = null;
        if (GameModel._isBGSoundEnabled)
        {
            ButtonTexture = Resources.Load("Mainmenu/MainMenuNew/soundoff", typeof(Texture2D)) as Texture2D;
        }
        else
        {
            ButtonTexture = Resources.Load("Mainmenu/MainMenuNew/soundon", typeof(Texture2D)) as Texture2D;
        }
        ButtonImage.sprite = Sprite.Create(ButtonTexture, new Rect(0.0f, 0.0f, ButtonTexture.width, ButtonTexture.height), new Vector2(0.5f, 0.5f));
    }

    /* 
     @summary#
     This function handle the AboutHelpCanvasDelgate Event .
     <param>@aEvent</param>#
    */
    public void AboutHelpCanvasEventHandler(AboutHelpCanvas.EAboutHelpCanvasEvents aEvent)
    {
        // Hides the banner while the about or help canvas is open and shows it again when the
        // canvas closes.
        switch (aEvent)
        {
            case AboutHelpCanvas.EAboutHelpCanvasEvents.EDialogStarted:
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                break;

            case AboutHelpCanvas.EAboutHelpCanvasEvents.EDialogExit:
                InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                break;
        }
    }



    /// <summary>
    /// Must be started with StartCoroutine; calling it directly runs nothing. It waits for the end
    /// of the current frame, then on a device builds an ACTION_SEND intent of type text/plain with
    /// title, subject and text extras and starts it from the current Unity activity. In the editor
    /// the intent part is skipped. No image is attached; only the subject and body text are sent.
    /// mIsProcessing stays true from the start of the coroutine until it finishes.
    /// </summary>
    public IEnumerator ShareScreenshot()
    {
        mIsProcessing = true;
        yield return new WaitForEndOfFrame();
        if(!Application.isEditor){
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        //object for extra field
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
        }
        mIsProcessing = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape starts the exit flow only while the help/about, score, start/exit and rate-us
            // objects are all inactive, so a back press inside one of those pop-ups does not also
            // open the exit dialog here. Each of these static objects must already be set, or the
            // activeSelf check throws.
            if (!AboutHelpCanvas.mCurrentGameObject.activeSelf && !ScoreModuleHandler.mSingltonGameObject.activeSelf && !ElnonorStartExitDlgHandler.mEntryExitDialog.activeSelf && !RateUsHandler.mRateUsHandler.activeSelf)
            {
                StartCoroutine(backEvent());
            }
        }
    }

    void OnGUI()
    {
    }
    /// <summary>
    /// ////////////-----------------------AutoScaling Functions--------------------------------////////////
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    /// 
    private float ScaleX(float x)
    {
        // Scales a width from an 800-pixel design width. The factor is the percentage difference
        // from 800, so the result equals x * Screen.width / 800. On a 1600-pixel screen the factor
        // is 100 and ScaleX(366) returns 732; at 800 the value comes back unchanged.
        float autoScaleFactor = ((Screen.width - 800f) / 800f) * 100f;
        float newWidth = (x * autoScaleFactor) / 100;
        return x + newWidth;
    }

    private float ScaleY(float y)
    {
        // Heights scale the same way against 480. On a 720-pixel screen the factor is 50 and
        // ScaleY(121) returns 181.5; screens shorter than 480 give a negative factor and shrink
        // the value.
        float autoScaleFactor = ((Screen.height - 480f) / 480f) * 100f;
        float newHeight = (y * autoScaleFactor) / 100;
        return y + newHeight;
    }

    /// <summary>
    /// Runs as a coroutine started from Update, so the wait does not block the frame.
    /// </summary>
    public IEnumerator backEvent()
    {
        // The half-second pause comes before the dialog opens; the handler, already added in
        // Start, stays subscribed once.
        yield return new WaitForSeconds(0.5f);
        ElnonorStartExitDlgHandler.GetInstance().mStartExitEventHandler -= StartExitDialogEventHandler;
        ElnonorStartExitDlgHandler.GetInstance().mStartExitEventHandler += StartExitDialogEventHandler;
        ElnonorStartExitDlgHandler.GetInstance().showExitAds();
    }

    /// <summary>
    /// Subscribed from the score button case; the banner is hidden while the score screen is open
    /// and shown again when it exits.
    /// </summary>
    public void ScoreModuleEventHandler(ScoreModuleHandler.EScoreModuleEventId aEventName)
    {
        switch (aEventName)
        {
            case ScoreModuleHandler.EScoreModuleEventId.EDialogStarted:
                showOrHideBanner(false);
                break;

            case ScoreModuleHandler.EScoreModuleEventId.EDialogExit:
                showOrHideBanner(true);
                break;
        }
    }

}
