using UnityEngine;

/// <summary>
/// Spins 0.2 degrees per frame, so speed depends on frame rate.
/// </summary>
public class galaxyrotation : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate (new Vector3 (0, 0, 0.2f));
	}
}
