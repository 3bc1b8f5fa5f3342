/*
 * Drives one dialog that first acts as a start-up sound prompt and later as an exit prompt,
 * reporting outcomes through mStartExitEventHandler. The static mIsStartAdsShown picks the mode.
 * It starts true, and the first buttonClicked call in that mode sets it false, so every later
 * showing uses the exit image and exit meanings for the buttons. Static fields keep the dialog
 * object and the mode across scene loads, so only the first Start finds the dialog and may show
 * it, while later ones hide it. Each showing fills the promo image through loadTexture, using a
 * TextureLoader found by tag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ElnonorStartExitDlgHandler : MonoBehaviour {


	public enum EStartExitDialogEvents{
		ESoundYes,
		ESoundNo,
		EDialogStarted,
		EDialogExit,
		EAppExit,
		EAppNotExit,
		EEscapeEvent
		}

	public delegate void StartExitDialogEventDelegate(EStartExitDialogEvents aEventName);
	public event StartExitDialogEventDelegate mStartExitEventHandler;
	
	/// <summary>
	/// Starts true for the sound prompt. buttonClicked sets it false after the first choice, and
	/// nothing here sets it back.
	/// </summary>
	public static bool mIsStartAdsShown = true;
	/// <summary>
	/// Null until the first Start. Being static, it keeps its value when a new scene runs Start
	/// again.
	/// </summary>
	public static GameObject mEntryExitDialog;
	public static ElnonorStartExitDlgHandler mElnonorExitHandler;
    public TextureLoader mTextureLoader;
	
	public static ElnonorStartExitDlgHandler GetInstance()
	{
		return mElnonorExitHandler;
	}
	// Use this for initialization
	void Start () {
		mElnonorExitHandler = this;
        // Set while the dialog is still active, as Find skips it once hidden.
        Image img = GameObject.Find("startExitDlgImage").GetComponent<Image>();
        
        Texture2D tx = Resources.Load("ElnonorLandscape/sound", typeof(Texture2D)) as Texture2D;
        if (mIsStartAdsShown == false)
        {
            tx = Resources.Load("ElnonorLandscape/exit", typeof(Texture2D)) as Texture2D;
        }
        img.sprite = Sprite.Create(tx, new Rect(0,0,tx.width,tx.height), new Vector2(0.5f, 0.5f));
		// Only the first Start takes this branch. In start mode, listeners get EDialogStarted here
		// and again from showStartAds.
		if(mEntryExitDialog==null){
			mEntryExitDialog=GameObject.Find("ElnonorExitEntryDialog");
			if(mStartExitEventHandler!=null)
				mStartExitEventHandler(EStartExitDialogEvents.EDialogStarted);
			showStartAds();
		}else{
			if(mStartExitEventHandler!=null)
				mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);
			mEntryExitDialog.SetActive(false);	
		}

    }

	private void showStartAds(){
		if(mIsStartAdsShown==false){
			/////off the dialog
			mEntryExitDialog.SetActive(false);
			if(mStartExitEventHandler!=null)
				mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);
		}else{
			mEntryExitDialog.SetActive(true);

			if(mStartExitEventHandler!=null)
				mStartExitEventHandler(EStartExitDialogEvents.EDialogStarted);

			
			loadTexture();
			
		} 

	}
	

	
	/// <summary>
	/// Returns true only when it hid a visible dialog, so a caller can treat a back press as
	/// handled. Returns false when the dialog was never found or is already hidden.
	/// </summary>
	public bool DeactivateDialogIfActive()
	{
		if(mEntryExitDialog!=null)
		{
			if(mEntryExitDialog.activeSelf)
			{
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);
				return true;
				
			}else 
				return false;

		}else return false;
	} 


	/// <summary>
	/// Shows the cached promo texture if there is one, and subscribes once so a texture that loads
	/// later replaces it.
	/// </summary>
	private void loadTexture(){

        Image img = GameObject.FindGameObjectWithTag("elnonor_ads_image_tag").GetComponent<Image>();
		mTextureLoader =GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>();
        Texture2D textOrig= mTextureLoader.GetElnonorAdvertisemetTexture();
        if (textOrig == null)
        {
                textOrig = Resources.Load("ElnonorLandscape/ads", typeof(Texture2D)) as Texture2D;
        }
            img.sprite= Sprite.Create(textOrig, new Rect(0, 0, textOrig.width, textOrig.height), new Vector2(0.5f, 0.5f)); 
		// Removing before adding keeps a single subscription however many times the dialog is
		// shown.
		mTextureLoader.mTextureLoadEvent-=TextureLoaded;
		mTextureLoader.mTextureLoadEvent+=TextureLoaded;

	}


	/// <summary>
	/// Shows the dialog with the exit image whatever mIsStartAdsShown holds, so the meaning of
	/// buttons 2 and 3 still follows that flag.
	/// </summary>
	public void showExitAds()
	{
		mEntryExitDialog.SetActive(true);
		
		if(mStartExitEventHandler!=null)
			mStartExitEventHandler(EStartExitDialogEvents.EDialogStarted);	

        Image img= GameObject.Find ("startExitDlgImage").GetComponent<Image>();
        Texture2D tx = Resources.Load("ElnonorLandscape/exit", typeof(Texture2D)) as Texture2D;
        img.sprite= Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0.5f, 0.5f)); 

        loadTexture();
	}	
	
	public void TextureLoaded(Texture2D aTexture)
	{
        Image img = GameObject.FindGameObjectWithTag("elnonor_ads_image_tag").GetComponent<Image>();
        img.sprite = Sprite.Create(aTexture, new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
	}
	
	
	// Update is called once per frame
	void Update () {
		// Each press starts its own coroutine, so two quick presses hide the dialog twice and
		// raise EDialogExit twice.
		if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
		{
			StartCoroutine(BackKeyHandler());
		}
	} 
	
	 private IEnumerator BackKeyHandler()
	{
		// The dialog stays visible for half a second after the back key.
		yield return new WaitForSeconds(0.5f);
		mEntryExitDialog.SetActive(false);
		
		if(mStartExitEventHandler!=null)
			mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);
	}
	
	
	/// <summary>
	/// Button 1 hides the dialog and calls the TextureLoader's OpenUrlOnClick. Buttons 2 and 3
	/// raise ESoundYes or ESoundNo in start mode and EAppExit or EAppNotExit in exit mode, then
	/// reload the texture. For example, a first press of 2 raises ESoundYes, and a press of 2 on a
	/// later exit showing raises EAppExit.
	/// </summary>
	public  void buttonClicked(int aButtonEvent)
	{
		
		if(mIsStartAdsShown==true)
		{
			switch(aButtonEvent)
			{
			case 1:
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);	
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().OpenUrlOnClick();
				break;	
				
			case 2:
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.ESoundYes);	
				
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
				break;	
				
			case 3:
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.ESoundNo);	
				
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
				
				break;	
				
			}
			// Runs for any button value, even one outside 1 to 3, so the next choice is read as an
			// exit choice.
			mIsStartAdsShown=false;
		}else{
			switch(aButtonEvent)
			{
			case 1:
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.EDialogExit);
				
				
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().OpenUrlOnClick();
				break;	
			case 2:
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.EAppExit);
				
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
				break;	
			case 3:
			
				mEntryExitDialog.SetActive(false);
				
				if(mStartExitEventHandler!=null)
					mStartExitEventHandler(EStartExitDialogEvents.EAppNotExit);
				
				GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
				
				break;	
			}
			
		}

	}
}
