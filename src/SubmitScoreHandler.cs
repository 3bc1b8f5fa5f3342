/*
 * Runs a submit-score dialog whose root object Start finds by name and caches statically.
 * showSubmitScoreDialog must be called first: it stores the score, game code and host
 * MonoBehaviour and pre-fills the name and country fields from PlayerPrefs. The submit button
 * checks both fields, saves them and calls submitScore, which sends a GET request. WaitForRequest
 * passes the reply, or null on error, to ShowingMsg, which builds the result alert; any button on
 * that alert raises _mSumbitScoreExitEvent through handleDialogButtons. Country selection hides
 * this dialog, opens the country list and polls on the host until countrySelected releases it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SubmitScoreHandler : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys whose values default to "nothing", which this class treats as meaning no
    /// value is stored.
    /// </summary>
    private const string PLAYER_NAME_PREFEB = "player_name";
    private const string PLAYER_COUNTRY_NAME = "country_name";

    public static GameObject mSumbitScoreObject = null;
    public  delegate void submitScoreExit();
    public event submitScoreExit _mSumbitScoreExitEvent;
    private CountryListHandler mCountryListObj;
    private GameObject mSubDialog;
    public static string mPlayerName;
    public static string mCountryName;
    private string mGameCode;
    /// <summary>
    /// Static score; submitScore sends only values above zero.
    /// </summary>
    public static int mScore = 0;

    /// <summary>
    /// Ids 1 to 3 arrive as ints in buttonClicked.
    /// </summary>
    private enum EButtonIds
    {
        ESubmitScore=1,
        ECancelScore,
        ECountrySelect,
    };

    private string _AlertMessege;
    /// <summary>
    /// Starts false and is not assigned anywhere in this class, so the English literals are what
    /// gets displayed.
    /// </summary>
    private bool mIsMultipleLangSupported = false;
    /// <summary>
    /// Polling flag: buttonClicked clears it, and countrySelected sets it when a country is picked.
    /// </summary>
    private bool mIsShowingCountryDlg;
    private string mSelectedCountry;
    /// <summary>
    /// Host on which the country-list poll runs; it comes from showSubmitScoreDialog, so that call
    /// must come before country selection.
    /// </summary>
    private MonoBehaviour mMonoBehaviour;
    void Start()
    {
        if (mSumbitScoreObject == null)
        {
            mSumbitScoreObject = GameObject.Find("SubmitScoreDlg");
            mSumbitScoreObject.SetActive(false);
        }
    }

    public static GameObject getInstance()
    {
        return mSumbitScoreObject;
    }

    public void showSubmitScoreDialog(int aScore, string aGameCode, MonoBehaviour aMonoBehaviour)
    {
        mScore = aScore;
        mMonoBehaviour = aMonoBehaviour;
        mGameCode = aGameCode;
        mSumbitScoreObject.SetActive(true);
        mCountryName = PlayerPrefs.GetString(PLAYER_COUNTRY_NAME, "nothing");
        // Uses Contains rather than equality, so any stored text that includes "nothing" leaves
        // the field empty.
        if (!mCountryName.Contains("nothing"))
        {
            GameObject.Find("CountryNameField").GetComponent<InputField>().text = mCountryName;
        }
        mPlayerName = PlayerPrefs.GetString(PLAYER_NAME_PREFEB, "nothing");
        if (!mPlayerName.Contains("nothing"))
        {
            GameObject.Find("PlayerNameField").GetComponent<InputField>().text = mPlayerName;
        }
        if (mIsMultipleLangSupported)
        {
            GameObject.Find("submit_score").GetComponentInChildren<Text>().text = LanguageLoader.get_translation_by_key("Submit");
            GameObject.Find("Placeholder_playerName").GetComponentInChildren<Text>().text = LanguageLoader.get_translation_by_key("Enter Player Name");
            GameObject.Find("placeholder_country_name").GetComponentInChildren<Text>().text = LanguageLoader.get_translation_by_key("Enter Coutry Name");
            GameObject.Find("title_submit_score").GetComponentInChildren<Text>().text = LanguageLoader.get_translation_by_key("Submit Score");
            GameObject.Find("cancel_score").GetComponentInChildren<Text>().text = LanguageLoader.get_translation_by_key("Cancel");
        }
    }

    void Update()
    {
    }
    public void buttonClicked(int aButtonId)
    {
        switch (aButtonId)
        {
            case ((int)EButtonIds.ESubmitScore):
                // Both fields must be non-empty; otherwise the user sees a message and nothing is
                // saved or sent.
                if(GameObject.Find("PlayerNameField").GetComponent<InputField>().text.Length==0)
                {
                    AlertHandlerPlugin.GetInstance().showMsg("Please enter player name");
                    return;
                }
                if (GameObject.Find("CountryNameField").GetComponent<InputField>().text.Length == 0)
                {
                    AlertHandlerPlugin.GetInstance().showMsg("Please enter country name");
                    return;
                }
                // Saved before the request, so the next showing pre-fills them even if the
                // submission fails.
                PlayerPrefs.SetString(PLAYER_NAME_PREFEB, GameObject.Find("PlayerNameField").GetComponent<InputField>().text);
                PlayerPrefs.SetString(PLAYER_COUNTRY_NAME, GameObject.Find("CountryNameField").GetComponent<InputField>().text);
                submitScore();
                break;
            case ((int)EButtonIds.ECancelScore):
                mSumbitScoreObject.SetActive(false);
                if(_mSumbitScoreExitEvent!=null){
					_mSumbitScoreExitEvent();
				}
                break;
            case ((int)EButtonIds.ECountrySelect):
                mIsShowingCountryDlg=false;
                // The dialog is deactivated while the list is open, so the poll below runs on
                // mMonoBehaviour rather than on this component.
                mSubDialog=GameObject.Find("SubmitScoreDlgID");
                mSumbitScoreObject.SetActive(false);
                mCountryListObj=CountryListHandler.GetInstance();
                mCountryListObj._mEventCountryList+=new CountryListHandler.selectedCountry(countrySelected);
                mCountryListObj.showCountryList();
                mMonoBehaviour.StartCoroutine(changeCountryList());
                break;
        }
    }

    /// <summary>
    /// Checks every half second until countrySelected sets the flag; a selection containing
    /// "nothing" leaves the field as it was.
    /// </summary>
    private IEnumerator changeCountryList()
    {
		while (!mIsShowingCountryDlg) {
			yield return new WaitForSeconds (0.5f);
		}
        if (!mSelectedCountry.Contains("nothing"))
        {
            GameObject.Find("CountryNameField").GetComponent<InputField>().text = mSelectedCountry; 
        }
    }

    /// <summary>
    /// Handler for the country list's event: it stores and saves the choice, shows this dialog
    /// again and releases the poll.
    /// </summary>
    public void countrySelected(string aCountryName)
    {
        mSelectedCountry=aCountryName;
        mIsShowingCountryDlg=true;
        PlayerPrefs.SetString(PLAYER_COUNTRY_NAME, aCountryName);
        mSumbitScoreObject.SetActive(true);
    }

    public void submitScore()
    {
        mCountryName = GameObject.Find("CountryNameField").GetComponent<InputField>().text;
        mPlayerName = GameObject.Find("PlayerNameField").GetComponent<InputField>().text;
        // A score of zero or less shows "Invalid Score!!!"; an empty name or "nothing" sends
        // nothing and shows no message.
        if (mScore > 0)
        {
            if (!string.IsNullOrEmpty(mPlayerName) && mPlayerName.CompareTo("nothing") != 0)
            {
                // Spaces become underscores in the query. Time.fixedTime is added as a junk
                // parameter, so the URL changes as time passes. The progress bar stays up until
                // ShowingMsg cancels it.
                string name = mPlayerName.Replace(' ', '_');
                string country = mCountryName.Replace(' ', '_');
                AlertHandlerPlugin.GetInstance().showProgressBarDialog("Submitting score. Please wait...");
                string url = "http://www.game-services.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=" + mGameCode + "&Name=" + name + "&Country=" + country + "&Score=" + mScore + "&junk=" + Time.fixedTime;
                WWW www = new WWW(url);
                StartCoroutine(WaitForRequest(www));
            }

        }
        else
        {
            AlertHandlerPlugin.GetInstance().showMsg("Invalid Score!!!");   
        }    
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Waits for the request to finish. On error, ShowingMsg gets null and keeps its
        // connection-failure texts.
        yield return www;
        // check for errors
        if (www.error == null)
        {
            string str = www.text;
            ShowingMsg(str);
            Debug.Log("WWW Ok!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            ShowingMsg(null);
        }
        Debug.Log(www.isDone);
        www.Dispose();    
    }

    /// <summary>
    /// The argument is ignored; every button press on the alert raises the exit event.
    /// </summary>
    public void handleDialogButtons(bool aPostiveOrNegative)
    {
        if(_mSumbitScoreExitEvent!=null){
            _mSumbitScoreExitEvent();
        }
    }


    private void ShowingMsg(string str)
    {
        mSumbitScoreObject.SetActive(false);
        // Subscribes this handler to the one-button dialog and hides the progress bar before the
        // alert appears.
        ElnonorDialogHandler.getInstance()._mDialogEvent += new ElnonorDialogHandler.dialogHandler(handleDialogButtons);
        AlertHandlerPlugin.GetInstance().cancelProgressBar();

        // Defaults to the failure title and message, which are replaced only when a reply arrives.
        string titleName;
        if (mIsMultipleLangSupported)
        {
            titleName = LanguageLoader.get_translation_by_key("connection_failure");
        }
        else
        {
            titleName = "Unable to establish connection!!!";
        }
        _AlertMessege = mIsMultipleLangSupported ? LanguageLoader.get_translation_by_key("unable_to_connect") : "Unable to connect";
        if (str != null)
        {
            // Drops the last 5 characters, then splits on '#' into game code, name, score and
            // result code. Example: "G#ann#120#1" followed by five more characters gives the code
            // "1". A reply with fewer than four fields, or a code that is not an integer, throws
            // here.
            str = str.Remove(str.Length - 5, 5);
            string[] value = str.Split('#');
            string gameCode = value[0];
            string name = value[1];
            string score = value[2];
            string code = value[3];
         
            if (gameCode.Length > 7)
            {
                gameCode = gameCode.Substring(0, 7) + "..";
            }
            if (name.Length > 15)
            {
                name = name.Substring(0, 15) + "..";
            }

            int scorecode = Int32.Parse(code);
            // The result code picks the text: 1 gives the first-rank message, 0 gives the
            // not-in-top-10 message, and any other integer gives the top-10 message.
            if (scorecode == 1)
            {
                if (mIsMultipleLangSupported)
                {
                    titleName = LanguageLoader.get_translation_by_key("congratulations");
                    _AlertMessege = LanguageLoader.get_translation_by_key("top_1_Rank");
                }
                else
                {
                    titleName = "Congratulations!!!";
                    _AlertMessege = "Congratulations! You got 1st rank in whole world";
                }
            }
            else if (scorecode == 0)
            {
                if (mIsMultipleLangSupported)
                {
                    titleName = LanguageLoader.get_translation_by_key("try_again");
                    _AlertMessege = LanguageLoader.get_translation_by_key("failed_to_get_rank");
                }
                else
                {
                    titleName = "Try Again!!!";
                    _AlertMessege = "Sorry!! You are failed to get position in top 10 players.";
                }
            }
            else
            {
                if (mIsMultipleLangSupported)
                {
                    titleName = LanguageLoader.get_translation_by_key("congratulations");
                    _AlertMessege = LanguageLoader.get_translation_by_key("the_top_10_score");
                }
                else
                {
                    titleName = "Congratulations!!!";
                    _AlertMessege = "Congratulations! You are among the top 10 scorers in the world";
                }
            }
        }

        if (mIsMultipleLangSupported)
        {
            ElnonorDialogHandler.getInstance().showAlertDialogOneButton(LanguageLoader.get_translation_by_key("Ok"), titleName, _AlertMessege);
        }
        else
        {
            ElnonorDialogHandler.getInstance().showAlertDialogOneButton("Ok", titleName, _AlertMessege);
        }
    }

    /// <summary>
    /// Turns both '#' and '_' into spaces.
    /// </summary>
    private string RemoveSpaceAndOtherSymbol(string str)
    {
        str = str.Replace('#', ' ');
        return str.Replace('_', ' ');
    }

    /// <summary>
    /// "ann" becomes "Ann"; a null or empty value becomes "Not Found".
    /// </summary>
    private string FirstCharToUpper(string input)
    {
        if (!string.IsNullOrEmpty(input))
        {
            return input.Substring(0, 1).ToUpper() + input.Substring(1, input.Length - 1);
        }
        return "Not Found";
    }

    /// <summary>
    /// Reads the static dialog object, so Start must have run first.
    /// </summary>
    public bool IsShowingDialog()
    {
        if (mSumbitScoreObject.activeSelf)
        {
            return true;
        }
        return false;
    }
}
