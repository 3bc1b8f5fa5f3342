/*
 * Runs the route selection screen. Start reads the saved route, coin total and per-route lock
 * flags from PlayerPrefs, hides the LockBttn and PathRate buttons of unlocked routes, and sets up
 * the two free-unlock buttons. Each frame, Update either refreshes coins, locks and free-unlock
 * state and handles Escape, or, while the buy pop-up is open, hands the frame to that pop-up;
 * OnGUI likewise draws either the route name and coins or the pop-up. Choosing a route first shows
 * a help dialog; when it exits, the route loads if it is unlocked, otherwise the buy pop-up opens.
 * GameModel.minButtonNum is the shared index of the current route.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PathSelection : MonoBehaviour
{
    private Texture2D _mTexturePathNameBg;
    private Rect _mRectPathNameBg;
    /// <summary>
    /// One name texture per route, loaded from Name/1 to Name/10. OnGUI indexes this array with
    /// GameModel.minButtonNum, which must therefore stay within 0 to 9.
    /// </summary>
    private Texture2D[] _mTexturePathName = new Texture2D[10];

    private AudioPlayer1 _AudioPlayer;
    [SerializeField]
    private GUISkin _GuiSkin;
    private GUIStyle _SpeedStyle;
    /// <summary>
    /// Copy of the TotalCoins preference, re-read every frame while the buy pop-up is closed and
    /// drawn by OnGUI.
    /// </summary>
    private int _Coins;
    /// <summary>
    /// LockBttn and PathRate are indexed in step with GameModel._mLockPath; each needs at least
    /// that many entries, or CheckPathLock goes out of range.
    /// </summary>
    public Button[] LockBttn;
    public Button[] PathRate;
    public Button FreeUnlock;
    public Button FreeUnlock1;

    private PathBuyPopUp mPathBuyPopUp;
    private BannerAddImp _BannerAddImp;

    void Awake()
    {
        // Sets the current route index from the saved SelectedPath (0 when none) before any Start
        // runs.
        GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedPath");
    }

    // Use this for initialization
    void Start()
    {
        _SpeedStyle = new GUIStyle();
        // The font size follows the screen width: on a 1200-pixel-wide screen ScaleX(33) is 49.5,
        // which the cast truncates to 49.
        _SpeedStyle.fontSize = (int)ScaleX(33);
        GameModel.minButtonNum = PlayerPrefs.GetInt("SelectedPath");
        GameObject AudioObject = GameObject.FindGameObjectWithTag("AudioPlayer");
        _AudioPlayer = AudioObject.GetComponent<AudioPlayer1>();
        LoadTexture();
        _Coins = PlayerPrefs.GetInt("TotalCoins");
        // A Path key that was never saved reads 0, so a route counts as locked until its key holds
        // 1.
        for (int i = 0; i < GameModel._mLockPath.Length; i++)
        {
            GameModel._mLockPath[i] = PlayerPrefs.GetInt("Path" + i);
        }
        // Route 0 is unlocked whatever its saved key holds.
        GameModel._mLockPath[0] = 1;
        CheckPathLock();
        // Update and OnGUI read this pop-up's mBuyPopUpShow flag every frame from here on.
        mPathBuyPopUp = new PathBuyPopUp();
        _BannerAddImp = GetComponent<BannerAddImp>();
        // Free Unlock Button Visibility
        ELNONOR_PromotionHandler.CheckUnlockStatus();
        checkActiviation();
        CheckUnLockActivation();
        
    }
    /// <summary>
    /// Hides the lock and PathRate buttons of every route whose flag is 1. Nothing in this class
    /// reactivates them, so a button hidden once stays hidden for the rest of the scene.
    /// </summary>
    private void CheckPathLock()
    {
        for (int i = 0; i < GameModel._mLockPath.Length; i++)
        {
            if (GameModel._mLockPath[i] == 1)
            {
                LockBttn[i].GetComponent<RectTransform>().gameObject.SetActive(false);
                PathRate[i].GetComponent<RectTransform>().gameObject.SetActive(false);
            }
        }
    }

    private void LoadTexture()
    {
        _mTexturePathNameBg = Resources.Load<Texture2D>("Selection/carselection/Name-Board");
        for (int i = 0; i < _mTexturePathName.Length; i++)
        {
            _mTexturePathName[i] = Resources.Load<Texture2D>("Selection/PathSelection/Path/Name/" + (i + 1));
        }
        InitializeRect();
    }

    private void InitializeRect()
    {
        float textureWidth = ScaleX(_mTexturePathNameBg.width);
        float textureHeight = ScaleY(_mTexturePathNameBg.height);
        float x = (Screen.width - textureWidth) / 2;
        float y = -ScaleY(33);
        _mRectPathNameBg = new Rect(x, y, textureWidth, textureHeight);
    }

    // Update is called once per frame
    void Update()
    {
        // While the buy pop-up is closed, coins and locks are refreshed each frame, so changes to
        // TotalCoins or GameModel._mLockPath show within a frame, and Escape returns to
        // SelectionScene. While the pop-up is open, it gets the whole frame and Escape is not
        // handled here.
        if (!mPathBuyPopUp.mBuyPopUpShow)
        {
            _Coins = PlayerPrefs.GetInt("TotalCoins");
            CheckPathLock();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.LoadLevel("SelectionScene");
            }
            checkActiviation();
            CheckUnLockActivation();
        }
        else
        {
            mPathBuyPopUp.Update();
        }
    }
    /// <summary>
    /// Does nothing unless the promotion unlock is visible. Otherwise it hides the banner, marks
    /// loading as running, sets GameModel.mActiveScene to 2 and loads the promotion scene for the
    /// "file3" key, the same key that checkActiviation and CheckUnLockActivation read.
    /// </summary>
    public void FreeUnlockClicked()
    {
        if (CheckUnlockVisibility.isUnlockVisible)
        {
            InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
            ELNONOR_PromotionHandler.CheckUnlockStatus();
            Loading._isProgressRuning = true;
            GameModel.mActiveScene = 2;
            ELNONOR_PromotionHandler.LoadPromoScene("file3");
        }
    }

    /// <summary>
    /// Same flow as FreeUnlockClicked, for the "file4" promotion key.
    /// </summary>
    public void FreeUnlockClicked2()
    {
        if (CheckUnlockVisibility.isUnlockVisible)
        {
            InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
            ELNONOR_PromotionHandler.CheckUnlockStatus();

            Loading._isProgressRuning = true;
            GameModel.mActiveScene = 2;
            ELNONOR_PromotionHandler.LoadPromoScene("file4");
        }
    }

    /// <summary>
    /// Runs in Start and then every frame while the pop-up is closed. It only enables or disables
    /// each button's Image and leaves the button object itself active.
    /// </summary>
    private void checkActiviation()
    {

        ELNONOR_PromotionHandler.CheckUnlockStatus();
        // The "file3" promotion button belongs to route 3 and "file4" to route 6; each hides once
        // its promotion is done or that route is unlocked.
        if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt("file3", 0) != 1 && GameModel._mLockPath[3] != 1)
        {
            FreeUnlock.image.enabled = true;
        }
        else
        {
            FreeUnlock.image.enabled = false;
        }

        if (CheckUnlockVisibility.isUnlockVisible && PlayerPrefs.GetInt("file4", 0) != 1 && GameModel._mLockPath[6] != 1)
        {
            FreeUnlock1.image.enabled = true;
        }
        else
        {
            FreeUnlock1.image.enabled = false;
        }
    }

    /// <summary>
    /// Grants each promotion's coin reward once. When "file3" is 1 and "active" is not, 12000 coins
    /// are added and "active" is set, so later frames skip the grant. Example: with 500 coins and
    /// "file3" set, TotalCoins becomes 12500 on the first check and stays there. "file4" pays 24000
    /// under the "active1" flag. Update calls this every frame, so the flag write is what stops
    /// repeated payouts.
    /// </summary>
    private void CheckUnLockActivation()
    {
        if (PlayerPrefs.GetInt("file3", 0) == 1 && PlayerPrefs.GetInt("active", 0) != 1)
        {
            int num = PlayerPrefs.GetInt("TotalCoins", 0);
            num += 12000;
            PlayerPrefs.SetInt("TotalCoins", num);
            PlayerPrefs.SetInt("active", 1);
        }
        if (PlayerPrefs.GetInt("file4", 0) == 1 && PlayerPrefs.GetInt("active1", 0) != 1)
        {
            int num = PlayerPrefs.GetInt("TotalCoins", 0);
            num += 24000;
            PlayerPrefs.SetInt("TotalCoins", num);
            PlayerPrefs.SetInt("active1", 1);
        }
    }

    public void SelectPath()
    {
        // The banner stays hidden while the help dialog is up; showPathSelection shows it again.
        InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
        // The route is taken only after the help dialog closes; the handler is added once, however
        // often the button is pressed.
        GamePlayHelp.mDialogExitEvent -= showPathSelection;
        GamePlayHelp.mDialogExitEvent += showPathSelection;
        GamePlayHelp.showGamePlayHelp();
    }

    /// <summary>
    /// If the current route's lock flag is 1, the route is saved as SelectedPath, the scene is
    /// marked as loading and GamePlay loads. Otherwise the buy pop-up is set up for that route and
    /// opened, after which Update and OnGUI hand over to it.
    /// </summary>
    public void showPathSelection()
    {
        InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
        if (GameModel._mLockPath[GameModel.minButtonNum] == 1)
        {
            _BannerAddImp.SetXAndY(false, 350, 50, false);
            InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
            LoadingScreen._isLaodingScene = true;
            GameModel._GameScene = GameModel.GameScene.SceneLoading;
            GameModel._PathSelected = GameModel.minButtonNum;
            PlayerPrefs.SetInt("SelectedPath", GameModel._PathSelected);
            _AudioPlayer.StopSound();
            Application.LoadLevel("GamePlay");
        }
        else
        {
            mPathBuyPopUp.CheckValue(GameModel.minButtonNum);
            GameModel._IsBuyPopUpOpen = true;
            mPathBuyPopUp.mBuyPopUpShow = true;
            
        }
    }

    /// <summary>
    /// Draws nothing while the help dialog is active or once the scene is marked as loading.
    /// Otherwise the route name is centred at ScaleY(85), and the coin text starts at the
    /// horizontal centre, ScaleY(34) above the bottom edge; while the pop-up is open, the pop-up
    /// draws instead. The banner is shown and repositioned on every OnGUI pass.
    /// </summary>
    void OnGUI()
    {
        if (GamePlayHelp.mGamePlayHelp.activeSelf)
        {
            return;
        }
        if (GameModel._GameScene != GameModel.GameScene.SceneLoading)
        {
            if (!mPathBuyPopUp.mBuyPopUpShow)
            {
                GUI.skin = _GuiSkin;
                float textureWidth = ScaleX(_mTexturePathName[GameModel.minButtonNum].width);
                float textureHeight = ScaleY(_mTexturePathName[GameModel.minButtonNum].height);
                float x = (Screen.width - textureWidth) / 2;
                float y = ScaleY(85);
                GUI.DrawTexture(new Rect(x, y, textureWidth, textureHeight), _mTexturePathName[GameModel.minButtonNum]);
                string mText = GetTextFromInt(_Coins);
                Vector2 _Size = _SpeedStyle.CalcSize(new GUIContent(mText));
                x = Screen.width / 2;
                y = (Screen.height) - ScaleY(34);
                GUI.Label(new Rect(x, y, _Size.x, _Size.y), "<color=Black> - " + mText + "</color>", _SpeedStyle);
                InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                _BannerAddImp.SetXAndY(true, 350, 50, true);
                
            }
            else
            {
                mPathBuyPopUp.Draw();
                InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                _BannerAddImp.SetXAndY(true, 350, 50, true);
            }

        }

    }
    /// <summary>
    /// ////////////////-----------------AutoScaling functions--------------------/////////////////
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    /// 

    private float ScaleX(float x)
    {
        // Widths scale as x * Screen.width / 800; on a 400-pixel screen the factor is -50 and 33
        // becomes 16.5.
        float autoScaleFactor = ((Screen.width - 800f) / 800f) * 100f;
        float newWidth = (x * autoScaleFactor) / 100;
        return x + newWidth;
    }

    private float ScaleY(float y)
    {
        // Heights scale as y * Screen.height / 480; ScaleY(85) on a 960-pixel screen gives 170.
        float autoScaleFactor = ((Screen.height - 480f) / 480f) * 100f;
        float newHeight = (y * autoScaleFactor) / 100;
        return y + newHeight;
    }

    /// <summary>
    /// Pads short numbers with leading zeros: 5 gives "005", 42 gives "042", 123 stays "123" and
    /// 1234 gives "01234". Five or more digits, such as 12000, are returned unchanged.
    /// </summary>
    private string GetTextFromInt(int score)
    {
        string mScore = string.Empty + score;
        if (mScore.Length <= 3)
        {
            if (mScore.Length == 1)
            {
                mScore = "00" + mScore;
            }
            else if (mScore.Length == 2)
            {
                mScore = "0" + mScore;
            }
            else if (mScore.Length == 3)
            {
                mScore = string.Empty + mScore;
            }
        }
        else if (mScore.Length == 4)
        {
            mScore = "0" + mScore;
        }
        return mScore;
    }
}
