/*
 * Makes this wheel's Rigidbody2D kinematic while paused and, on each contact, sets the shared dust
 * flag by whether the touched object is tagged Track or Path.
 */
using UnityEngine;

public class WheelJump : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameModel._GameState == GameModel.GameState.GameStatePaused) {

			GetComponent<Rigidbody2D> ().isKinematic = true;
		}
		else if (GetComponent<Rigidbody2D> ().isKinematic) { 
			GetComponent<Rigidbody2D> ().isKinematic = false;
		}
	
	}

	void OnCollisionStay2D(Collision2D coll) {
		if (coll.gameObject.tag == "Track" || coll.gameObject.tag == "Path") {
			GameModel._mDustRise = true;
		}
		else {
			GameModel._mDustRise = false;
		}
	}
}
