/*
 * Loads the chosen language's strings into PlayerPrefs, where the rest of the game reads them by
 * key. At start it keeps its object alive across scenes and builds the fixed key list once. It
 * then loads the XML text asset named after the language_selected preference and hands it to the
 * shared localization parser. When parsing finishes, XmlParsingComplete writes each parsed value
 * under the key at the same position in the key list. Lookups return the stored text, or "0000"
 * when a key was never written.
 */
using UnityEngine;
using System.Collections;

//Class will load language at the start of the game so whole game work in selected language
public class LanguageLoader : MonoBehaviour {

     private static string mData=null;
	// Use this for initialization
	void Start () {
	    DontDestroyOnLoad(gameObject);
		LoadTagArray ();
		LoadInternationalizationLanguage2 ();
	}
	

	public static string getCountryName()
	{
		// Returns "english" until a language is chosen. LanguageSelectionDlg then stores a display
		// name such as "French", which also names the flag image.
		return PlayerPrefs.GetString("language_selected","english");
	}

	/// <summary>
	/// Can be called again to switch languages, as LanguageSelectionDlg does. LoadTagArray returns
	/// at once after its first call.
	/// </summary>
	public static void LoadInternationalizationLanguage2()
	{
		LoadTagArray ();

		// Set before parsing starts, so it does not mean the strings are already written.
		mIsLangLoaded=true;
		// For a preference of "French" this loads xml/lang_French from Resources. The asset must
		// exist, because its text is read without a null check.
		TextAsset languageasset = Resources.Load("xml/lang_"+PlayerPrefs.GetString("language_selected","english")) as TextAsset;

		mCurrentLanguage="lang_"+PlayerPrefs.GetString("language_selected","english");

		mData=languageasset.text;

		// Removing before adding keeps a single subscription across repeated loads.
		XmlParser.GetInstanceForXmlLocalization().mParsingEvent-=XmlParsingComplete;
		XmlParser.GetInstanceForXmlLocalization().mParsingEvent+=XmlParsingComplete;
		XmlParser.GetInstanceForXmlLocalization().startParsingFromData(mData);
	}

	public static string mCurrentLanguage=null;

	#region language string

	public const string levels = "levels";
	public const string unlock_all_buttons = "unlock_all_buttons";
	public const string unlock_all_fowers = "unlock_all_flowers";
	public const string selection = "selection";
	public const string levels_duplicate = "levels";

	public const string level = "level";
	public const string help = "help";
	public const string level_completed = "level_completed";
	public const string game_over = "game_over";
	public const string local_score_board = "LocalScoreBoard";
	public const string name = "Name";
	public const string best_score = "Best_Score";
	public const string current_score = "CurrentScore";
	public const string global_top_Score = "GlobalTopScore";
	public const string country_name = "CountryName";
	public const string game_pause = "game_pause";
	public const string enable_sound ="enable_sound";
	public const string yes = "yes";
	public const string no = "no";
	public const string tap_smiley_to_Rate_us  = "tap_smiley_to_rate_us";
	public const string feedback = "feedback";
	
	
	public const string later = "Later";
	public const string exit_game = "exit_game";

	
	public const string submit = "Submit";
	public const string cancel = "Cancel";
	public const string submit_Score = "Submit Score";
	public const string enter_player_name = "Enter Player Name";
	public const string enter_countryname = "Enter Coutry Name";
	
	#region printing messages
	public const string hello = "hello";
	public const string from = "from";
	public const string highest_Score = "highest_score";
	public const string now_its_your_turn = "now_its_your_turn";
	public const string ok = "Ok";
	
	public const string congratulations = "congratulations";
	public const string you_made_your_country_proud = "you_made_country_proud";
	public const string you_have_highest = "you_have_highest";
	public const string score_in_the_world = "score_in_the_world";
	public const string you_made_your = "you_made_your";
	public const string proud_since = "proud_since";
	public const string you_have_highest_score = "you_have_highest_score";
	public const string score_in_the_world_text = "score_in_the_world_text";
	public const string try_again = "try_again";
	public const string has_highest = "has_highest";
	public const string now_its_turn = "now_its_turn";
	public const string Congratulati = "Congratulations";
	public const string you_are_among = "you_are_among";
	public const string the_top_10_score = "the_top_10_score";
	
	public const string top_1_Rank ="top_1_Rank";
	public const string top_10_Rank ="top_10_rank";
	public const string failed_to_get_rank ="failed_to_get_rank";
	public const string Connection_failure = "connection_failure";
	public const string unable_to_connect = "unable_to_connect";
	public const string note = "note";
	
	
	#endregion
	
	
	
	public const string help_text = "help_text";
	
	#endregion
	
	
	
	/// <summary>
	/// Numbered from 1 in the order of the language buttons. LanguageSelectionDlg adds 1 to the
	/// zero-based button index, so the third button gives 3, DUTCH.
	/// </summary>
	public const int  ENGLISH = 1;
	public const int  FRENCH = 2 ;
	public const int  DUTCH = 3 ;
	public const int  PORTUGUESE = 4;
	public const int  SPANISH = 5 ;
	public const int  POLISH = 6 ;
	public const int  RUSSIAN =7 ;
	public const int GERMAN = 8;
	public const int ROMANIAN = 9;
	public const int TURKISH = 10;
	public const int DANISH = 11;
	
	/// <summary>
	/// Saved as language_selected, so these spellings also form the asset and flag image names.
	/// </summary>
	public const string  ENGLISH_text = "English";
	public const string  FRENCH_text = "French";
	public const string  DUTCH_text = "Dutch";
	public const string PORTUGUESE_text = "PORTUGUESE";
	public const string SPANISH_text = "SPANISH";
	public const string POLISH_text = "POLISH";
	public const string RUSSIAN_text= "RUSSIAN" ;
	public const string GERMAN_text = "GERMAN";
	public const string ROMANIAN_text = "ROMANIAN";
	public const string TURKISH_text = "TURKISH";
	public const string DANNISH_text = "DANISH";



	public static bool mIsLangLoaded=false;

	private static ArrayList mTagArrayList=null;

	/// <summary>
	/// The order of this list is what maps parsed values to keys. Adding or removing an entry
	/// shifts every later key unless the XML changes the same way.
	/// </summary>
	public static void LoadTagArray()
	{
		if (mTagArrayList != null)
			return;
		mTagArrayList = new ArrayList ();



		// Sits at position 0, so the first parsed value is stored under the key "xml".
		mTagArrayList.Add ("xml");


		mTagArrayList.Add (levels);
		mTagArrayList.Add (unlock_all_buttons);
		mTagArrayList.Add (unlock_all_fowers);
		mTagArrayList.Add (selection);
		// Same key as levels, so PlayerPrefs keeps whichever of the two values comes later in
		// parse order.
		mTagArrayList.Add (levels_duplicate);

		mTagArrayList.Add (level);
		mTagArrayList.Add (help);
		mTagArrayList.Add (level_completed);
		mTagArrayList.Add (game_over);
		mTagArrayList.Add (local_score_board);
		mTagArrayList.Add (name);
		mTagArrayList.Add (best_score);
		mTagArrayList.Add (current_score);
		mTagArrayList.Add (global_top_Score);
		mTagArrayList.Add (country_name);
		mTagArrayList.Add (game_pause);
		mTagArrayList.Add (enable_sound);
		mTagArrayList.Add (yes);
		mTagArrayList.Add (no);
		mTagArrayList.Add (tap_smiley_to_Rate_us);
		mTagArrayList.Add (feedback);
		mTagArrayList.Add (later);
		mTagArrayList.Add (exit_game);

		mTagArrayList.Add (submit);
		mTagArrayList.Add (cancel);
		mTagArrayList.Add (submit_Score);
		mTagArrayList.Add (enter_player_name);
		mTagArrayList.Add (enter_countryname);

		mTagArrayList.Add (hello);
		mTagArrayList.Add (from);
		mTagArrayList.Add (highest_Score);
		mTagArrayList.Add (now_its_your_turn);
		mTagArrayList.Add (ok);

		mTagArrayList.Add (congratulations);
		mTagArrayList.Add (you_made_your_country_proud);
		mTagArrayList.Add (you_have_highest);
		mTagArrayList.Add (score_in_the_world);
		mTagArrayList.Add (you_made_your);
		mTagArrayList.Add (proud_since);
		mTagArrayList.Add (you_have_highest_score);
		mTagArrayList.Add (score_in_the_world_text);
		mTagArrayList.Add (try_again);
		mTagArrayList.Add (has_highest);
		mTagArrayList.Add (now_its_turn);
		mTagArrayList.Add (Congratulati);
		mTagArrayList.Add (you_are_among);
		mTagArrayList.Add (the_top_10_score);
		mTagArrayList.Add (top_1_Rank);
		mTagArrayList.Add (top_10_Rank);
		mTagArrayList.Add (failed_to_get_rank);
		mTagArrayList.Add (Connection_failure);
		mTagArrayList.Add (unable_to_connect);
		mTagArrayList.Add (note);
		mTagArrayList.Add (help_text);
		
	}


	/// <summary>
	/// Uses only the positions of the parsed tags, not their names: value i goes under
	/// mTagArrayList[i]. The loop runs over the parsed tag count, so the parser must not return
	/// more entries than the key list holds.
	/// </summary>
	public static void	XmlParsingComplete(ArrayList aTagArray,ArrayList aValueArray)
	{
		for(int  i=0;i<aTagArray.Count;i++)
		{
			PlayerPrefs.SetString(mTagArrayList[i].ToString(),aValueArray[i].ToString());
		}
	}
	
	/// <summary>
	/// The instance and static lookups behave the same. A missing key gives "0000" rather than null
	/// or an empty string.
	/// </summary>
	public string get_translation(string aKey)
	{
		string  result=PlayerPrefs.GetString(aKey,"0000");
		
		return result;
	}
	public static string get_translation_by_key(string aKey)
	{
		string result = PlayerPrefs.GetString (aKey, "0000");
		return result;

	}
	// Update is called once per frame
	void Update () {
	}
}
