using UnityEngine;

public class scroll : MonoBehaviour {

	public float _mBgSpeed;

	private Vector2 offset;
	public GameObject mCity;
	private int _mTempDis;

	private float _ExtraSize = 1.0f;

	/// <summary>
	/// Shared across instances and overwritten from car speed every playing frame.
	/// </summary>
	public static float _mSpeedConst = 0.002f;

	// Use this for initialization
	void Start () {
		offset = new Vector2 (0, 0);
		mCity.layer = 1;
		if (GameModel._PathSelected == 1) {
			_ExtraSize = 1.25f;
		} else {
			_ExtraSize = 1f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameModel._GameState == GameModel.GameState.GameStatePlaying) {
			// Car speed is divided by a million to give a per-frame texture offset step.
			_mSpeedConst = GameModel._mCarSpeed/1000000;


			if (GameModel.mMoveBg) {
				_mBgSpeed -= _mSpeedConst;

			}
			offset.x = _mBgSpeed;


		
			GetComponent<Renderer>().material.mainTextureOffset = offset;
			// Once the offset reaches 2 either way it wraps back near zero to keep the value small.
			if (Mathf.Abs (offset.x) >= 2) {
				_mBgSpeed = _mSpeedConst;
			}
			_mTempDis = GameModel._DistanceMileStone;

			Scale ();
		}
	}

	void Scale()
	{
		// Size follows the camera field of view; level 1 is drawn 25% taller.
		float height = Camera.main.fieldOfView * 4 * _ExtraSize;

		// Width keeps the screen aspect, shrunk to 80%.
		float width= height / Screen.height * Screen.width * 0.8f;

		transform.localScale = new Vector3 (width, height, 1);
	}
}
