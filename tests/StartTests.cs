/*
 * Runs the start from the splash scene to the main menu, which shows the sound question after
 * three frames, with nothing thrown.
 */
using Xunit;

/// <summary>The start, as README runs it.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void StartGoesFromTheSplashToTheMainMenuAskingAboutSound()
	{
		Host.Start();
		Assert.Equal("Splash", UnityEngine.Engine.CurrentScene);
		Run("frames 3", "screen");
		Assert.Equal("MainMenu", UnityEngine.Engine.CurrentScene);
		Assert.True(Printed("image startExitDlgImage [sound]"));
		Assert.True(Printed("button YesButton"));
		NothingThrown();
	}
}
