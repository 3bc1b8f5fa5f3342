/*
 * Controls the language picker dialog and applies the chosen language. The dialog object is found
 * once, kept in a static field and hidden until showCountryListDialog opens it and colours the
 * saved language's button blue. languageSelected turns a button index into a language name, saves
 * it with the index, swaps the flag image and reloads the strings through LanguageLoader.
 */
using UnityEngine;
using System;
using UnityEngine.UI; 

public class LanguageSelectionDlg : MonoBehaviour {
	
	public static GameObject mLanguageSelectionDlg=null;
	
	
	// Use this for initialization
	void Start () 
	{
		// GameObject.Find skips inactive objects, so the dialog must be active when the scene
		// starts. It is hidden right after being found.
		if(mLanguageSelectionDlg==null)
		{
			mLanguageSelectionDlg=GameObject.Find ("LanguageSelectDialog");
			mLanguageSelectionDlg.SetActive(false);
		}

	}
	
	public static GameObject getInstance()
	{
		return mLanguageSelectionDlg;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
   	    
	}

	public static void cancelDialog()
	{
		try{
		mLanguageSelectionDlg.SetActive(false);
		
		}catch (Exception e){}
	}
	public void cancelDialogFromDialog()
	{
	
		try{
		mLanguageSelectionDlg.SetActive(false);
		
		}catch (Exception e){}
	
	}
	public static void showCountryListDialog()
	{

		
		mLanguageSelectionDlg.SetActive (true);

		Button[] lButton=GameObject.Find("LanguagePanelContent").GetComponentsInChildren<Button>();
		for(int i=0;i<lButton.Length;i++)
		{
			// LangIndex is 1-based while i is 0-based. With no saved value, ENGLISH gives 1, so
			// button 0 turns blue.
			if(i==PlayerPrefs.GetInt("LangIndex",LanguageLoader.ENGLISH)-1)
			{
				lButton[i].GetComponentInChildren<Text>().color=Color.blue;
			}else
			{
				lButton[i].GetComponentInChildren<Text>().color=Color.black;
				
			}

		}
		
	}
	 

	public void  languageSelected(int aLanguage)
	{
        // Buttons pass a zero-based index. For example, 4 becomes 5, SPANISH.
        aLanguage++;
		
		switch ( aLanguage)
		{
		case LanguageLoader.ENGLISH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.ENGLISH_text;
			break;
			
		case LanguageLoader.FRENCH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.FRENCH_text;
			break;
		case LanguageLoader.DUTCH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.DUTCH_text;
			break;
		case LanguageLoader.PORTUGUESE:
			LanguageLoader.mCurrentLanguage = LanguageLoader.PORTUGUESE_text;
			break;
		case LanguageLoader.SPANISH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.SPANISH_text;
			break;
			
		case LanguageLoader.POLISH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.POLISH_text;
			break;
		case LanguageLoader.RUSSIAN:
			LanguageLoader.mCurrentLanguage = LanguageLoader.RUSSIAN_text;
			break;
		case LanguageLoader.GERMAN:
			LanguageLoader.mCurrentLanguage = LanguageLoader.GERMAN_text;
			break;
		case LanguageLoader.ROMANIAN:
			LanguageLoader.mCurrentLanguage = LanguageLoader.ROMANIAN_text;
			break;
		case LanguageLoader.TURKISH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.TURKISH_text;
			break;
		case LanguageLoader.DANISH:
			LanguageLoader.mCurrentLanguage = LanguageLoader.DANNISH_text;
			break;
		
		
		// A passed value of 97, 98 or 99 becomes 98, 99 or 100 and returns without saving
		// anything.
		case 98:	////cancel
			return;
		case 99:	////exit
			return;
		case 100:
			return;
			
			
		}



		// A value that matches no case, such as 12, keeps whatever mCurrentLanguage held before
		// and still saves it along with the new index.
		PlayerPrefs.SetString ("language_selected", LanguageLoader.mCurrentLanguage);
        PlayerPrefs.SetInt("LangIndex",aLanguage);
        // Any failure to load or show the flag is swallowed, so the language is still applied.
        try {
            Texture2D flag = Resources.Load("ElnonorAdsDialog/CountrySelectionDialog/" + LanguageLoader.getCountryName()) as Texture2D;

            GameObject tObj = GameObject.Find("LanguageSelector");

            tObj.GetComponent<Image>().sprite = Sprite.Create(flag, new Rect(0, 0, flag.width, flag.height), new Vector2(0.5f, 0.5f));
        }catch(Exception e)
        {

        }
        LanguageLoader.mIsLangLoaded = false;
        mLanguageSelectionDlg.SetActive(false);
        LanguageLoader.LoadInternationalizationLanguage2();
    }
}
