/*
 * Drives car and route selection with swipes, clicks and taps at screen coordinates. Each test
 * sets a saved car and 50000 coins before StartToMenu. Objects are numbered one higher than their
 * stored index: Car2 saves SelectedCar 1, CarLock2 sets Car1, and Path2 sets Path1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Car and route selection, with their buy popups, rate popup and help.</summary>
public class SelectionTests : GameTest
{
	static AudioSource CarSound() { return Host.Find("Selection").GetComponent<AudioSource>(); }
	/// <summary>
	/// This is found by tag, so it throws if no object is tagged AudioPlayer.
	/// </summary>
	static AudioSource Music() { return GameObject.FindGameObjectWithTag("AudioPlayer").GetComponent<AudioSource>(); }

	void ToCarSelection(int savedCar = 0)
	{
		PlayerPrefs.SetInt("SelectedCar", savedCar);
		PlayerPrefs.SetInt("TotalCoins", 50000);
		StartToMenu();
		Run("click PlayButton", "frames 6");
	}

	[Fact]
	public void CarSelectionSwipesTogglesSoundsAndRatesAndGoesBack()
	{
		ToCarSelection(savedCar: 2);
		// Saved car 2 opens on that car, drawn as the texture named 3, and the coin count is drawn
		// as -50000.
		Assert.Equal(2, GameModel.minButtonNum);
		Assert.Contains(Drawn(), d => d.StartsWith("texture 3 "));
		Assert.Contains(Drawn(), d => d.Contains(" -50000"));

		// A left swipe moves to car 3 and shifts the panel to x -750 within 30 frames. A right
		// swipe along y 450 is expected to leave it at 3.
		Run("swipe 400 200 200 200", "frames 30");
		Assert.Equal(3, GameModel.minButtonNum);
		Assert.Equal(-750, Host.Find("Panel").GetComponent<RectTransform>().anchoredPosition.x, 0);
		Assert.Contains(Drawn(), d => d.StartsWith("texture 4 "));
		Assert.Equal("car4", CarSound().clip.name);
		Run("swipe 400 450 600 450");
		Assert.Equal(3, GameModel.minButtonNum);

		// 30,440 toggles car sound, 115,440 the music, 760,440 sharing and 685,440 the rate popup,
		// which back closes to the settings picture.
		Run("tap 30 440");
		Assert.False(GameModel._isCarSoundEnabled || CarSound().isPlaying);
		Assert.Contains(Drawn(), d => d.StartsWith("texture sound-off "));
		Run("tap 115 440");
		Assert.False(GameModel._isBGSoundEnabled || Music().isPlaying);
		Run("tap 115 440");
		Assert.True(Music().isPlaying);
		Run("tap 760 440", "frames 1");
		Assert.True(Printed("device: share sheet (text/plain): TITLE=Share Via"));

		Run("tap 685 440", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture smilely5 "));
		Run("tap 530 320");
		Assert.True(Printed("device: store page: com.example.jumpinghillclimb"));
		Run("tap 685 440", "key escape", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture settings "));

		AudioSource music = Music();
		// Leaving for the main menu is expected to stop the selection music.
		Run("key escape");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void SelectingSavesAnUnlockedCarAndABoughtCarLosesItsOverlays()
	{
		ToCarSelection();
		// Buying car 2 removes its lock and price overlays.
		Run("swipe 400 200 200 200", "click Car2", "tap 300 315", "frames 1");
		Assert.Null(GameObject.Find("CarLock2"));
		Assert.Null(GameObject.Find("CarPrice2"));
		Run("frames 6", "swipe 400 200 200 200", "frames 1");
		Assert.Equal(2, GameModel.minButtonNum);

		Run("swipe 400 200 600 200", "click Car2");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
		Assert.Equal("path", Engine.CurrentScene);
	}

	[Fact]
	public void RouteSelectionShowsHelpThenPlaysOrBuysTheRoute()
	{
		ToCarSelection();
		Run("click Car1", "frames 6", "swipe 400 200 200 200", "click Path2");
		Assert.NotNull(GameObject.Find("GamePlayHelp"));
		Run("click CloseHelpButton");
		Assert.True(GameModel._IsBuyPopUpOpen);
		Assert.Contains(Drawn(), d => d.Contains("PRICE : 4000"));
		Run("key escape");
		Assert.False(GameModel._IsBuyPopUpOpen);
		Assert.Equal("path", Engine.CurrentScene);

		// Buying route 2 costs 4000 of the 50000 coins, and once it is bought the same click plays
		// it.
		Run("frames 6", "click Path2", "click CloseHelpButton", "tap 300 315");
		Assert.Equal(1, PlayerPrefs.GetInt("Path1"));
		Assert.Equal(46000, PlayerPrefs.GetInt("TotalCoins"));

		Run("frames 6", "click Path2", "click CloseHelpButton");
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedPath"));
		Assert.Equal(1, GameModel._PathSelected);
		Assert.Equal("GamePlay", Engine.CurrentScene);
		NothingThrown();
	}

	[Fact]
	public void RouteSelectionBackGoesToTheCarSelection()
	{
		ToCarSelection();
		Run("click Car1", "frames 2", "key escape");
		Assert.Equal("SelectionScene", Engine.CurrentScene);
	}
}
