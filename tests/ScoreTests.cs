/*
 * Covers the leaderboard, the GameOver scene with its score submission, and the in-play game-over
 * dialog. GameOverScreen puts GameModel into the game-over state with a chosen run before loading
 * the scene. The expected totals fit distance + 2 × coins + 25 × air time, as in 120 + 30 + 75 =
 * 225 and 9000 + 1000 + 75 = 10075. Server replies decide the rows, the rank alert and the
 * connection error, so NoServers comes before the step that should fail.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Leaderboard, game-over screen, submit score and the game-over dialog.</summary>
public class ScoreTests : GameTest
{
	/// <summary>
	/// GetComponent returns null when there is no Text, so reading .text then throws.
	/// </summary>
	static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }

	void GameOverScreen(int distance = 120, int coins = 15, int airTime = 3)
	{
		StartToMenu();
		GameModel._GameState = GameModel.GameState.GameStateGameOver;
		GameModel._DistanceMileStone = distance;
		GameModel._Coins = coins;
		GameModel._mAirTime = airTime;
		Run("scene GameOver", "frames 5");
	}

	[Fact]
	public void LeaderboardShowsTheTopTenThenTheFlagsAndBackHidesIt()
	{
		StartToMenu();
		Run("click ScoreButton");
		Assert.False(InitializeAddHandler._GoogleBannerTopAd.IsShowing);
		Assert.Equal(new[] { "Rahul", "India", "9200" }, new[] { TextOf("PlayerName1"), TextOf("PlayerCountry1"), TextOf("PlayerScore1") });
		Assert.Equal("United kingdom", TextOf("PlayerCountry7"));
		// Flags arrive after the rows: none is set at first, and the tenth is set after 30 frames.
		Assert.Null(Host.Find("PlayerFlag2").GetComponent<Image>().sprite);
		Run("frames 30");
		Assert.NotNull(Host.Find("PlayerFlag10").GetComponent<Image>().sprite);

		// The board is still present 10 frames after back and gone after 0.5 s, when the top
		// banner returns.
		Run("key escape", "frames 10");
		Assert.NotNull(GameObject.Find("LeaderBoardDlg"));
		Run("wait 0.5");
		Assert.Null(GameObject.Find("LeaderBoardDlg"));
		Assert.True(InitializeAddHandler._GoogleBannerTopAd.IsShowing);
	}

	[Fact]
	public void LeaderboardWithoutTheServerSaysItIsEmpty()
	{
		StartToMenu();
		NoServers();
		Run("click ScoreButton", "frames 2");
		Assert.NotNull(GameObject.Find("leaderboardemptytext"));
		// With no server reply, the empty-board text shows and the rows stay blank.
		Assert.Equal("", TextOf("PlayerName1"));
	}

	[Fact]
	public void GameOverScreenShowsTheRunAndTheTopEntry()
	{
		GameModel._mDriverInjured = true;
		GameOverScreen();
		string[] drawn = Drawn().ToArray();
		// An injured driver is expected to select the texture named 3, and an empty tank in the
		// next test selects 1.
		Assert.Contains(drawn, d => d.StartsWith("texture 3 "));
		Assert.Contains(drawn, d => d.Contains("DISTANCE : 120m"));
		Assert.Contains(drawn, d => d.Contains("COIN : 015"));
		Assert.Contains(drawn, d => d.Contains("AIR TIME : 003"));
		Assert.Contains(drawn, d => d.Contains("TOTAL SCORE : 225"));
		Assert.Contains(drawn, d => d.Contains("Name : Rahul"));
		Assert.Contains(drawn, d => d.Contains("Country : India"));
		Assert.Contains(drawn, d => d.Contains("Score : 9200"));
		Assert.Contains(drawn, d => d.StartsWith("texture india.png"));
		Run("frames 20");
		// The top entry's flag is requested only once over 20 frames.
		Assert.Single(Servers.Requests, r => r.StartsWith("/CountryFlag/Getflag.aspx"));

		Run("tap 670 450");
		Assert.True(Printed("device: store page: com.example.jumpinghillclimb"));
		Run("tap 550 450");
		Assert.Equal("GamePlay", Engine.CurrentScene);
	}

	[Fact]
	public void GameOverReasonAndNameRules()
	{
		GameModel._Fuel = 0;
		GameOverScreen();
		Assert.Contains(Drawn(), d => d.StartsWith("texture 1 "));
		GameOver screen = Host.Find("GameOver").GetComponent<GameOver>();
		// Names longer than 12 characters keep the first 12 plus two dots, and exactly 12 pass
		// unchanged.
		Assert.Equal("ABCDEFGHIJKL..", screen.maxString12("ABCDEFGHIJKLM"));
		Assert.Equal("ABCDEFGHIJKL", screen.maxString12("ABCDEFGHIJKL"));
		Run("key escape");
		Assert.Equal("path", Engine.CurrentScene);
	}

	[Fact]
	public void SubmitScoreChecksTheFieldsAndSendsTheScore()
	{
		GameOverScreen(distance: 9000, coins: 500);
		Run("tap 420 450", "click SubmitButton");
		Assert.True(Printed("device: toast: Please enter player name"));
		Run("type PlayerNameField Bob Smith", "click SubmitButton");
		Assert.True(Printed("device: toast: Please enter country name"));
		Run("click CountryButton", "country New Zealand", "wait 0.6");
		Assert.Equal("New Zealand", Host.Find("CountryNameField").GetComponent<InputField>().text);

		Run("click SubmitButton", "frames 2");
		// Spaces in the name and the country are sent as underscores.
		Assert.Contains(Servers.Requests, r => r.Contains("Name=Bob_Smith&Country=New_Zealand&Score=10075"));
		Assert.True(Printed("device: alert: Congratulations!!!: Congratulations! You got 1st rank in whole world [Ok]"));
		Run("dialog ok");
		NothingThrown();

		// The name and country entered once are filled in again when the submit panel reopens.
		Run("tap 420 450");
		Assert.Equal("Bob Smith", Host.Find("PlayerNameField").GetComponent<InputField>().text);
		Assert.Equal("New Zealand", Host.Find("CountryNameField").GetComponent<InputField>().text);
	}

	[Fact]
	public void SubmitScoreAlertFollowsTheRank()
	{
		PlayerPrefs.SetString("player_name", "Ann");
		PlayerPrefs.SetString("country_name", "Chile");
		// A total of 5000 reaches the top ten and 100 does not. A missing server gives the
		// connection alert, and a score of 0 is refused with a toast.
		GameOverScreen(distance: 5000, coins: 0, airTime: 0);
		Run("tap 420 450", "click SubmitButton", "frames 2");
		Assert.True(Printed("You are among the top 10 scorers in the world"));
		Run("dialog ok");

		GameModel._DistanceMileStone = 100;
		Run("tap 420 450", "click SubmitButton", "frames 2");
		Assert.True(Printed("device: alert: Try Again!!!: Sorry!! You are failed to get position in top 10 players."));

		NoServers();
		Run("dialog ok", "tap 420 450", "click SubmitButton", "frames 2");
		Assert.True(Printed("device: alert: Unable to establish connection!!!: Unable to connect [Ok]"));

		GameModel._DistanceMileStone = 0;
		Run("dialog ok", "tap 420 450", "click SubmitButton", "frames 2");
		Assert.True(Printed("device: toast: Invalid Score!!!"));
	}

	[Fact]
	public void EmptyTankOnTheLastRouteShowsTheGameOverDialogAndSubmitOpensTheGameOverScreen()
	{
		StartToMenu();
		PlayerPrefs.SetString("player_name", "Bob");
		GameOverHandler.mLocalBestScore = 900;
		// On route 9 the dialog first shows without the next-level button. Calling
		// showGameOverDialog after the variant without it brings the button in.
		GameModel._PathSelected = 9;
		Run("scene GamePlay", "frames 2");
		Assert.Null(GameObject.Find("GameOverDialog"));
		GameModel._DistanceMileStone = 100;
		GameModel._Coins = 50;
		GameModel._mAirTime = 1;
		Run("set GameModel._Fuel 0", "frames 2");
		Assert.Equal(GameModel.GameState.GameStateGameOver, GameModel._GameState);
		Assert.Equal("Name : Bob", TextOf("local_top_score_name"));
		Assert.Equal("Best Score : 900", TextOf("local_top_score"));
		// The current score follows the same sum, 100 + 2 × 50 + 25 × 1 = 225, and the best shown
		// is mLocalBestScore.
		Assert.Equal("Current Score : 225", TextOf("local_current_score"));
		Assert.Equal("Game Over", TextOf("game_over_title"));
		Assert.Equal("Name : rahul", TextOf("global_top_score_name"));
		Assert.Equal("Country : india", TextOf("global_player_country"));
		Assert.Equal("Best Score : 9200", TextOf("global_top_score"));
		Assert.Null(GameObject.Find("nextLevelGameOverDlg"));
		Run("call GameOverDialog showGameOverDialogWithoutNextLevelButon 225 900 Bob", "call GameOverDialog showGameOverDialog 225 900 Bob");
		Assert.NotNull(GameObject.Find("nextLevelGameOverDlg"));

		// Submitting from the dialog moves to the GameOver scene with the same reason image and
		// total.
		Run("click SubmitGameOverButton", "frames 5");
		Assert.Equal("GameOver", Engine.CurrentScene);
		Assert.Contains(Drawn(), d => d.StartsWith("texture 1 "));
		Assert.Contains(Drawn(), d => d.Contains("TOTAL SCORE : 225"));
		NothingThrown();
	}

	[Fact]
	public void BrokenVehicleEndsTheRunWithItsTotalAsBestAndReplayStartsAFreshRun()
	{
		StartToMenu();
		// Zero health ends the run, and with no saved player name the name line is blank.
		Run("scene GamePlay", "set GameModel._Health 0", "frames 2");
		Assert.Equal("Name : ", TextOf("local_top_score_name"));
		Assert.Equal("Best Score : 20000", TextOf("local_top_score"));
		Assert.NotNull(GameObject.Find("nextLevelGameOverDlg"));

		// Replay reloads GamePlay in the playing state with the dialog gone.
		Run("click ReplayGameOverButton", "frames 3");
		Assert.Equal("GamePlay", Engine.CurrentScene);
		Assert.Equal(GameModel.GameState.GameStatePlaying, GameModel._GameState);
		Assert.Null(GameObject.Find("GameOverDialog"));
		NothingThrown();
	}
}
