using UnityEngine;

/// <summary>
/// Help shown before a route starts. Closing it (its close button or Escape) hides it and raises
/// mDialogExitEvent once; subscribers are then dropped.
/// </summary>
public class GamePlayHelp : MonoBehaviour {

	public static GameObject mGamePlayHelp = null;

	public delegate void DialogExitDelegate();

	public static event DialogExitDelegate mDialogExitEvent;

	void Start () {
		// Looked up while still active, as Find skips inactive objects, then hidden.
		if (mGamePlayHelp == null) {
			mGamePlayHelp = GameObject.Find ("GamePlayHelp");
			mGamePlayHelp.SetActive (false);
		}
	}

	public static void showGamePlayHelp () {
		mGamePlayHelp.SetActive (true);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			CloseHelp ();
		}
	}

	public void CloseHelp () {
		mGamePlayHelp.SetActive (false);
		DialogExitDelegate exitEvent = mDialogExitEvent;
		mDialogExitEvent = null;
		if (exitEvent != null) {
			exitEvent ();
		}
	}
}
