using UnityEngine;

/// <summary>
/// Main menu sound player, on the objects tagged "MainMenuAudioPlayer" (engine sound) and
/// "MainMenuAudioPlayer1" (music). PlaySound(index) plays that clip of _mClips.
/// </summary>
public class MainMenuAudioPlayer : MonoBehaviour {

	[SerializeField] private AudioClip[] _mClips;

	public bool IsAudioPlaying {
		get { return GetComponent<AudioSource> ().isPlaying; }
	}

	public void PlaySound ()
	{
		PlaySound (0);
	}

	public void PlaySound (int aIndex)
	{
		AudioSource source = GetComponent<AudioSource> ();
		if (_mClips != null && aIndex < _mClips.Length) {
			source.clip = _mClips [aIndex];
		}
		source.Play ();
	}

	public void StopSound ()
	{
		GetComponent<AudioSource> ().Stop ();
	}
}
