/*
 * Builds an endless track for the selected level. Start instantiates that level's slice of segment
 * prefabs, has each one create its pool, and places five segments: the first at a per-level
 * offset, the rest at a fixed step. Update adds a segment whenever the camera reaches the
 * fourth-oldest live one, and RecycleTrack first drops the oldest once more than six are live, so
 * GameManager's shared list, ordered oldest first, holds at most seven. Segment choice cycles
 * through id 0, random picks and the slice's last id, with per-level position shifts around
 * certain ids. The class also picks the level's background clip, stops it while paused and
 * restarts it during play.
 */
using UnityEngine;

public class TrackCollection : MonoBehaviour {

	[SerializeField]
	private GameObject[] _playerTrack;//prefabs

	/// <summary>
	/// Instances of the level's prefab slice, indexed from 0; every id chosen in RecycleTrack
	/// indexes into this array.
	/// </summary>
	private GameObject[] tracks; //copy of right array of prefabs
	private Vector3 _TrackPosition = new Vector3(0, 0, 0);
	/// <summary>
	/// The step between placements: 10 for the initial layout, the level's own offset for the first
	/// RecycleTrack, then 3.2 on path 8 and 10 elsewhere.
	/// </summary>
	private float _distance = 10.0f;

	public Transform _CameraTransfrom;

	private float _StartPosition;
	private float _StartTime;

	/*MOSTLY ARRAY STUFF*/
	private int _mPoolTime = 10; 
	/// <summary>
	/// _mPoolTime counts placements down to the last-id pick, and this field counts down to each
	/// random pick.
	/// </summary>
	private int _mSimpleTrackid = 5; 

	/// <summary>
	/// Used only on path 8, where it counts random picks down to a forced id 2.
	/// </summary>
	private int _mCircleTurn = 2;

	private int start;
	private int end;
	private bool isRightAdded;
	private float tempdis;
	/// <summary>
	/// The previous placement's id, starting at 0. The position shifts compare it with the new id,
	/// and only paths 1, 3, 4, 7, 8 and 9 update it.
	/// </summary>
	private int tempid;

	private GameObject _mCar;
	private float _BoxPos;

	private int _mBgSound;
	[SerializeField]
	private AudioClip[] _BackGroundSound;

	public static float _MainCameraPos = 0;

	/// <summary>
	/// Added to every placement. On path 8 it is 6.8, which with the 3.2 step gives the same
	/// 10-unit advance as other levels.
	/// </summary>
	float _mExtraDis = 0;


	void Awake() {

	}

	// Use this for initialization
	void Start () {
		if (GameModel._PathSelected == 8) {
			_mExtraDis = 6.8f;


		}
		// Each case sets the prefab range [start, end), a tracks array of exactly that length and
		// the first offset in temp. Start needs _PathSelected between 0 and 9.
		float temp = 0;
		///LEVELS SELECT
		switch (GameModel._PathSelected) {
		case 0:
			tracks = new GameObject[9];
			temp = 26.2f;
			start = 0; end = 9;
			break;
		case 1:
			tracks = new GameObject[10];
			temp = -62.05f;
			start = 10; end = 20;
			break;
		case 2:
			tracks = new GameObject[9];
			temp = -3.5f;
			start = 20; end = 29;
			break;
		case 3:
			tracks = new GameObject[8];
			temp = 58.8f;
			start = 29; end = 37;
			break;
		case 4:
			tracks = new GameObject[10];
			temp = 18.5f;
			start = 37; end = 47;
			break;
		case 5:
			tracks = new GameObject[8];
			temp = 18.5f;
			start = 47; end = 55;



			break;
		case 6:
			tracks = new GameObject[9];
			temp = 4.7f;
			start = 55; end = 64;


			break;
		case 7:
			tracks = new GameObject[10];
			temp = -2.9f;
			start = 64; end = 74;
			break;
		case 8:
			tracks = new GameObject[9];

			temp = -47.3f;
			start = 74; end = 83;

			break;
		case 9:
			tracks = new GameObject[9];

			temp = 55.25f;
			start = 84; end = 93;

			break;

		}


		int counter = 0;

		// The first two copies go to x 0 and 10, copy 2 to x -10 and the rest to x -50; y and z
		// keep each prefab's own values.
		for (int i = start; i < end; i++) {

			tracks [counter] = Instantiate (_playerTrack [i]);
			if (counter < 2) {
				tracks [counter].transform.position = new Vector3 (counter * _distance, tracks [counter].transform.position.y, tracks [counter].transform.position.z);
			}
			else {
				tracks [2].transform.position = new Vector3 (-10f, tracks [2].transform.position.y, tracks [2].transform.position.z);
				tracks [counter].transform.position = new Vector3 (-50.0f, tracks [counter].transform.position.y, tracks [counter].transform.position.z);
			}
			counter++;
		}

		// Placement starts from the first prefab's own position, not from an instance's.
		_TrackPosition = new Vector3 (_playerTrack [start].transform.position.x, _playerTrack [start].transform.position.y, _playerTrack [start].transform.position.z);
		_StartTime = Time.time;
		_StartPosition = _CameraTransfrom.position.x; 

		CreateTracksPool();

		// The first placement uses the level's offset; for path 0 it lands at the first prefab's x
		// + 26.2.
		_distance = temp;
		RecycleTrack();

		if (GameModel._PathSelected ==8) {
			_distance = 3.2f;
		} else {
			_distance = 10.0f;
		}

		RecycleTrack();
		RecycleTrack();
		RecycleTrack();
		RecycleTrack();

		// Paths map to four clips: 0, 4 and 8 use 0; 1, 5 and 9 use 1; 2 and 6 use 2; 3 and 7 use
		// 3. If sound is off here, _mBgSound stays 0, and that is the clip Update plays once sound
		// is enabled.
		if(GameModel._isBGSoundEnabled){
			if (GameModel._PathSelected == 0 || GameModel._PathSelected == 4|| GameModel._PathSelected == 8){
				_mBgSound = 0;
			} 
			else if (GameModel._PathSelected == 1 || GameModel._PathSelected == 5|| GameModel._PathSelected == 9){
				_mBgSound = 1;
			} 
			else if (GameModel._PathSelected == 2 || GameModel._PathSelected == 6){
				_mBgSound = 2;
			}
			else if (GameModel._PathSelected == 3 || GameModel._PathSelected == 7){
				_mBgSound = 3;
			}
			GetComponent<AudioSource> ().clip = _BackGroundSound[_mBgSound];
			GetComponent<AudioSource> ().Play ();
		}

		_mCar = GameObject.FindGameObjectWithTag("CarBody");
		_BoxPos = _mCar.transform.position.x;
	}

	// Update is called once per frame
	void Update () {
		// The list is oldest first, so index 3 is the fourth-oldest segment; once the camera's x
		// reaches it, one new segment is added.
		if (GameManager.Instance.AllocatedTrackList.Count > 4) {
		
			if (_CameraTransfrom.position.x >= GameManager.Instance.AllocatedTrackList[3].transform.position.x)
			{
				_StartPosition = _CameraTransfrom.position.x;
				RecycleTrack();
			}
		}
		// Stopping while paused and playing whenever the clip is not playing also restarts it from
		// the beginning after each pause and each time it ends.
		if (GameModel._GameState == GameModel.GameState.GameStatePaused) {
			GetComponent<AudioSource>().Stop();
		}
		else if (GameModel._GameState == GameModel.GameState.GameStatePlaying) {
			if(!GetComponent<AudioSource>().isPlaying && GameModel._isBGSoundEnabled){
				GetComponent<AudioSource> ().clip = _BackGroundSound[_mBgSound];
				GetComponent<AudioSource>().Play();
			}
		}

	}

	void OnGUI(){
	}

	private void CreateTracksPool()
	{
		foreach (GameObject go in tracks)
		{
			go.GetComponent<Track>().CreatePool();
		}
	}




	public void RecycleTrack()
	{
		// With more than six live segments, the oldest is recycled first, so the list holds at
		// most seven after the add below.
		if (GameManager.Instance.AllocatedTrackList.Count > 6) {
			RemoveTrack ();
		}

		// Calls that decrement _mSimpleTrackid make every third one a random pick, the first at
		// call 5, and the others use id 0. Every eleventh call, when _mPoolTime has reached 0,
		// uses the last id instead and leaves _mSimpleTrackid unchanged.
		int id = 0;
		if (_mPoolTime == 0) {
			_mPoolTime = 10;
			id = tracks.Length - 1;
		}
		else {
			_mSimpleTrackid--;
			_mPoolTime--;
			if (_mSimpleTrackid == 0) {
				_mSimpleTrackid = 3;
				// Integer Random.Range excludes the upper bound, so this picks 0 to Length-2 and
				// never the last id.
				id = Random.Range(0, tracks.Length-1);


				// After the last id or id 2, path 8 re-picks from 0 to Length-4. The second random
				// pick and then every third become id 2, unless the previous id was 2, and each
				// such turn sets _mSimpleTrackid to 1 so the next call is random too. An id of
				// Length-3 becomes 0.
				if (GameModel._PathSelected == 8) {
				

					if (tempid == tracks.Length - 1) {
						id = Random.Range (0, tracks.Length - 3);
					}

					_mCircleTurn--;
					if (_mCircleTurn == 0) {
						id = 2;
						_mSimpleTrackid = 1;
					}


					if (tempid == 2) {
						id = Random.Range (0, tracks.Length - 3);

					}
					if (_mCircleTurn == 0) {
						_mCircleTurn = 3;
					}

					if (id == tracks.Length - 3) {
						id = 0;
					}


				}






						
			}
			else {
				id = 0;
			}
		}

		///track bounduaries fixing 



		switch (GameModel._PathSelected) {
		// Shifts _TrackPosition.x around ids Length-3 and Length-2. On path 1, a special id after
		// a plain one adds 5.04, a second special in a row adds 5.04 + 4.9 = 9.94, and the next
		// plain id adds 4.9. Paths 0, 2, 5 and 6 have no case, so they get no shift and tempid
		// stays unchanged.
		case 1:

			if (id == tracks.Length - 3 || id == tracks.Length - 2) {
	

				

				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 5.04f + 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 5.04f;
				}

				tempid = id;

			} else {
				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}

				tempid = id;
			}
			break;

		// Paths 3 and 9 treat only Length-2 as special.
		case 3:
			if (id == tracks.Length - 2) {
				
				
				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 5.0f+ 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 5.2f;
				}

				tempid = id;
			} else {
				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 4.6f;
				}
				
				tempid = id;
			}
			break;
		case 4:
			if (id == tracks.Length - 2 || id == tracks.Length - 3) {

				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 5.1f + 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 5.0f;
				}

				tempid = id;
			} else {
				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}
				
				tempid = id;
			}
			break;



		case 7:
			if (id == tracks.Length - 3 || id == tracks.Length - 2) {




				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 4.09f + 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}

				tempid = id;

			} else {
				if (tempid == tracks.Length - 2 || tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}

				tempid = id;
			}
			break;


		// Path 8 moves back rather than forward around Length-3: 1.4 when placing it and 1.54 on
		// the next plain placement.
		case 8:
			if (id == tracks.Length - 2) {


				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 4.9f + 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}

				tempid = id;
			}
			else if (id == tracks.Length - 3) {
				_TrackPosition.x = _TrackPosition.x - 1.4f;

				tempid = id;

			} else {
				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}
				else if (tempid == tracks.Length - 3) {
					_TrackPosition.x = _TrackPosition.x - 1.54f;
				}

				tempid = id;
			}
			break;

		case 9:
			if (id == tracks.Length - 2) {


				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 5.0f + 4.9f;
				}
				else {
					_TrackPosition.x = _TrackPosition.x + 4.9f;
				}

				tempid = id;
			} else {
				if (tempid == tracks.Length - 2) {
					_TrackPosition.x = _TrackPosition.x + 5.05f;
				}

				tempid = id;
			}
			break;





		}

		// The segment goes one step past _TrackPosition and keeps its own y. _TrackPosition then
		// advances by that step, less 1.6 when this call brought _mPoolTime to 0, or less 3.0
		// after the last-id pick reset it to 10. From x 0 with step 10, the last-id segment lands
		// at 10 and the next base is 7.
		Vector3 temp = new Vector3 (_distance + _TrackPosition.x + _mExtraDis, tracks[id].transform.position.y, _TrackPosition.z);
		if (_mPoolTime == 0) {
			_TrackPosition.x = (_distance + _TrackPosition.x + _mExtraDis - 1.6f);
		}
		else if (_mPoolTime == 10) {
			_TrackPosition.x = (_distance + _TrackPosition.x + _mExtraDis - 3.0f);
		}
		else {
			_TrackPosition.x = (_distance + _TrackPosition.x + _mExtraDis);
		}

		// Spawn's result is appended, so the list's tail is the newest segment.
		Track track = tracks[id].GetComponent<Track>().Spawn(temp);
		GameManager.Instance.AllocatedTrackList.Add(track.gameObject);
	}

	/// <summary>
	/// Recycles the oldest live segment and removes it from the shared list; the list must not be
	/// empty.
	/// </summary>
	private void RemoveTrack(){
		GameObject track = GameManager.Instance.AllocatedTrackList[0];
		track.GetComponent<Track>().Recycle();
		GameManager.Instance.AllocatedTrackList.Remove(track);
	}
}
