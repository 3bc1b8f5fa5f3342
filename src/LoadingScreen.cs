using UnityEngine;

/// <summary>
/// Marks that the game-play scene is being loaded from the route selection.
/// </summary>
public class LoadingScreen : MonoBehaviour {

	public static bool _isLaodingScene = false;
}
