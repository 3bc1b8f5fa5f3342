using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton holding the shared list of live track pieces.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager instance; // internal. This is the single reference that everyone will use to get in touch with this manager
	private List<GameObject> allocatedTrackList; // Lists for actually working.
	
	
	/// init is in Awake for earlier creation than Start
	private void Awake() {
		// Set in Awake so other scripts can use Instance from their Start; a second copy would
		// replace it.
		instance = this;
		allocatedTrackList = new List<GameObject>();
	}
	
	public static GameManager Instance {
		get { return instance; }
	}
	
	public List<GameObject> AllocatedTrackList {
		get{ return allocatedTrackList; }
	}
}
