/*
 * Declares ids 1 to 8 for main menu buttons; buttonClicked, Start and Update have empty bodies, so
 * a click has no effect here.
 */
using UnityEngine;

public class MainMenuButtonHandler : MonoBehaviour {
	
	private const int BUTTON_PLAY 			= 1;
	
	private const int BUTTON_SCORE 			= 2;
	
	private const int BUTTON_STORE 			= 3;
	
	private const int BUTTON_ABOUT			= 4;
	
	private const int BUTTON_HELP			= 5;
	
	private const int BUTTON_FACEBOOK 		= 6;
	
	private const int BUTTON_SHARE			= 7;
	
	private const int BUTTON_SOUND			= 8;

	// Use this for initialization
	void Start () {
		
		
	}
	
	public  void buttonClicked (int aButtonInd) {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
