/*
 * Checks the free-unlock buttons on car and route selection and the promotion screen they open.
 * Which buttons show depends on apps installed on Device, the file2 flag, package lists in
 * PlayerPrefs and unlocked routes in GameModel._mLockPath, so each test arranges these before
 * navigating. Rewards are read back from TotalCoins after a simulated install.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;

/// <summary>Free unlock through the promotion screen.</summary>
public class PromotionTests : GameTest
{
	/// <summary>
	/// Visibility is read from the Image's enabled flag, so a hidden button's object can still be
	/// found.
	/// </summary>
	static bool ButtonShown(string name) { return Host.Find(name).GetComponent<Image>().enabled; }

	void ToCarSelection()
	{
		StartToMenu();
		Run("click PlayButton", "frames 3");
	}

	[Fact]
	public void FreeUnlockButtonsShowOnlyWhileSomethingIsLeftToPromote()
	{
		ToCarSelection();
		Assert.True(ButtonShown("FreeUnlockButton") && ButtonShown("FreeUnlockButton2"));
		// Setting file2 is expected to hide only the second button, on the next frame.
		PlayerPrefs.SetInt("file2", 1);
		Run("frames 1");
		Assert.True(ButtonShown("FreeUnlockButton"));
		Assert.False(ButtonShown("FreeUnlockButton2"));

		foreach (string app in new[] { "com.example.skyracer", "com.example.puzzlequest", "com.example.farmtycoon" })
			Device.Install(app);
		// With every promoted app installed, reopening selection leaves nothing to show.
		Run("key escape", "click PlayButton", "frames 3");
		Assert.False(CheckUnlockVisibility.isUnlockVisible);
		Assert.False(ButtonShown("FreeUnlockButton"));
	}

	[Fact]
	public void PromotionScreenPagesTheBannersAndInstallGoesBack()
	{
		Device.Install("com.example.farmtycoon");
		ToCarSelection();
		Run("click FreeUnlockButton");
		Assert.True(Printed("banner hidden"));
		Assert.Equal("ELNONOR_Promotion_Handler", Engine.CurrentScene);
		Assert.True(Loading._isProgressRuning);
		Run("frames 5");
		// The promotion screen runs at a width of 480, and the return to selection brings back
		// 800.
		Assert.Equal(480, Screen.width);
		Assert.False(Loading._isProgressRuning);
		Assert.Contains(Drawn(), d => d.StartsWith("texture com.example.skyracer.jpg"));

		// 380,750 pages forward and wraps after the two uninstalled apps, 100,750 pages back, and
		// 240,750 opens the current app's store page and returns to selection.
		Run("tap 380 750", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture com.example.puzzlequest.jpg"));
		Run("tap 380 750", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture com.example.skyracer.jpg"));
		Run("tap 100 750", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture com.example.puzzlequest.jpg"));

		Run("tap 240 750");
		Assert.True(Printed("device: store page: com.example.puzzlequest"));
		Assert.Equal("SelectionScene", Engine.CurrentScene);
		Assert.Equal(800, Screen.width);
	}

	[Fact]
	public void PromotionScreenLeavesOutRecordedAppsAndGoesBackWithNothingLeft()
	{
		// Apps listed in installed_packages count as installed, so with the third one installed as
		// well the screen has nothing to show and goes back to route selection.
		PlayerPrefs.SetString("installed_packages", "com.example.skyracer,com.example.puzzlequest");
		Device.Install("com.example.farmtycoon");
		StartToMenu();
		Run("click PlayButton", "frames 2", "click Car1", "frames 3", "click FreeUnlockButton", "frames 2");
		Assert.Equal("path", Engine.CurrentScene);
		Assert.Equal(800, Screen.width);
	}

	[Fact]
	public void AnInstalledPromotionPaysItsRewardOnceAndHidesItsButton()
	{
		ToCarSelection();
		Run("click FreeUnlockButton2", "frames 3", "key escape", "frames 2");
		Assert.Equal("SelectionScene", Engine.CurrentScene);
		Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));

		// Installing the app offered by the second button adds 16000 once, and relaunching
		// selection does not pay it again.
		Run("install com.example.skyracer", "frames 5");
		Assert.Equal(16000, PlayerPrefs.GetInt("TotalCoins"));
		Assert.False(ButtonShown("FreeUnlockButton2"));
		Run("key escape", "click PlayButton", "frames 5");
		Assert.Equal(16000, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void AnIdPackageEntryPaysOnceItsPackageIsInstalled()
	{
		ToCarSelection();
		// The first button's entry pays 4000 once its package is installed.
		Run("click FreeUnlockButton", "frames 3", "key escape", "frames 2", "install com.example.farmtycoon", "frames 5");
		Assert.Equal(4000, PlayerPrefs.GetInt("TotalCoins"));
	}

	[Fact]
	public void RoutePromotionsBelongToRoutesThreeAndSix()
	{
		PlayerPrefs.SetInt("Car4", 1);
		PlayerPrefs.SetInt("Car6", 1);
		ToCarSelection();
		Run("click Car1", "frames 3");
		Assert.True(ButtonShown("FreeUnlockButton") && ButtonShown("FreeUnlockButton2"));
		// Unlocking route 3 hides the first button, and unlocking route 6 hides the second.
		GameModel._mLockPath[3] = 1;
		Run("frames 1");
		Assert.False(ButtonShown("FreeUnlockButton"));
		Assert.True(ButtonShown("FreeUnlockButton2"));
		GameModel._mLockPath[6] = 1;
		Run("frames 1");
		Assert.False(ButtonShown("FreeUnlockButton2"));

		Run("click FreeUnlockButton2", "frames 3", "tap 240 750");
		Assert.Equal("path", Engine.CurrentScene);
	}
}
