/*
 * Runs a horizontal button carousel. Each frame the panel eases so that the button at
 * GameModel.minButtonNum sits at the target offset, and a horizontal swipe in a screen band moves
 * that index by one. The selected button and its lock overlay are enlarged, and its rating button
 * is enlarged and lowered; the others are shrunk. The two free-unlock buttons grow and rise when
 * the index is 1 or 3 (FreeUnlock1) or 4 or 6 (FreeUnlock2). Start applies the same layout and
 * eases the panel ahead of time. Update then handles input and easing unless the buy popup is
 * open, the game is paused or a drag is in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour {

	public RectTransform Panel;
	public Button[] bttn;
	public Button[] LockBttn;
	public Button[] RateBttn;
	public Button FreeUnlock1;
	public Button FreeUnlock2;
	public RectTransform Center;

	private float[] distance;
	private bool dragging = false;
	private int bttnDistance;
	private float SelectedItemRateYPos;
	private float NonSelectedItemRateYPos;
	private float SelectedPos;
	private float NonSelectPos;

	//swipe
	int counter=0;
	private Vector2 _StartTouch = new Vector2(0f,0f);
	private Vector2 _EndTouch = new Vector2(0f,0f);

	// Use this for initialization
	void Start () {

		int bttnLenght = bttn.Length;
		distance = new float[bttnLenght];
		// Spacing between neighbouring buttons, taken from the first two anchored x positions and
		// truncated to int, so at least two buttons are needed. The panel target for index n is n
		// * -bttnDistance; with a spacing of 200 and index 2 that is -400.
		bttnDistance = (int)Mathf.Abs (bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
		// Both rating Y levels come from RateBttn[1]'s starting world Y, read before any rescale
		// moves it. The selected one sits ScaleY(30) lower and the unselected ones ScaleY(10)
		// lower.
		NonSelectedItemRateYPos = RateBttn [1].GetComponent<RectTransform> ().transform.position.y;
		SelectedItemRateYPos = NonSelectedItemRateYPos - ScaleY(30f);

		// FreeUnlock1's starting Y is the resting level for both free-unlock buttons; when
		// highlighted they sit ScaleY(20) above it.
		NonSelectPos = FreeUnlock1.GetComponent<RectTransform> ().transform.position.y;
		SelectedPos = NonSelectPos + ScaleY(20f);

		// Eighteen easing steps bring the panel close to the selected button's offset before the
		// first Update.
		for (int i = 0; i < 18; i++) {
			LerpToBttn(GameModel.minButtonNum * -bttnDistance);
		}

		// LockBttn and RateBttn are indexed with the same i, so both must be at least as long as
		// bttn.
		for (int i = 0; i < bttn.Length; i++) {
			//Gear SEL BTTN
			if (i == GameModel.minButtonNum) {
				bttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.66f, 1.33f, 1f);
				LockBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.66f, 1.33f, 1f);

				RateBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.2f, 1.2f, 1f);
				RateBttn [i].GetComponent<RectTransform> ().transform.position = new Vector3 (RateBttn [i].GetComponent<RectTransform> ().transform.position.x, SelectedItemRateYPos, RateBttn [i].GetComponent<RectTransform> ().transform.position.z);
			}
			//Gear NonSel BTTN
			else{
				bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
				LockBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.3f, 1f, 1f);

				RateBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (0.8f, 0.8f, 1f);
				RateBttn [i].GetComponent<RectTransform> ().transform.position = new Vector3 (RateBttn [i].GetComponent<RectTransform> ().transform.position.x, NonSelectedItemRateYPos - ScaleY(10), RateBttn [i].GetComponent<RectTransform> ().transform.position.z);
			}
			// The free-unlock checks depend only on minButtonNum, so every pass of the loop writes
			// the same result.
			if (GameModel.minButtonNum == 3 || GameModel.minButtonNum == 1) {
				FreeUnlock1.GetComponent<RectTransform>().localScale = new Vector3(1.66f,1.33f,1f);
				FreeUnlock1.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock1.GetComponent<RectTransform> ().transform.position.x, SelectedPos, FreeUnlock1.GetComponent<RectTransform> ().transform.position.z);
			} else {
				FreeUnlock1.GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
				FreeUnlock1.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock1.GetComponent<RectTransform> ().transform.position.x, NonSelectPos, FreeUnlock1.GetComponent<RectTransform> ().transform.position.z);
			}
			if (GameModel.minButtonNum == 4 || GameModel.minButtonNum == 6) {
				FreeUnlock2.GetComponent<RectTransform>().localScale = new Vector3(1.66f,1.33f,1f);
				FreeUnlock2.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock2.GetComponent<RectTransform> ().transform.position.x, SelectedPos, FreeUnlock2.GetComponent<RectTransform> ().transform.position.z);
			} else {
				FreeUnlock2.GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
				FreeUnlock2.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock2.GetComponent<RectTransform> ().transform.position.x, NonSelectPos, FreeUnlock2.GetComponent<RectTransform> ().transform.position.z);
			}
		}

	}

	// Update is called once per frame
	void Update () {

		// Nothing happens until the count passes 5. Each frame that finds the buy popup open
		// resets it to 0, so input and easing resume within six frames after the popup closes.
		counter++;
		if (counter > 5) {
		if (!GameModel._IsBuyPopUpOpen) {


				for (int i = 0; i < bttn.Length; i++) {
					distance [i] = Mathf.Abs (Center.transform.position.x - bttn [i].transform.position.x);

				}
					
				float minDistance = Mathf.Min (distance);

				// While paused, swipes are ignored and the panel holds its position.
				if (GameModel._GameState != GameModel.GameState.GameStatePaused) {
					//TOUCH INPUT
					HandleInput ();
					// Easing is skipped between a StartDrag call and the matching EndDrag call.
					if (!dragging) {
						LerpToBttn (GameModel.minButtonNum * -bttnDistance);
					}

				}



			} else {
				counter = 0;
			}

		}

	}

	/// <summary>
	/// Only the first touch is read. Its start point is saved at Began and compared at Ended, and
	/// the whole layout is reapplied at every touch end, even one that changes nothing.
	/// </summary>
	void HandleInput(){

		if (Input.touchCount > 0) {

			Touch touch = Input.GetTouch (0);

			Vector2 touchPosition = touch.position;

			switch(touch.phase){

			case TouchPhase.Began :
				_StartTouch = touchPosition;
				break;


			case TouchPhase.Ended :

				_EndTouch = touchPosition;
				// A swipe counts only if it starts between pixel y ScaleY(150) and ScaleY(380),
				// measured from the bottom of the screen; on a 960-pixel-tall screen that band is
				// 300 to 760.
				if (_StartTouch.y < ScaleY (380f) && _StartTouch.y > ScaleY (150f)) {
					// A leftward move of more than ScaleX(20) pixels selects the next button and a
					// rightward one the previous. The bounds checks keep the index in 0 to
					// bttn.Length-1, and a shorter move leaves it unchanged.
					if (_StartTouch.x - _EndTouch.x > ScaleX (20f) && GameModel.minButtonNum<(bttn.Length-1)) {
						GameModel.minButtonNum++;
					}

					if (_EndTouch.x - _StartTouch.x > ScaleX (20f) && GameModel.minButtonNum>0) {
						GameModel.minButtonNum--;
					}
				}

				/*PointScale*/
				for (int i = 0; i < bttn.Length; i++) {
					//Gear SEL BTTN
					if (i == GameModel.minButtonNum) {
						bttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.66f, 1.33f, 1f);
						LockBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.66f, 1.33f, 1f);

						RateBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.2f, 1.2f, 1f);
						RateBttn [i].GetComponent<RectTransform> ().transform.position = new Vector3 (RateBttn [i].GetComponent<RectTransform> ().transform.position.x, SelectedItemRateYPos, RateBttn [i].GetComponent<RectTransform> ().transform.position.z);
					}
					//Gear NonSel BTTN
					else{
						bttn[i].GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
						LockBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (1.3f, 1f, 1f);

						RateBttn [i].GetComponent<RectTransform> ().localScale = new Vector3 (0.8f, 0.8f, 1f);
						RateBttn [i].GetComponent<RectTransform> ().transform.position = new Vector3 (RateBttn [i].GetComponent<RectTransform> ().transform.position.x, NonSelectedItemRateYPos - ScaleY(10), RateBttn [i].GetComponent<RectTransform> ().transform.position.z);
					}
					if (GameModel.minButtonNum == 3 || GameModel.minButtonNum == 1) {
						FreeUnlock1.GetComponent<RectTransform>().localScale = new Vector3(1.66f,1.33f,1f);
						FreeUnlock1.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock1.GetComponent<RectTransform> ().transform.position.x, SelectedPos, FreeUnlock1.GetComponent<RectTransform> ().transform.position.z);
					} else {
						FreeUnlock1.GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
						FreeUnlock1.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock1.GetComponent<RectTransform> ().transform.position.x, NonSelectPos, FreeUnlock1.GetComponent<RectTransform> ().transform.position.z);
					}
					if (GameModel.minButtonNum == 4 || GameModel.minButtonNum == 6) {
						FreeUnlock2.GetComponent<RectTransform>().localScale = new Vector3(1.66f,1.33f,1f);
						FreeUnlock2.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock2.GetComponent<RectTransform> ().transform.position.x, SelectedPos, FreeUnlock2.GetComponent<RectTransform> ().transform.position.z);
					} else {
						FreeUnlock2.GetComponent<RectTransform>().localScale = new Vector3(1.3f,1.0f,1f);
						FreeUnlock2.GetComponent<RectTransform> ().transform.position = new Vector3 (FreeUnlock2.GetComponent<RectTransform> ().transform.position.x, NonSelectPos, FreeUnlock2.GetComponent<RectTransform> ().transform.position.z);
					}
				}


				break;
			}
		}
	}

	/// <summary>
	/// Moves the panel's anchored x a frame-rate-dependent fraction toward the target and keeps its
	/// y. At 60 fps, deltaTime*20 is about 0.33, so going from 0 toward -400 reaches about -133 in
	/// one frame. At frame times of 50 ms or more the factor reaches 1, and Mathf.Lerp, which
	/// clamps it, snaps straight to the target.
	/// </summary>
	void LerpToBttn (int position) {
		float newX = Mathf.Lerp (Panel.anchoredPosition.x, position, Time.deltaTime * 20f);
		Vector2 newPosition = new Vector2 (newX, Panel.anchoredPosition.y);

		Panel.anchoredPosition = newPosition;
	}

	void OnGUI(){

	}

	public void StartDrag() {
		dragging = true;
	}

	public void EndDrag() {
		dragging = false;
	}

	//multi scale
	public float ScaleX(float x){
		// Scales a value designed for an 800-pixel-wide screen in proportion to Screen.width; the
		// subtraction is integer and the division float. At width 1200, scalePercent is 50, so
		// ScaleX(20) returns 30; at 800 the value comes back unchanged.
		float scalePercent = ((Screen.width - 800) / 800f) * 100;

		float percentOfvalueX = (x*scalePercent) / 100.0f;

		return x + percentOfvalueX;
	}
	/// <summary>
	/// Works the same way against a 480-pixel height: at height 720, scalePercent is 50, so
	/// ScaleY(30) returns 45.
	/// </summary>
	public float ScaleY(float y){
		float scalePercent = ((Screen.height - 480) / 480f) * 100;

		float percentOfvalueY = (y*scalePercent) / 100.0f;

		return y + percentOfvalueY;
	}
}
