/*
 * Covers the exit promo, rate-us overlay, password popup, scene forwarder, sound popup and alert
 * plugin, mostly by tapping screen coordinates and reading what was drawn. The exit promo checks
 * read the animation textures straight out of private static fields of ZneGifLoader. Installed
 * apps, server availability and PlayerPrefs are arranged before the step that reads them.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

/// <summary>Exit promo, rate-us overlay, password popup, scene forwarder, sound popup, bridge calls.</summary>
public class OtherScreensTests : GameTest
{
	/// <summary>
	/// Reads the static non-public field _mLoadedTexture plus the frame number. If no such field
	/// exists, GetField returns null and GetValue throws NullReferenceException.
	/// </summary>
	static Texture GifFrame(int frame)
	{
		return (Texture)typeof(ZneGifLoader).GetField("_mLoadedTexture" + frame, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	static bool Showing(Texture t) { return GUI.Frame.Any(d => d.image == t); }

	[Fact]
	public void ExitPromoAnimatesTheBannerPagesAndLeaves()
	{
		Host.Start();
		Run("frames 3", "scene ExitPromo", "frames 2");
		Assert.Contains("/promotion/promotion.php?ccode=in", Servers.Requests);
		Assert.Equal(200, GifFrame(1).width);
		Assert.True(Showing(GifFrame(1)));
		// Frame 2 is up 0.5 s in and still up at 3.3 s, and frame 1 is back by 3.5 s.
		Run("wait 0.5");
		Assert.True(Showing(GifFrame(2)));
		Run("wait 2.8");
		Assert.True(Showing(GifFrame(2)));
		Run("wait 0.2");
		Assert.True(Showing(GifFrame(1)));
		Assert.Contains(Drawn(), d => d.StartsWith("texture left_241x312"));

		// Tapping 500,100 opens the current banner's store page, and 420,205 pages to the next
		// banner.
		Run("tap 500 100");
		Assert.True(Printed("device: store page: com.example.skyracer"));
		Run("tap 420 205", "frames 2", "tap 500 100");
		Assert.True(Printed("device: store page: com.example.puzzlequest"));
		// A banner that fails to load leaves the arrows working.
		NoServers();
		// With servers off, the arrows still page, and after two more taps the store page is the
		// same app as before.
		Run("tap 420 205", "frames 2", "tap 420 205", "frames 2", "tap 500 100");
		Assert.EndsWith("com.example.puzzlequest", Engine.Output.Last(l => l.Contains("store page")));

		// Leaving through 780,257 is expected to switch background sound off and return to the
		// main menu, while 500,257 quits.
		GameModel._isBGSoundEnabled = true;
		Run("tap 780 257");
		Assert.Equal("MainMenu", Engine.CurrentScene);
		Assert.False(GameModel._isBGSoundEnabled);
		Run("scene ExitPromo", "tap 500 257");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ExitPromoLeavesOutInstalledAppsAndBackQuits()
	{
		// An installed app is left out of the promo, so the left_241x312 texture is not drawn and
		// the first banner belongs to the next app.
		Device.Install("com.example.skyracer");
		Host.Start();
		Run("frames 3", "scene ExitPromo", "frames 2");
		Assert.DoesNotContain(Drawn(), d => d.StartsWith("texture left_241x312"));
		Run("tap 500 100");
		Assert.True(Printed("device: store page: com.example.puzzlequest"));
		Run("key escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void RateUsOverlayShowsOnItsLaunchAndSmileysSaveTheRating()
	{
		StartToMenu();
		Run("call RateUsDropDown ShowRateUsDialog", "frames 1");
		Assert.Contains(Drawn(), d => d.StartsWith("texture smilely5"));
		// Tapping 330,150 opens mail, stores RatedApp 1 and closes the overlay, while 530,150
		// opens the store page.
		Run("tap 330 150", "frames 1");
		Assert.True(Printed("device: e-mail composer"));
		Assert.Equal(1, PlayerPrefs.GetInt("RatedApp"));
		Assert.DoesNotContain(Drawn(), d => d.StartsWith("texture smilely5"));

		Run("call RateUsDropDown ShowRateUsDialogFromMenu", "tap 530 150");
		Assert.True(Printed("device: store page: com.example.jumpinghillclimb"));
		Run("call RateUsDropDown ShowRateUsDialogFromMenu", "key escape", "frames 1");
		Assert.DoesNotContain(Drawn(), d => d.StartsWith("texture smilely5"));

		// Even with the shown flag cleared, the overlay no longer qualifies once RatedApp is
		// stored.
		RateUsDropDown._mIsAlradyShown = false;
		Assert.False(RateUsDropDown.IsRateUsDialogWillBeShow());
	}

	[Fact]
	public void RateUsOverlayIsNotShownOnTheNextLaunchNorAfterClosing()
	{
		// RateUSCount 1 makes this launch one the overlay skips, and closing it at 700,20 records
		// no rating.
		PlayerPrefs.SetInt("RateUSCount", 1);
		StartToMenu();
		Run("call RateUsDropDown ShowRateUsDialog", "frames 1");
		Assert.DoesNotContain(Drawn(), d => d.StartsWith("texture smilely5"));
		RateUsDropDown._mIsAlradyShown = false;
		Run("call RateUsDropDown ShowRateUsDialog", "frames 1", "tap 700 20", "frames 1");
		Assert.DoesNotContain(Drawn(), d => d.StartsWith("texture smilely5"));
		Assert.Equal(0, PlayerPrefs.GetInt("RatedApp"));
	}

	[Fact]
	public void PasswordPopupRefusesWithoutThePasswordServer()
	{
		StartToMenu();
		Run("set Elnonor_Authentication.isElnonorAuthentication true", "tap 300 225", "keyboard secret", "frames 1");
		Assert.True(Printed("keyboard opened"));
		Assert.Contains(Drawn(), d => d.Contains("secret"));
		// Without the password server the check fails and no coins are paid. Both 400,355 and the
		// back key close the popup.
		Run("tap 400 320", "frames 1");
		Assert.Contains(Drawn(), d => d.Contains("Password Not Matched"));
		Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
		Run("tap 400 355", "frames 1");
		Assert.False(Elnonor_Authentication.isElnonorAuthentication);
		Run("set Elnonor_Authentication.isElnonorAuthentication true", "key escape");
		Assert.False(Elnonor_Authentication.isElnonorAuthentication);
	}

	[Fact]
	public void SceneForwarderAndSoundPopupDoTheirStart()
	{
		Host.Start();
		// The forwarder goes to whatever _SceneName holds, so the name is set before its scene
		// loads.
		Run("frames 3", "set ElnonorLoadScene._SceneName SelectionScene", "scene ElnonorLoadScene");
		Assert.Equal("SelectionScene", Engine.CurrentScene);

		GameModel._isBGSoundEnabled = false;
		Run("scene SoundPopup", "frames 1");
		Assert.Equal(GameModel.GameState.GameMenu, GameModel._GameState);
		Assert.True(GameModel._isBGSoundEnabled);
	}

	[Fact]
	public void BridgeCallsReachThePlugin()
	{
		Host.Start();
		Run("frames 2");
		AlertHandlerPlugin plugin = AlertHandlerPlugin.GetInstance();
		int backEvents = 0;
		plugin._BackEvent += () => backEvents++;
		MonoBehaviour owner = Host.Find("LanguageLoader").GetComponent<LanguageLoader>();
		// Two back notifications five frames apart yield one _BackEvent and a Back event toast.
		AlertHandlerPlugin.GetInstance().notifyBackEvent(owner);
		Run("frames 5");
		plugin.notifyBackEvent(owner);
		Run("wait 0.5");
		Assert.Equal(1, backEvents);
		Assert.True(Printed("device: toast: Back event"));

		plugin.showMsg("hi", 3);
		plugin.showMsgInLoop("again");
		plugin.showAlertDialog("Ok", "Title", "Text");
		plugin.showInterface();
		plugin.showInterface1();
		Assert.True(Printed("device: toast (3 s): hi"));
		Assert.True(Printed("device: toast (repeating): again"));
		Assert.True(Printed("device: alert: Title: Text [Ok]"));
		Assert.True(plugin.IsConnected());
		Device.Connected = false;
		Assert.False(plugin.IsConnected());
		Assert.Equal("com.example.jumpinghillclimb", plugin.GetPackageName());
		Assert.Equal("1", plugin.getApplicationVersionCode());
		// Sorting undoes the shuffle, so the check only needs each value from 1 to 5 present once.
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, plugin.GetShuffledArray(5).Cast<string>().OrderBy(s => s));
		Assert.Empty(plugin.GetArray());
		Assert.Empty(plugin.GetArrayList1());
	}
}
