using UnityEngine;

public class ScoreScene : MonoBehaviour {

	/// <summary>
	/// Address of this game's top ten scorers.
	/// </summary>
	public static string GetScoreLink()
	{
		return ElnonorUrl.ELNONOR_TOP_TEN_SCORER;
	}
}
