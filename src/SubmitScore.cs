using UnityEngine;

/// <summary>
/// Tells the game-over screen whether the submit score popup is open.
/// </summary>
public class SubmitScore : MonoBehaviour {

	public static bool isSubmitScorePopupIsOpen = false;
}
