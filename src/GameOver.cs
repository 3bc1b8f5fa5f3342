using System;
using System.Collections;
using UnityEngine;
public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Button ids passed to each GuiButton; ButtonClicked switches on the id a button raises, so
    /// every id here needs a matching case there.
    /// </summary>
    private const int BUTTON_ID_REPLAY = 1;
    private const int BUTTON_ID_SUBMIT = 2;
    private const int BUTTON_ID_RATE_US = 3;

    private Texture2D _TextureBG;
    private Rect _RectBG;
    private Texture2D _TextureOverReason;
    private Rect _RectOverReason;
    private GuiButton mButtonRePlay;
    private GuiButton mButtonSubmit;
    private GuiButton mButtonRateUs;
    /// <summary>
    /// Placeholders that stay on screen until GetAllNameScoreAndCountry fills them from the score
    /// response; a failed request leaves them as they are.
    /// </summary>
    private String _GlobalName = "Not Found";
    private String _GlobalCountry = "Not Found";
    private String _GlobalScore = "00";
    AudioPlayer1 _AudioPlayer;
    /// <summary>
    /// 0 means fuel ran out, 1 means vehicle broken, 2 means driver injured; Start sets it, and
    /// LoadTexture and InitializeRect read it.
    /// </summary>
    int _mGameOverReason = 0;
    private GUIStyle _SpeedStyle;
    RateusPopup _RateUsPopup;
    AddFullFrame _AddFrame;
    private BannerAddImp _BannerAddImp;
    /// <summary>
    /// Set by the score parser; Update starts the flag request once when this is true and
    /// _isFlagGet is still false.
    /// </summary>
    private bool _isAllScoreGot = false;
    private bool _isFlagGet = false;
    /// <summary>
    /// The country name is appended to this prefix. The page returns text that is itself an image
    /// address, which is then downloaded as a second request.
    /// </summary>
    private String _FlagPageUrl = "http://www.meltevo.mobi/CountryFlag/Getflag.aspx?country=";
    private Texture2D mFlagThumbnail;
    private void Awake()
    {
        // Fetched in Awake so the ad frame is available before Update and OnGUI check
        // isSHowingFrameAdd.
        _AddFrame = GetComponent<AddFullFrame>();
    }
    void Start()
    {
        _SpeedStyle = new GUIStyle();
        // Font size scales with screen width from a 480-pixel base, e.g. 960 wide gives 15 * 960 /
        // 480 = 30.
        _SpeedStyle.fontSize = 15 * Screen.width / 480;
        // Injury is checked first, so it wins even when fuel is also below 1. Fuel only counts
        // when the driver is unhurt, and every other case counts as a broken vehicle.
        if (GameModel._mDriverInjured)
        {// Driver Injured
            _mGameOverReason = 2;
        }
        else if (GameModel._Fuel < 1)
        {//Fuel Is Over
            _mGameOverReason = 0;
        }
        else
        {//Vehicle Is Broken
            _mGameOverReason = 1;
        }
        // Needs an object tagged AudioPlayer that carries AudioPlayer1, since _AudioPlayer is used
        // here and again on Replay.
        GameObject gameObj = GameObject.FindGameObjectWithTag("AudioPlayer");
        _AudioPlayer = gameObj.GetComponent<AudioPlayer1>();
        if (GameModel._isBGSoundEnabled)
        {
            _AudioPlayer.PlaySound();
        }
        // Must run after the reason is chosen, because the texture path and its position depend on
        // _mGameOverReason.
        LoadTexture();
        LoadButton();
        _RateUsPopup = new RateusPopup();
        // Starts an asynchronous request; the name, country and score arrive on a later frame
        // through WaitForRequest.
        GetSCoreData();
        _BannerAddImp = GetComponent<BannerAddImp>();
    }
    void LoadTexture()
    {
        _TextureBG = Resources.Load("gameover/Background") as Texture2D;
        // Resource names are the reason plus one, so reason 0 loads "gameover/1" and reason 2
        // loads "gameover/3".
        _TextureOverReason = Resources.Load("gameover/" + (_mGameOverReason + 1)) as Texture2D;
        InitializeRect();
    }
    void InitializeRect()
    {
        float Width = Screen.width;
        float Height = Screen.height;
        float XPos = 0;
        float YPos = 0;
        _RectBG = new Rect(XPos, YPos, Width, Height);
        // The reason image keeps its texture size, scaled, and is right-aligned at a margin that
        // depends on the reason. On an 800x480 screen, reason 0 sits at x = 800 - width - 74 and y
        // = 85.
        Width = ScaleX(_TextureOverReason.width);
        Height = ScaleY(_TextureOverReason.height);
        if (_mGameOverReason == 1)
        {
            XPos = Screen.width - Width - ScaleX(5);
        }
        else if (_mGameOverReason == 2)
        {
            XPos = Screen.width - Width - ScaleX(36);
        }
        else if (_mGameOverReason == 0)
        {
            XPos = Screen.width - Width - ScaleX(74);
        }
        YPos = ScaleY(85);
        _RectOverReason = new Rect(XPos, YPos, Width, Height);

    }
    void LoadButton()
    {

        // Zero is passed for size; each button's X and Y are then worked out from the Width and
        // Height it reports after construction. The buttons sit from left to right at 4.2, 3 and
        // 1.8 widths in from the right edge, one scaled pixel above the bottom.
        float Width = 0;
        float Height = 0;
        mButtonSubmit = new GuiButton("gameover/Buttons/Submit", Width, Height, BUTTON_ID_SUBMIT);
        mButtonSubmit.X = Screen.width - 4.2f * mButtonSubmit.Width;
        mButtonSubmit.Y = (Screen.height - mButtonSubmit.Height) - ScaleY(1);
        mButtonRePlay = new GuiButton("gameover/Buttons/Replay", Width, Height, BUTTON_ID_REPLAY);
        mButtonRePlay.X = Screen.width - 3f * mButtonRePlay.Width;
        mButtonRePlay.Y = (Screen.height - mButtonRePlay.Height) - ScaleY(1);
        mButtonRateUs = new GuiButton("gameover/Buttons/Rate-Us", Width, Height, BUTTON_ID_RATE_US);
        mButtonRateUs.X = Screen.width - 1.8f * mButtonRateUs.Width;
        mButtonRateUs.Y = (Screen.height - mButtonRateUs.Height) - ScaleY(1);

        mButtonSubmit.ButtonPressedEvent += ButtonClicked;
        mButtonRePlay.ButtonPressedEvent += ButtonClicked;
        mButtonRateUs.ButtonPressedEvent += ButtonClicked;
    }
    void ButtonClicked(int id)
    {
        switch (id)
        {
            case BUTTON_ID_SUBMIT:
                // Total score is distance + 2 * coins + 25 * air time, e.g. 300, 10 and 4 give 300
                // + 20 + 100 = 420. OnGUI shows the same formula, so the two must stay in step.
                SubmitScoreHandler.getInstance().GetComponent<SubmitScoreHandler>().showSubmitScoreDialog(GameModel._DistanceMileStone + 2 * GameModel._Coins + GameModel._mAirTime * 25, "JumpingHillClimb", this);
                break;
            case BUTTON_ID_REPLAY:
                // Sound and both banner ads are switched off before the GamePlay scene reloads.
                _AudioPlayer.StopSound();
                _BannerAddImp.SetXAndY(false, 350, 50, false);
                InitializeAddHandler._GoogleBannerTopAd.HideGoogleBanner();
                Application.LoadLevel("GamePlay");
                break;
            case BUTTON_ID_RATE_US:
                AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
                break;

        }
    }
    void Update()
    {
        // Input is handled by one layer at a time. An active submit dialog blocks everything.
        // While the full-frame ad shows, only Escape (to stop it) works. An open submit popup
        // blocks all input, the rate-us popup takes input next, and otherwise the screen's buttons
        // get it.
        if (SubmitScoreHandler.getInstance().activeSelf)
        {
            return;
        }
        if (_AddFrame.isSHowingFrameAdd == false)
        {
            if (SubmitScore.isSubmitScorePopupIsOpen == false)
            {
                if (_RateUsPopup.IsRateUsShow == false)
                {
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        // Escape leaves this screen for the scene named "path".
                        Application.LoadLevel("path");
                    }
                    mButtonSubmit.HandleInput();
                    mButtonRePlay.HandleInput();
                    mButtonRateUs.HandleInput();
                    // The flag can only be requested once the country is known, and the parse
                    // finishes inside a coroutine, so Update polls for it; _isFlagGet limits this
                    // to one attempt.
                    if (_isAllScoreGot == true && _isFlagGet == false)
                    {
                        _isFlagGet = true;
                        GetFlagfromServer();
                    }
                }
                else
                {
                    _RateUsPopup.HandleInput();
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        _RateUsPopup.IsRateUsShow = false;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            _AddFrame.StopFetchingAdd();
        }
    }
    void OnGUI()
    {
        if (SubmitScoreHandler.getInstance().activeSelf)
        {
            return;
        }
        // Drawing uses the same gating as Update, and it also requires the game to be in the
        // GameOver state.
        if (GameModel._GameState == GameModel.GameState.GameStateGameOver && _AddFrame.isSHowingFrameAdd == false && SubmitScore.isSubmitScorePopupIsOpen == false)
        {
            if (_RateUsPopup.IsRateUsShow == false)
            {
                GUI.DrawTexture(_RectBG, _TextureBG);
                GUI.DrawTexture(_RectOverReason, _TextureOverReason);
                mButtonSubmit.OnGui();
                mButtonRePlay.OnGui();
                mButtonRateUs.OnGui();
                // The four stat lines sit at scaled x 50 and y 210, 250, 290 and 330, each sized
                // by CalcSize so the label fits its text.
                String mCoins = "DISTANCE : " + GetTextFromInt(GameModel._DistanceMileStone) + "m";
                Vector2 vCoins = _SpeedStyle.CalcSize(new GUIContent(mCoins));
                float xOffset = ScaleX(50);
                float yOffset = ScaleY(210);
                GUI.Label(new Rect(xOffset, yOffset, vCoins.x, vCoins.y), "<color=White>" + mCoins + "</color>", _SpeedStyle);
                String tmpCoins = "COIN : " + GetTextFromInt(GameModel._Coins);
                vCoins = _SpeedStyle.CalcSize(new GUIContent(tmpCoins));
                xOffset = ScaleX(50);
                yOffset = ScaleY(250);
                GUI.Label(new Rect(xOffset, yOffset, vCoins.x, vCoins.y), "<color=White>" + tmpCoins + "</color>", _SpeedStyle);
                String tmpAirTime = "AIR TIME : " + GetTextFromInt(GameModel._mAirTime);
                vCoins = _SpeedStyle.CalcSize(new GUIContent(tmpAirTime));
                xOffset = ScaleX(50);
                yOffset = ScaleY(290);
                GUI.Label(new Rect(xOffset, yOffset, vCoins.x, vCoins.y), "<color=White>" + tmpAirTime + "</color>", _SpeedStyle);
                String mTotalScore =  "TOTAL SCORE : " + GetTextFromInt(GameModel._DistanceMileStone + 2 * GameModel._Coins + GameModel._mAirTime * 25);
                vCoins = _SpeedStyle.CalcSize(new GUIContent(mTotalScore));
                xOffset = ScaleX(50);
                yOffset = ScaleY(330);
                GUI.Label(new Rect(xOffset, yOffset, vCoins.x, vCoins.y), "<color=White>" + mTotalScore + "</color>", _SpeedStyle);
                // The fetched name and country are capitalized and cut to 12 characters plus "..",
                // while the score is shown as received.
                String tmpName = FirstCharToUpper(_GlobalName);
                tmpName = maxString12(tmpName);
                String tmpScore = _GlobalScore;
                String tmpCountry = FirstCharToUpper(_GlobalCountry);
                //Name Field
                GUI.Label(new Rect(ScaleX(420 + 5), ScaleY(260), ScaleX(200), ScaleY(60)), "<color=White>Name : " + tmpName + "</color>", _SpeedStyle);
                //Country Fied
                GUI.Label(new Rect(ScaleX(420 + 5), ScaleY(260 + 44), ScaleX(200), ScaleY(60)), "<color=White>Country : " + maxString12(tmpCountry) + "</color>", _SpeedStyle);
                //Score FIled
                GUI.Label(new Rect(ScaleX(420 + 5), ScaleY(260 + 84), ScaleX(200), ScaleY(60)), "<color=White>Score : " + tmpScore + "</color>", _SpeedStyle);
                //Drawing Flag
                if (mFlagThumbnail != null)
                {
                    // Drawn only after WaitForRequestFlagTexture has stored a texture, so the flag
                    // appears on a later frame than the rest.
                    GUI.DrawTexture(new Rect(ScaleX(480 + 200), ScaleY(260 - 80), ScaleX(84), ScaleY(84)), mFlagThumbnail);
                }
                // Called on every OnGUI pass while the screen is visible; Replay hides these
                // banners again.
                InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                _BannerAddImp.SetXAndY(true, 350, 50, true);
            }
            else
            {
                _RateUsPopup.OnGui();
                InitializeAddHandler._GoogleBannerTopAd.ShowGoogleBannerAdd();
                _BannerAddImp.SetXAndY(true, 350, 50, true);
            }
        }
    }
    /// <summary>
    /// Pads numbers to at least three digits: 7 gives "007", 42 gives "042", 123 stays as it is,
    /// and 1234 gives "01234". Five or more digits pass unchanged.
    /// </summary>
    private string GetTextFromInt(int score)
    {


        string tmp = "" + score;


        if (tmp.Length <= 3)
        {
            if (tmp.Length == 1)
            {
                tmp = "00" + tmp;
            }
            else if (tmp.Length == 2)
            {
                tmp = "0" + tmp;
            }
            else if (tmp.Length == 3)
            {
                tmp = "" + tmp;
            }
        }
        else if (tmp.Length == 4)
        {
            tmp = "0" + tmp;
        }
        return tmp;
    }
    void GetSCoreData()
    {
        // The address comes from ScoreScene.GetScoreLink, and the coroutine waits on the request
        // without blocking the frame.
        WWW www = new WWW(ScoreScene.GetScoreLink());
        StartCoroutine(WaitForRequest(www));
    }
    private IEnumerator WaitForRequest(WWW www)
    {
        // Wait for download to complete
        yield return www;

        // On success the body is parsed. On error, _isAllScoreGot stays false, so no flag request
        // is ever made.
        if (www.error == null) {
            string respones = www.text;
            Debug.Log("WWW Ok!: " + www.text);
            GetAllNameScoreAndCountry(respones);

        } else {
            Debug.Log("WWW Error: " + www.error);
        }
        Debug.Log(www.isDone);
        www.Dispose();
    }
    private void GetFlagfromServer()
    {
        // With no country no request is sent. Because _isFlagGet is already true, Update won't try
        // again.
        if (String.IsNullOrEmpty(_GlobalCountry))
        {
            _isAllScoreGot = false;
        }
        else
        {
            // Spaces and '#' in the country become '_', so "New Zealand" is sent as "New_Zealand".
            // Time.time gives each request a different count value.
            String url = _FlagPageUrl + RemoveSpace(_GlobalCountry) + "&count=" + Time.time;
            WWW www = new WWW(url.Trim());
            StartCoroutine(WaitForRequestFlagLink(www));
        }
    }
    private String RemoveSpace(String str)
    {
        String result = str.Replace('#', '_');
        result = result.Replace(' ', '_');
        return result;

    }
    /// <summary>
    /// The first response is expected to be the image address, trimmed before use by
    /// GetFlagTextureFromServer.
    /// </summary>
    private IEnumerator WaitForRequestFlagLink(WWW www)
    {
        // Wait for download to complete
        yield return www;

        if (www.error == null)
        {
            string respones = www.text;
            
            GetFlagTextureFromServer(respones);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
    private void GetFlagTextureFromServer(String str)
    {
        WWW www = new WWW(str.Trim());
        StartCoroutine(WaitForRequestFlagTexture(www));
        

    }
    private IEnumerator WaitForRequestFlagTexture(WWW www)
    {
        // Wait for download to complete
        yield return www;

        if (www.error == null) 
        {
            // Storing the texture is all that is needed; OnGUI starts drawing the flag as soon as
            // this is not null.
            mFlagThumbnail = www.texture;

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }
    /// <summary>
    /// Reads only the first record in the form name#country#score&lt;br/&gt;, with '_' turned back
    /// into spaces in the name and country. For example, "Ace_Rider#New_Zealand#1520&lt;br/&gt;"
    /// gives "Ace Rider", "New Zealand" and "1520". The two flags move from name to country to
    /// score as each '#' is met.
    /// </summary>
    public void GetAllNameScoreAndCountry(String str)
    {
        if (str == null)
        {
            return;
        }
        Debug.Log("Score Screen" + str);
        char[] charArray = str.ToCharArray();
        int i;
        string mTmpString = string.Empty;
        bool isNameTrack = true;
        bool isCountryTrack = false;
        char seprator = '#';
        for (i = 0; i < charArray.Length; i++)
        {
            if (charArray[i] != seprator && isNameTrack == true)
            {
                if (charArray[i] == '_')
                {
                    mTmpString += ' ';
                }
                else
                {
                    mTmpString += charArray[i];
                }
            }   //For Name Track
            else if (charArray[i] == seprator && isNameTrack == true)
            {
                // The first '#' ends the name; the same buffer is then reused for the country.
                _GlobalName = mTmpString;
                mTmpString = string.Empty;
                isNameTrack = false;
                isCountryTrack = true;
            }//When Name Track End
            else if (charArray[i] != seprator && isCountryTrack == true)
            {
                if (charArray[i] == '_')
                {
                    mTmpString += ' ';
                }
                else
                {
                    mTmpString += charArray[i];
                }
            }
            else if (charArray[i] == seprator && isCountryTrack == true)
            {
                // The second '#' ends the country; with both flags false, the characters that
                // follow build the score.
                _GlobalCountry = mTmpString;
                mTmpString = string.Empty;
                isNameTrack = false;
                isCountryTrack = false;
            }

            else if (isNameTrack == false && isCountryTrack == false && charArray[i] != seprator && charArray[i] != '<' && charArray[i + 1] != 'b' && charArray[i + 2] != 'r' && charArray[i + 3] != '/' && charArray[i + 4] != '>')
            {
                mTmpString += charArray[i];
            }
            else if (charArray[i] == '<' && charArray[i + 1] == 'b' && charArray[i + 2] == 'r' && charArray[i + 3] == '/' && charArray[i + 4] == '>')
            {
                // The first "<br/>" ends the score and the loop stops, so any later records are
                // ignored.
                _GlobalScore = mTmpString;
                mTmpString = string.Empty;
                isNameTrack = true;
                isCountryTrack = false;
                i += 5;
                break;
            }

        }
        // Set even when no '#' was found; in that case the name and country keep their earlier
        // values.
        _isAllScoreGot = true;
    }

    /// <summary>
    /// Empty or null input gives "Not Found", so blank fields show the same text as the defaults;
    /// "france" gives "France".
    /// </summary>
    private string FirstCharToUpper(string input)
    {
        if (!string.IsNullOrEmpty(input))
        {
            string firstWord = input.Substring(0, 1).ToUpper() + input.Substring(1, input.Length - 1);
            return firstWord;
        }else{
            return "Not Found";
            }
    }
    private String ReplaceSpaceAndOtherSymbol(String str)
    {
        // Does the same replacement as RemoveSpace: '#' and space both become '_'.
        str = str.Replace('#', '_');
        str = str.Replace(' ', '_');
        return str;
    }
    public String maxString12(String str)
    {
        // Longer strings keep their first 12 characters and get "..", so a 20-character name shows
        // as 14 characters.
        if (str.Length > 12)
        {
            return str.Substring(0, 12) + "..";
        }
        else
        {
            return str;
        }
    }


    //Scale from the 800X480 base layout according to screen size
    public float ScaleX(float x)
    {
        // Works out to x * Screen.width / 800. At 1280 wide, d is 60, so 50 becomes 50 + 30 = 80.
        float d = (Screen.width - 800f) / 800f * 100f;
        float z = x * d / 100;
        return x + z;
    }
    //Scale from the 800X480 base layout according to screen size
    public float ScaleY(float y)
    {
        // Works out to y * Screen.height / 480. At 720 high, d is 50, so 210 becomes 315.
        float d = (Screen.height - 480f) / 480f * 100f;
        float z = y * d / 100;
        return y + z;
    }
}
