using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Game play: road, background, wheels, galaxy, pause dialog.</summary>
public class GamePlayTests : GameTest
{
	/// <summary>
	/// Road pieces in use, ordered by x; index 0 is the piece that gets recycled next.
	/// </summary>
	static List<GameObject> Live() { return GameManager.Instance.AllocatedTrackList; }

	void Advance(int pieces)
	{
		for (int i = 0; i < pieces; i++)
		{
			// Moving the camera up to the fourth piece makes the road lay or recycle one piece per
			// loop, and the count never passes seven.
			float ahead = Live()[3].transform.position.x - Host.Find("MainCamera").transform.position.x;
			Run("move MainCamera " + ahead.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Assert.True(Live().Count <= 7);
		}
	}

	void ToGamePlay(int route = 0, bool sound = true)
	{
		PlayerPrefs.SetInt("SelectedPath", route);
		// Sets the route's Path flag to 1 before the menu starts, so the route can be picked.
		PlayerPrefs.SetInt("Path" + route, 1);
		StartToMenu(sound);
		// The frames between clicks let each scene load before its buttons are clicked.
		Run("click PlayButton", "frames 2", "click Car1", "frames 6", "click Path1", "click CloseHelpButton", "frames 2");
		Assert.Equal("GamePlay", Engine.CurrentScene);
	}

	[Fact]
	public void RoadLaysFivePiecesOfTheRouteAndPlaysItsMusic()
	{
		ToGamePlay(route: 2);
		Assert.Equal(5, Live().Count);
		Assert.All(Live(), p => Assert.StartsWith("Track2", p.name));
		float[] x = Live().Select(p => p.transform.position.x).ToArray();
		// The first piece sits at x = -3.5, and each later piece lies further right.
		Assert.Equal(-3.5f, x[0], 3);
		Assert.True(x.Zip(x.Skip(1), (a, b) => b > a).All(up => up));
		AudioSource music = Host.Find("TrackCollection").GetComponent<AudioSource>();
		// Route 2 expects the clip route_music3, while its pieces are named Track2.
		Assert.Equal("route_music3", music.clip.name);
		Assert.True(music.isPlaying);

		GameModel._GameState = GameModel.GameState.GameStatePaused;
		Run("frames 1");
		Assert.False(music.isPlaying);
		GameModel._GameState = GameModel.GameState.GameStatePlaying;
		Run("frames 1");
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void RoadKeepsSevenLivePiecesRecyclingTheOldestAndReusingIt()
	{
		ToGamePlay();
		Advance(2);
		Assert.Equal(7, Live().Count);
		GameObject second = Live()[1];
		Advance(1);
		Assert.Equal(7, Live().Count);
		// After five pieces plus two, the next advance drops the oldest, so the former second
		// piece becomes first.
		Assert.Same(second, Live()[0]);
		int copies = Engine.SceneObjects().Count(g => g.name.StartsWith("Track"));
		Advance(10);
		Assert.Equal(7, Live().Count);
		// Fewer than ten new Track objects over ten advances shows pieces are reused, not created
		// afresh.
		Assert.True(Engine.SceneObjects().Count(g => g.name.StartsWith("Track")) < copies + 10);
	}

	[Fact]
	public void BackgroundWheelsAndGalaxyFollowTheGame()
	{
		ToGamePlay();
		GameModel._mCarSpeed = 5000;
		GameModel.mMoveBg = true;
		GameObject background = Host.Find("Background");
		Run("frames 2");
		Assert.Equal(-0.01f, background.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
		Assert.Equal(240, background.transform.localScale.y, 3);
		// Halving the view to 30 degrees halves the background height, from 240 to 120.
		Host.Find("MainCamera").GetComponent<Camera>().fieldOfView = 30;
		Run("frames 1");
		Assert.Equal(120, background.transform.localScale.y, 3);

		Rigidbody2D wheel = Host.Find("WheelFront").GetComponent<Rigidbody2D>();
		GameModel._GameState = GameModel.GameState.GameStatePaused;
		Run("frames 1");
		// Pausing makes the wheel kinematic, which freezes its physics; playing releases it.
		Assert.True(wheel.isKinematic);
		GameModel._GameState = GameModel.GameState.GameStatePlaying;
		Run("frames 1");
		Assert.False(wheel.isKinematic);
		// Only a Ground collision raises dust; a Rock does not.
		Run("collide WheelFront Rock");
		Assert.False(GameModel._mDustRise);
		Run("collide WheelFront Ground");
		Assert.True(GameModel._mDustRise);

		float turn = Host.Find("Galaxy").transform.eulerAngles.z;
		Run("frames 10");
		// Ten frames turn the galaxy by 2 degrees, which is 0.2 per frame.
		Assert.Equal(turn + 2f, Host.Find("Galaxy").transform.eulerAngles.z, 3);
	}

	[Fact]
	public void BackKeyPausesTheRunResumeGoesOnAndBackLeavesForTheRoutes()
	{
		ToGamePlay();
		Assert.Equal(GameModel.GameState.GameStatePlaying, GameModel._GameState);
		Run("key escape");
		Assert.Equal(GameModel.GameState.GameStatePaused, GameModel._GameState);
		Assert.Equal("Game Paused", Host.Find("game_pause_title").GetComponent<Text>().text);
		Assert.EndsWith(".png", Host.Find("advertisement").GetComponent<Image>().sprite.texture.name);
		Run("click PauseAdButton");
		Assert.True(Printed("device: store page: com.example."));

		// With the servers gone, the second pause falls back to the bundled promo3 picture.
		NoServers();
		Run("click ResumeButton", "frames 1");
		Assert.Equal(GameModel.GameState.GameStatePlaying, GameModel._GameState);
		Assert.Null(GameObject.Find("GamePauseDialog"));
		Assert.True(Host.Find("TrackCollection").GetComponent<AudioSource>().isPlaying);

		Run("key escape");
		Assert.Equal("promo3", Host.Find("advertisement").GetComponent<Image>().sprite.texture.name);
		Run("click PauseBackButton", "frames 1");
		Assert.Equal("path", Engine.CurrentScene);
		NothingThrown();
	}
}
