/*
 * Loads the scene named in static _SceneName when this object starts.
 */
using UnityEngine;
using UnityEngine.UI;
public class ElnonorLoadScene : MonoBehaviour {

	public static string _SceneName;

	// Use this for initialization
	void Start () {
		Application.LoadLevel(_SceneName);
	
	}

	void Update () {

	}
	
}
