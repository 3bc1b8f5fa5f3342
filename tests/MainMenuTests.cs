/*
 * Drives the main menu through GameTest's Host and Run script commands, then checks scene objects,
 * GameModel statics, PlayerPrefs and the printed device log. Tests either start the host and step
 * frames themselves or call StartToMenu, which answers the start dialog. PlayerPrefs values such
 * as rate_us_counter must be set before that start to change what the menu shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu: start dialog, rate-us dialog, menu buttons, help and about, exit dialog.</summary>
public class MainMenuTests : GameTest
{
	/// <summary>
	/// Returns null instead of throwing when the Image has no sprite, so a missing picture fails
	/// the equality check rather than aborting the test.
	/// </summary>
	static string Picture(string name) { return Host.Find(name).GetComponent<Image>().sprite?.texture.name; }
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// FindGameObjectWithTag returns null when no object carries the tag, so this throws if the
	/// menu music player is absent.
	/// </summary>
	static bool MusicPlaying() { return GameObject.FindGameObjectWithTag("MainMenuAudioPlayer1").GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void StartDialogShowsTheSoundPictureAndTheLoadersBanner()
	{
		Host.Start();
		Run("frames 3");
		Assert.Equal("sound", Picture("startExitDlgImage"));
		Assert.Equal("com.example.skyracer.png", Picture("ElnonorAdsImage"));
		Run("click AdButton");
		Assert.True(Printed("device: store page: com.example.skyracer"));
		Assert.False(ElnonorStartExitDlgHandler.mIsStartAdsShown);
	}

	[Fact]
	public void StartDialogShowsTheBundledAdWithoutTheServer()
	{
		// With servers off, the start banner is expected to fall back to the bundled texture named
		// ads.
		NoServers();
		Host.Start();
		Run("frames 3");
		Assert.Equal("ads", Picture("ElnonorAdsImage"));
		NothingThrown();
	}

	[Fact]
	public void AnsweringYesTurnsTheSoundOn()
	{
		StartToMenu(sound: true);
		Assert.True(GameModel._isBGSoundEnabled && GameModel._isCarSoundEnabled);
		Assert.True(MusicPlaying());
		// With sound on, the toggle is expected to show the picture named soundoff.
		Assert.Equal("soundoff", Picture("soundButtonMainMenu"));
		Assert.False(Shown("RateUsCanvas"));
	}

	[Fact]
	public void AnsweringNoLeavesTheSoundOffAndRateUsOpensOnTheSecondLaunch()
	{
		// A counter of 2 makes this launch one on which the rate-us dialog opens, and the top
		// banner stays hidden while it is up.
		PlayerPrefs.SetInt("rate_us_counter", 2);
		StartToMenu(sound: false);
		Assert.False(GameModel._isBGSoundEnabled || GameModel._isCarSoundEnabled);
		Assert.False(MusicPlaying());
		Assert.Equal("soundon", Picture("soundButtonMainMenu"));
		Assert.True(Shown("RateUsCanvas"));
		Assert.False(InitializeAddHandler._GoogleBannerTopAd.IsShowing);
	}

	[Fact]
	public void RateUsStarsOpenMailOrStoreAndCloseTheDialog()
	{
		PlayerPrefs.SetInt("rate_us_counter", 2);
		RateUsHandler.ERateUsDialogEvents last = RateUsHandler.ERateUsDialogEvents.EDialogStarted;
		RateUsHandler.mRateUsDialogExitEventHandler += e => last = e;
		StartToMenu();
		Run("click Star2");
		Assert.True(Printed("device: e-mail composer"));
		Assert.False(Shown("RateUsCanvas"));
		Assert.Equal(RateUsHandler.ERateUsDialogEvents.EDialogExit, last);

		// The dialog object is re-activated directly, so the other buttons can be tried without
		// another launch.
		RateUsHandler.mRateUsHandler.SetActive(true);
		Run("click Star5");
		Assert.True(Printed("device: store page: com.example.jumpinghillclimb"));
		RateUsHandler.mRateUsHandler.SetActive(true);
		Run("click RemindLaterButton");
		Assert.False(Shown("RateUsCanvas"));
		Assert.True(InitializeAddHandler._GoogleBannerTopAd.IsShowing);
	}

	[Fact]
	public void RateUsShowsOnEverySecondLaunchAndNotAfterARating()
	{
		Host.Start();
		Run("frames 2");
		RateUsHandler handler = RateUsHandler.GetInstance();
		Assert.False(handler.CanShowRateUsDialog());
		// The shown flag is cleared before each further call. Across the three calls the results
		// alternate false, true, false, and a rate_us_status of 0 keeps the answer false.
		RateUsHandler.mIsRateUsShown = false;
		Assert.True(handler.CanShowRateUsDialog());
		RateUsHandler.mIsRateUsShown = false;
		Assert.False(handler.CanShowRateUsDialog());
		RateUsHandler.mIsRateUsShown = false;
		PlayerPrefs.SetInt("rate_us_status", 0);
		Assert.False(handler.CanShowRateUsDialog());
	}

	[Fact]
	public void MenuButtonsPlayOpenPagesShareAndToggleSound()
	{
		StartToMenu();
		Run("click StoreButton", "click LikeButton", "click ShareButton");
		Assert.True(Printed("open URL: https://play.google.com/store/apps/dev"));
		Assert.True(Printed("open URL: https://social.example/pages/game-studio"));
		Assert.True(Printed("share sheet (text/plain): TITLE=Share Via | SUBJECT=Game for You | TEXT=Hi! sharing you awesome game Jumping Hill Climb. https://play.google.com/store/apps/details?id=com.example.jumpinghillclimb"));

		Run("click soundButtonMainMenu");
		Assert.False(GameModel._isBGSoundEnabled || GameModel._isCarSoundEnabled || MusicPlaying());
		Assert.Equal("soundon", Picture("soundButtonMainMenu"));
		Run("click soundButtonMainMenu");
		Assert.True(MusicPlaying());

		// The saved car, 3, must be in PlayerPrefs before Play is clicked for it to reach
		// GameModel.minButtonNum.
		PlayerPrefs.SetInt("SelectedCar", 3);
		Run("click PlayButton");
		Assert.Equal("SelectionScene", Engine.CurrentScene);
		Assert.Equal(3, GameModel.minButtonNum);
		Assert.True(Printed("audio: MainMenuAudioPlayer1 stops"));
	}

	[Fact]
	public void HelpAndAboutShowTheirPictureAndBackHidesThem()
	{
		StartToMenu();
		Run("click AboutButton");
		Assert.Equal("about", Picture("AboutHelpCanvas"));
		Run("click AboutMailButton");
		Assert.True(Printed("device: e-mail composer"));
		Assert.False(InitializeAddHandler._GoogleBannerTopAd.IsShowing);
		// The help/about canvas is still up 10 frames after back and is gone 0.5 s later, when the
		// top banner shows again.
		Run("key escape", "frames 10");
		Assert.True(Shown("ShowHelpAboutCanvas"));
		Run("wait 0.5");
		Assert.False(Shown("ShowHelpAboutCanvas"));
		Assert.True(InitializeAddHandler._GoogleBannerTopAd.IsShowing);

		Run("click HelpButton");
		Assert.Equal("help", Picture("AboutHelpCanvas"));
		Assert.False(Shown("AboutMailButton"));
	}

	[Fact]
	public void BackKeyAsksAboutExitAndWorksAgainAfterComingBack()
	{
		StartToMenu();
		Run("click PlayButton", "frames 2", "key escape", "frames 2");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		// The exit dialog is not up 10 frames after back but is after 0.5 s, and the music stops
		// while it shows. No closes it and resumes the music.
		Run("key escape", "frames 10");
		Assert.False(Shown("ElnonorExitEntryDialog"));
		Run("wait 0.5");
		Assert.Equal("exit", Picture("startExitDlgImage"));
		Assert.False(MusicPlaying());
		Run("click NoButton");
		Assert.False(Shown("ElnonorExitEntryDialog"));
		Assert.True(MusicPlaying());
		NothingThrown();

		// Waiting 0.6 s lets the dialog open before Yes is clicked.
		Run("key escape", "wait 0.6", "click YesButton");
		Assert.True(Engine.QuitRequested);
	}
}
