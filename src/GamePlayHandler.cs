using UnityEngine;

/// <summary>
/// Starts the run when GamePlay loads, pauses it on the back key, ends it when the car's state
/// says so, and answers the pause and game-over dialogs. The driving itself sets GameModel.
/// </summary>
public class GamePlayHandler : MonoBehaviour {

	private const int LAST_PATH = 9;

	// Use this for initialization
	void Start () {
		// The values that end a run go back to GameModel's own, so that a replay does not end at once.
		GameModel._Fuel = 20.0f;
		GameModel._Health = 20.0f;
		GameModel._mDriverInjured = false;
		GameModel._GameState = GameModel.GameState.GameStatePlaying;
	}

	// Update is called once per frame
	void Update () {
		if (GameModel._GameState != GameModel.GameState.GameStatePlaying) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameModel._GameState = GameModel.GameState.GameStatePaused;
			GamePauseHandler._mHandleGameEvent += HandleGamePauseEvent;
			GamePauseHandler.GetInstance ().showGamePauseDialog ();
		}
		else if (GameModel._Fuel < 1 || GameModel._mDriverInjured || GameModel._Health < 1) {
			GameModel._GameState = GameModel.GameState.GameStateGameOver;
			// Same total as the game-over screen: distance + 2 * coins + 25 * air time.
			int score = GameModel._DistanceMileStone + 2 * GameModel._Coins + GameModel._mAirTime * 25;
			int best = score > GameOverHandler.mLocalBestScore ? score : GameOverHandler.mLocalBestScore;
			string playerName = PlayerPrefs.GetString ("player_name", string.Empty);
			GameOverHandler._mHandleGameEvent += HandleGameOverEvent;
			if (GameModel._PathSelected == LAST_PATH) {
				GameOverHandler.GetInstance ().showGameOverDialogWithoutNextLevelButon (score, best, playerName);
			}
			else {
				GameOverHandler.GetInstance ().showGameOverDialog (score, best, playerName);
			}
		}
	}

	void HandleGamePauseEvent (GamePauseHandler.EGamePauseEvents aEvent) {
		switch (aEvent) {
		case GamePauseHandler.EGamePauseEvents.EResume:
			GameModel._GameState = GameModel.GameState.GameStatePlaying;
			break;
		case GamePauseHandler.EGamePauseEvents.EPlayAgain:
			Application.LoadLevel ("GamePlay");
			break;
		case GamePauseHandler.EGamePauseEvents.EBackKeyClicked:
			Application.LoadLevel ("path");
			break;
		}
	}

	void HandleGameOverEvent (GameOverHandler.EGameOverEvents aEvent) {
		switch (aEvent) {
		case GameOverHandler.EGameOverEvents.EActionSubmit:
			Application.LoadLevel ("GameOver");
			break;
		case GameOverHandler.EGameOverEvents.EActionNextLevel:
			Application.LoadLevel ("path");
			break;
		case GameOverHandler.EGameOverEvents.EActionReplay:
			Application.LoadLevel ("GamePlay");
			break;
		}
	}
}
