using UnityEngine;

/// <summary>
/// Background music of the selection and game-over screens, on the object tagged "AudioPlayer".
/// </summary>
public class AudioPlayer1 : MonoBehaviour {

	public bool IsAudioPlaying {
		get { return GetComponent<AudioSource> ().isPlaying; }
	}

	public void PlaySound ()
	{
		GetComponent<AudioSource> ().Play ();
	}

	public void StopSound ()
	{
		GetComponent<AudioSource> ().Stop ();
	}
}
