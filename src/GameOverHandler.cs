/*
 * Runs the game-over dialog: it shows local scores, fetches the global top score from a server and
 * reports the player's choice. Start finds "GameOverDialog" and hides it, and GetInstance searches
 * under it, so Start must run first. The two show methods store the scores in static fields,
 * activate the dialog, fill localized labels and start a LoadTextFromServer request whose reply
 * reaches TextLoaded, which fills the global labels. Buttons call HandleGameOverDialogEvent, which
 * hides the dialog, raises _mHandleGameEvent once and clears all subscribers, so callers subscribe
 * again before each new dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverHandler : MonoBehaviour {
	
	public static GameObject mGameOverDialog;
	public enum EGameOverEvents{
		EActionSubmit=1,
		EActionNextLevel=2,
		EActionReplay=3
	}
	
	public delegate void HandleGameOverDelegate(EGameOverEvents aEvent);
	
	/// <summary>
	/// Set to null after every dispatch in HandleGameOverDialogEvent, so each subscription serves
	/// one dialog.
	/// </summary>
	public static event HandleGameOverDelegate _mHandleGameEvent;
	
	/// <summary>
	/// Starts empty; the global fields stay null until a server reply is parsed.
	/// </summary>
	public static string mLocalPlayerName= string.Empty;
	public static string mGlobalCountryName;
	public static string mGlobalPlayerName;
	public static string mGlobalTopScore;
	public static int mLocalBestScore;
	public static int mCurrentScore;


	public delegate void soundButtonDelegate(bool aStatus);
	public static event soundButtonDelegate mSoundDialogEvent;
	
	
	// Use this for initialization
	void Start () {
		mGameOverDialog=GameObject.Find ("GameOverDialog");
		mGameOverDialog.SetActive (false);
	}
	
	public static GameOverHandler GetInstance(){
		return mGameOverDialog.GetComponentInChildren<GameOverHandler> ();
	}
	
	/// <summary>
	/// False before Start has assigned the dialog; otherwise activeSelf reads only the dialog's own
	/// flag, not its parents'.
	/// </summary>
	public bool IsGameOverDialog(){
		if (mGameOverDialog == null) {
			return false;
		}
		return mGameOverDialog.activeSelf;
	}
		
	public void showGameOverDialog (int aCurrentLocalScore,int aLocalTopScore,string aPlayerName) {
		mLocalBestScore = aLocalTopScore;
		mCurrentScore=aCurrentLocalScore;
		mLocalPlayerName=aPlayerName;
		mGameOverDialog.SetActive (true);
		// Turned back on because showGameOverDialogWithoutNextLevelButon may have hidden it
		// earlier.
		mGameOverDialog.transform.Find ("nextLevelGameOverDlg").gameObject.SetActive(true);
		LoadTextFromServer txtloader=new LoadTextFromServer();
		// Each show creates a fresh loader, and its reply goes to TextLoaded on this component.
		txtloader._mTextLoaderEvent += TextLoaded;
		string topScoreUrl="http://scores.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=JumpingHillClimb";
		txtloader.StartTextLoading (topScoreUrl,this);
		// These name lookups need the labels active, which is why they follow SetActive(true).
		GameObject.Find ("local_top_score_name").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("Name")+" : "+aPlayerName;
		GameObject.Find ("local_top_score").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("Best_Score")+" : "+aLocalTopScore;
		GameObject.Find ("local_current_score").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("CurrentScore")+" : "+aCurrentLocalScore;
		GameObject.Find ("game_over_title").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("game_over");
	}

	public void showGameOverDialogWithoutNextLevelButon (int aCurrentLocalScore,int aLocalTopScore,string aPlayerName) {
		mLocalBestScore = aLocalTopScore;
		mCurrentScore=aCurrentLocalScore;
		mLocalPlayerName=aPlayerName;
		mGameOverDialog.SetActive (true);
		LoadTextFromServer txtloader=new LoadTextFromServer();
		txtloader._mTextLoaderEvent += TextLoaded;
		string topScoreUrl="http://scores.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=JumpingHillClimb";
		txtloader.StartTextLoading (topScoreUrl,this);
		GameObject.Find ("local_top_score_name").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("Name")+" : "+aPlayerName;
		GameObject.Find ("local_top_score").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("Best_Score")+" : "+aLocalTopScore;
		GameObject.Find ("local_current_score").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("CurrentScore")+" : "+aCurrentLocalScore;
		GameObject.Find ("game_over_title").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("game_over");
		// This is the only difference from showGameOverDialog, which shows the button again.
		// Transform.Find also sees it once hidden.
		mGameOverDialog.transform.Find ("nextLevelGameOverDlg").gameObject.SetActive(false);
	}

	public void TextLoaded (string aText) {
		// Example: "A<br/>B<br/>C" becomes "A#B#C", which is longer than 3 and splits into player
		// A, country B and score C. Text of 3 characters or fewer, or with fewer than three parts,
		// leaves the labels untouched, and parts after the third are ignored.
		aText = aText.Replace ("<br/>","#");
		if(aText.Length > 3){
			string[] parts = aText.Split ('#');
			if(parts.Length < 3){
				return;
			}
			mGlobalPlayerName=parts[0];
			mGlobalCountryName=parts[1];
			mGlobalTopScore=parts[2];
			GameObject.Find ("global_top_score_name").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("Name")+" : "+mGlobalPlayerName;
			GameObject.Find ("global_player_country").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("CountryName")+" : "+mGlobalCountryName;
			GameObject.Find ("global_top_score").GetComponent<Text> ().text = LanguageLoader.get_translation_by_key ("Best_Score")+" : "+mGlobalTopScore;
			GameObject.Find ("game_over_title").GetComponent<Text> ().text =LanguageLoader.get_translation_by_key ("game_over");
		}
	}

	/// <summary>
	/// Ids come from the dialog buttons and match the enum values 1 to 3; any other id is ignored.
	/// Each case hides the dialog before raising the event, and clearing afterwards also drops any
	/// subscriber added during the callback.
	/// </summary>
	public void HandleGameOverDialogEvent(int aEventNumber){

		switch (aEventNumber) {
		case (int)EGameOverEvents.EActionSubmit:
			mGameOverDialog.SetActive (false);
			_mHandleGameEvent(EGameOverEvents.EActionSubmit);
			_mHandleGameEvent=null;
			break;
		case (int)EGameOverEvents.EActionNextLevel:
			mGameOverDialog.SetActive (false);
			_mHandleGameEvent(EGameOverEvents.EActionNextLevel);
			_mHandleGameEvent=null;
			break;
		case (int)EGameOverEvents.EActionReplay:
			mGameOverDialog.SetActive (false);
			_mHandleGameEvent(EGameOverEvents.EActionReplay);
			_mHandleGameEvent=null;
			break;
		}
	}

	// Update is called once per frame
	void Update () {

	}


}
