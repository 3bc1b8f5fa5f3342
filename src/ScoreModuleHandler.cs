/*
 * Drives a leaderboard dialog whose objects Start finds by name, stores in statics and hides.
 * showScoreScreen activates the dialog, requests the top-ten text and raises the started event.
 * TextLoaded fills rows ScoreBoardPlayer1 to ScoreBoardPlayer10 from the reply and then starts a
 * chain that runs one row at a time. The country text is sent to a flag service, whose reply URL
 * is loaded as an image, and TextureLoaded sets that sprite and requests the next row. The static
 * mCounterForFlag is shared by every step of the chain and is reset to 1 on each show.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ScoreModuleHandler : MonoBehaviour
{
    public static GameObject mSingltonGameObject;
    public static GameObject mTextScoreTitle;
    public static GameObject mCountryListDlg;

    public enum EScoreModuleEventId
    {
        EDialogStarted,
        EDialogExit
    }
    public delegate void HandleScoreModuleDelegate(EScoreModuleEventId aEventId);
    public static event HandleScoreModuleDelegate _ScoreModuleEvent;

    /// <summary>
    /// One-based row whose flag is being fetched; it stays valid only because the requests run one
    /// after another.
    /// </summary>
    public static int mCounterForFlag = 1;
    void Start()
    {
        // Only the first instance resolves and hides the objects; later instances keep the static
        // references.
        if (mSingltonGameObject == null)
        {
            mSingltonGameObject = GameObject.Find("LeaderBoardDlg");
            mTextScoreTitle = GameObject.Find("leaderboardemptytext");
            mCountryListDlg = GameObject.Find("CountryListViewPort");
            mTextScoreTitle.SetActive(false);
            mSingltonGameObject.SetActive(false);
        }
    }

    public void showScoreScreen()
    {
        mSingltonGameObject.SetActive(true);
        mCounterForFlag = 1;
        LoadTextFromServer loadText = new LoadTextFromServer();
        loadText._mTextLoaderEvent += new LoadTextFromServer.TextureLoaderDelegate(TextLoaded);
        loadText.StartTextLoading("http://www.game-services.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=JumpingHillClimb",this,true);
        // Invoked directly, so at least one handler must be subscribed to _ScoreModuleEvent before
        // showing.
        _ScoreModuleEvent(EScoreModuleEventId.EDialogStarted);
    }

    public void TextLoaded(string aText)
    {
        // A reply containing "exception" hides the list and shows the empty-leaderboard text
        // instead.
        if (aText.Contains("exception")) {
            mCountryListDlg.SetActive(false);
            mTextScoreTitle.SetActive(true);
            return;
        }
        try
        {
            // Fields end with <br/>, so turning that into '#' lets Split separate them. Example:
            // "ann<br/>india<br/>120<br/>..." fills ScoreBoardPlayer1 with "Ann", "India" and
            // "120". A reply shorter than 30 characters fills no rows but still starts the flag
            // chain.
            aText = aText.Replace("<br/>", "#");
            if (aText.Length >= 30)
            {
                int i = 0;
                string[] score = aText.Split('#');
                int l = 1;
                // 30 fields make 10 rows of name, country and score; l counts the rows from 1 to
                // 10, and each row's Text children are in that order.
                while (i < 30)
                {
                    try
                    {
                        Text[] list = GameObject.Find("ScoreBoardPlayer" + l).GetComponentsInChildren<Text>();
                        String name = score[i++];
                        String country = score[i++];
                        String mScore = score[i++];
                        list[0].text = RemoveSpaceAndOtherSymbol(FirstCharToUpper(name));
                        list[1].text = RemoveSpaceAndOtherSymbol(FirstCharToUpper(country));
                        list[2].text = mScore;
                    }
                    catch (Exception e)
                    {
                        // If a row object is missing or the array runs short, the index moves one
                        // more and l still advances to the next row.
                        i++;
                    }
                    l++;
                }
            }
            // Starts the flag chain with row 1. Spaces become underscores in the query; for
            // example, "New Zealand" becomes "country=New_Zealand".
            string countryName = GameObject.Find("ScoreBoardPlayer" + mCounterForFlag).GetComponentsInChildren<Text>()[1].text;
            LoadTextFromServer loadText = new LoadTextFromServer();
            loadText._mTextLoaderEvent2 += new LoadTextFromServer.TextureLoaderDelegate(LoadedCountryFlagUrl);
            loadText.StartTextLoading("http://www.game-services.example/CountryFlag/Getflag.aspx?country=" + countryName.Replace(' ', '_'), this);
        }
        catch(Exception e)
        {
        }
    }

    /// <summary>
    /// The reply text is used as the image URL; the request asks for a square of ScaleX(64) on each
    /// side.
    /// </summary>
    public void LoadedCountryFlagUrl(string aUrl)
    {
        LoadImageFromServer imageLoader = new LoadImageFromServer();
        imageLoader._mTextureLoaderEvent += new LoadImageFromServer.ImageLoaderDelegate(TextureLoaded);
        imageLoader.LoadImage(aUrl,this,new Vector2(AlertHandlerPlugin.ScaleX(64f), AlertHandlerPlugin.ScaleX(64f) ));
    }

    public void TextureLoaded(Texture2D aTexture)
    {
        try
        {
            // The second Image child of the row is its flag. A null texture keeps the old sprite,
            // but the chain still moves on.
            UnityEngine.UI.Image flag = GameObject.Find("ScoreBoardPlayer" + mCounterForFlag).GetComponentsInChildren<UnityEngine.UI.Image>()[1];
            if (aTexture != null)
            {
                flag.sprite = Sprite.Create(aTexture, new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }
            mCounterForFlag++;
            // The chain stops after row 10; any exception, such as a missing row, ends it silently
            // at that point.
            if (mCounterForFlag <= 10)
            {
                string countryName = GameObject.Find("ScoreBoardPlayer" + mCounterForFlag).GetComponentsInChildren<Text>()[1].text;
                LoadTextFromServer loadText = new LoadTextFromServer();
                loadText._mTextLoaderEvent += new LoadTextFromServer.TextureLoaderDelegate(LoadedCountryFlagUrl);
                loadText.StartTextLoading("http://www.game-services.example/CountryFlag/Getflag.aspx?country=" + countryName.Replace(' ', '_'), this);
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Concatenates its arguments; for example, ("ScoreBoardPlayer", 3) gives "ScoreBoardPlayer3".
    /// </summary>
    private string GetString(string data, int number)
    {
        return data + number;
    }

    public static ScoreModuleHandler GetInstance()
    {
        return  mSingltonGameObject.GetComponentInChildren<ScoreModuleHandler>();
    }
    
    void Update()
    {
        // There is no active check here, so any Escape press schedules the hide and raises
        // EDialogExit after half a second.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(HandleEscapeEvent());
        }
    }

    public IEnumerator HandleEscapeEvent()
    {
        yield return new WaitForSeconds(0.5f);
        mSingltonGameObject.SetActive(false);
        _ScoreModuleEvent(EScoreModuleEventId.EDialogExit);
    }

    /// <summary>
    /// Returns true only when it actually hid the dialog.
    /// </summary>
    public bool DeactivateDialogIfActive()
    {
        if (mSingltonGameObject != null) {
            if (mSingltonGameObject.activeSelf)
            {
                mSingltonGameObject.SetActive(false);
                return true;
            }
            return false;
        }
        return false;
    } 

    /// <summary>
    /// Turns underscores back into spaces, undoing the space-to-underscore replacement made when
    /// scores are submitted.
    /// </summary>
    private string RemoveSpaceAndOtherSymbol(string str)
    {
        return str.Replace('_', ' ');
    }

    /// <summary>
    /// "india" becomes "India"; a null or empty value is shown as "Not Found".
    /// </summary>
    private string FirstCharToUpper(string input)
    {
        if (!string.IsNullOrEmpty(input))
        {
            return input.Substring(0, 1).ToUpper() + input.Substring(1, input.Length - 1);
        }
        return "Not Found";
    }
}
