/*
 * Shows the pause dialog with an advertisement image and routes its buttons to one subscriber.
 * Start caches "GamePauseDialog" in a static field and hides it, and GetInstance searches under
 * it. showGamePauseDialog activates the dialog, sets the localized title and puts the loader's
 * current texture, or a bundled fallback from Resources, on the "advertisement" Image, then
 * subscribes TextureLoaded so a texture the TextureLoader delivers later replaces it.
 * HandleGamePauseEvents maps button ids to actions and, except for ad clicks, raises
 * _mHandleGameEvent once and clears its subscribers.
 */
using UnityEngine;
using UnityEngine.UI;



public class GamePauseHandler : MonoBehaviour {
	
	public static GameObject mTextureLoader=null;

	public static GameObject mGamePauseOject;


	
	public enum EGamePauseEvents{
		/// <summary>
		/// Numbering starts at 1, so the values run 1 to 4 and match the ids the buttons pass.
		/// </summary>
		EAdsClicked=1,
		EBackKeyClicked,
		EResume,
		EPlayAgain
	}
	
	public delegate void HandleGamePauseDelegate(EGamePauseEvents aEvent);
	
	public static event HandleGamePauseDelegate _mHandleGameEvent;

	// Use this for initialization
	void Start () {
		// Only the first Start performs the lookups; later ones reuse the cached objects but still
		// hide the dialog.
		if(mGamePauseOject == null){
			mGamePauseOject=GameObject.Find ("GamePauseDialog");
			mTextureLoader=GameObject.Find ("textureloadertag");
		}
		mGamePauseOject.SetActive (false);
	}

	/// <summary>
	/// Replaces the image shown by loadTexture once the loader reports a texture.
	/// </summary>
	public void TextureLoaded(Texture2D aTexture){
		GameObject mImageTaken = GameObject.Find ("advertisement");
		Image mGameLogoImageHandle = mImageTaken.GetComponent<Image> ();
		mGameLogoImageHandle.sprite = Sprite.Create(aTexture,new Rect(0, 0, aTexture.width,aTexture.height),new Vector2(0.5f,0.5f));
	}


	public void showGamePauseDialog(){
		mGamePauseOject.SetActive (true);
		// Looked up by name, so this must follow SetActive(true).
		GameObject.Find ("game_pause_title").GetComponent<Text>().text =LanguageLoader.get_translation_by_key("game_pause");
		loadTexture ();
	}
	
	private void loadTexture(){
		GameObject mImageTaken = GameObject.Find ("advertisement");
		Image mGameLogoImageHandle = mImageTaken.GetComponent<Image> ();
		GameObject tempGameObject = GameObject.FindGameObjectWithTag ("textureloadertag");
		TextureLoader tempLoader=tempGameObject.GetComponent<TextureLoader>();
		Texture2D temp2dTexture = tempLoader.GetElnonorAdvertisemetTexture();
		// Null when the loader has no texture yet, in which case the bundled image is shown.
		if(temp2dTexture == null ){
			temp2dTexture=Resources.Load("ElnonorAdsDialog/promo3",typeof(Texture2D)) as Texture2D;
		}
		mGameLogoImageHandle.sprite = Sprite.Create(temp2dTexture,new Rect(0, 0, temp2dTexture.width,temp2dTexture.height),new Vector2(0.5f,0.5f));
		// Subscribed after the current image is set, so a texture arriving later overwrites it.
		tempLoader.mTextureLoadEvent+=TextureLoaded;
	}
	
	public static GamePauseHandler GetInstance(){
		return mGamePauseOject.GetComponentInChildren<GamePauseHandler> ();
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	public void HandleGamePauseEvents(int aEventKey) {
		switch (aEventKey) {
		case (int)EGamePauseEvents.EAdsClicked:
			GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().OpenUrlOnClick();
			break;
		// Unlike resume and play again, this case does not hide the dialog itself.
		case (int)EGamePauseEvents.EBackKeyClicked:
			// Reloading runs before subscribers are notified, in each of the three closing cases.
			GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
			_mHandleGameEvent(EGamePauseEvents.EBackKeyClicked);
			_mHandleGameEvent = null;
			break;
		case (int)EGamePauseEvents.EResume:
			GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
			mGamePauseOject.SetActive(false);
			_mHandleGameEvent(EGamePauseEvents.EResume);
			_mHandleGameEvent = null;
			break;
		case (int)EGamePauseEvents.EPlayAgain:
			GameObject.FindGameObjectWithTag("textureloadertag").GetComponent<TextureLoader>().reloadTexture();
			mGamePauseOject.SetActive(false);
			_mHandleGameEvent(EGamePauseEvents.EPlayAgain);
			_mHandleGameEvent = null;
			break;
		}
	}
}
