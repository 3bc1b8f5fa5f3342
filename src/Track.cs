using UnityEngine;

/// <summary>
/// Component on each road piece; TrackCollection pools the pieces through it.
/// </summary>
public class Track : MonoBehaviour {
}
