/*
 * Shows a full-screen about or help image on a shared canvas and hides it again on the back key.
 * Start finds the "ShowHelpAboutCanvas" object once, hides it and keeps it in a static field so
 * the static show methods can reach it, so Start must run before either show method. Each show
 * method activates the canvas, raises EDialogStarted, loads a texture from Resources into the
 * Image of "AboutHelpCanvas" and toggles the child button: shown for about, hidden for help.
 * Escape raises EDialogExit at once and hides the canvas half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Attribute that takes a type and keeps nothing; its constructor discards the argument.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	public MonoPInvokeCallbackAttribute(System.Type type) {}
}


public class AboutHelpCanvas : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// GameObject.Find only sees active objects, so once the canvas is hidden a fresh search
		// would return null; the first reference found is kept instead.
		if(mCurrentGameObject == null){
			mCurrentGameObject = GameObject.Find("ShowHelpAboutCanvas");
			mCurrentGameObject.SetActive(false);
		}
	}
	
	public static GameObject mCurrentGameObject=null;
	public static Button mButton;

	public enum EAboutHelpCanvasEvents{
		EDialogStarted,
		/// <summary>
		/// EDialogStarted is implicitly 0, so the two values are 0 and 1.
		/// </summary>
		EDialogExit=1,
	}
	
	public delegate void HandleAboutHelpCanvasDelgate(EAboutHelpCanvasEvents aEvent);
	
	public static event HandleAboutHelpCanvasDelgate mAboutHelpCanvasEvent;



	public static void showAboutCanvas(){

		mCurrentGameObject.SetActive (true);
		if (mAboutHelpCanvasEvent != null) {
			mAboutHelpCanvasEvent (EAboutHelpCanvasEvents.EDialogStarted);
		}
		// Found by name only because the canvas was activated just above.
		GameObject helpDialog = GameObject.Find ("AboutHelpCanvas");
		Image helpImageTemporary = helpDialog.GetComponent<Image> ();
		Texture2D helpTexture = Resources.Load("Mainmenu/about",typeof(Texture2D)) as Texture2D;
		// The rectangle covers the whole texture and the pivot is its centre; if the resource is
		// missing, the cast gives null and reading width throws.
		helpImageTemporary.sprite = Sprite.Create(helpTexture,new Rect(0, 0, helpTexture.width,helpTexture.height),new Vector2(0.5f,0.5f));
		// Cached on the first show, while the button is still active; after showHelpCanvas hides
		// it, GetComponentInChildren would no longer find it, so showAboutCanvas relies on this
		// cache to show it again.
		if(mButton == null){
			mButton=mCurrentGameObject.GetComponentInChildren<Button>();
		}
		mButton.gameObject.SetActive(true);
	}


	public static void showHelpCanvas(){
		
		mCurrentGameObject.SetActive (true);
		if (mAboutHelpCanvasEvent != null) {
			mAboutHelpCanvasEvent (EAboutHelpCanvasEvents.EDialogStarted);
		}
		GameObject helpDialog = GameObject.Find ("AboutHelpCanvas");
		Image helpImageTemporary = helpDialog.GetComponent<Image> ();
		Texture2D helpTexture = Resources.Load("Mainmenu/help",typeof(Texture2D)) as Texture2D;
		helpImageTemporary.sprite = Sprite.Create(helpTexture,new Rect(0, 0, helpTexture.width,helpTexture.height),new Vector2(0.5f,0.5f));
		if(mButton == null){
			mButton=mCurrentGameObject.GetComponentInChildren<Button>();
		}
		mButton.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Subscribers get EDialogExit right away, while the canvas stays visible for the 0.5
			// second delay.
			StartCoroutine(BackKeyHandler());
			if(mAboutHelpCanvasEvent != null){
				mAboutHelpCanvasEvent (EAboutHelpCanvasEvents.EDialogExit);
			}
		}
	}
	
	private IEnumerator BackKeyHandler() {
		yield return new WaitForSeconds(0.5f);
		mCurrentGameObject.SetActive (false);
	}
	
	/// <summary>
	/// Only id 1 does anything; other ids are ignored.
	/// </summary>
	public void ButtonClicked(int aId) {
		switch (aId) {
		case 1:
			AlertHandlerPlugin.GetInstance().sendEmail();
			break;
		}
	}
	
}
