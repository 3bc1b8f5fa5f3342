/*
 * Tests the building blocks the screens rely on: GuiButton tap handling, the object pool's reuse
 * of recycled copies, and the buy popup's coin check.
 */
using UnityEngine;
using Xunit;

/// <summary>Rules the screens rest on: GuiButton taps, the object pool, the buy popup.</summary>
public class RulesTests : GameTest
{
	/// <summary>
	/// Unity touch positions start at the bottom left, so y is flipped against Screen.height and
	/// callers can pass top-left coordinates. Each touch is handed to the button before a frame
	/// runs.
	/// </summary>
	static void Touch(float x, float y, TouchPhase phase, GuiButton button)
	{
		Input.SetTouch(new Vector2(x, Screen.height - y), phase);
		button.HandleInput();
		Engine.RunFrame();
	}

	[Fact]
	public void GuiButtonFiresOnlyForATapThatEndsInsideIt()
	{
		GuiButton button = new GuiButton("Selection/carselection/settings", 100, 100, 9);
		int fired = 0;
		// The handler adds up the ids, so the total shows which buttons fired: 9, then 9 + 4 = 13.
		button.ButtonPressedEvent += id => fired += id;

		Touch(110, 110, TouchPhase.Began, button);
		Touch(120, 120, TouchPhase.Ended, button);
		Assert.Equal(9, fired);

		Touch(110, 110, TouchPhase.Began, button);
		// A tap that begins inside but ends at 400,400 fires nothing.
		Touch(400, 400, TouchPhase.Ended, button);
		Assert.Equal(9, fired);

		// A portrait button is placed on the 480x800 layout.
		Screen.orientation = ScreenOrientation.Portrait;
		GuiButton portrait = new GuiButton("UcloackModule/buttons", 18, 699, 4, true);
		portrait.ButtonPressedEvent += id => fired += id;
		Touch(30, 710, TouchPhase.Began, portrait);
		Touch(30, 710, TouchPhase.Ended, portrait);
		Assert.Equal(13, fired);
	}

	[Fact]
	public void ObjectPoolHandsARecycledCopyBackBeforeMakingANewOne()
	{
		Track prefab = Engine.NewPrefab("Piece").AddComponent<Track>();
		prefab.CreatePool();
		Track first = prefab.Spawn(new Vector3(5, 0, 0));
		// Recycle deactivates the copy and returns it to the pool, which then holds one.
		first.Recycle();
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(1, ObjectPool.Count(prefab));

		Track again = prefab.Spawn(new Vector3(7, 0, 0));
		Assert.Same(first, again);
		Assert.True(again.gameObject.activeSelf);
		Assert.Equal(7, again.transform.position.x);
		// With the pool empty again, Spawn has to make a new copy.
		Assert.NotSame(again, prefab.Spawn(Vector3.zero));
	}

	[Fact]
	public void BuyPopupBuysWithEnoughCoinsAndRefusesWithout()
	{
		PlayerPrefs.SetInt("TotalCoins", 3000);
		StartToMenu();
		Run("click PlayButton", "frames 6", "swipe 400 200 200 200", "click CarLock2");
		Assert.True(GameModel._IsBuyPopUpOpen);
		Assert.Contains(Drawn(), d => d.Contains("PRICE : 4000"));

		// With 3000 coins the price of 4000 is refused. With 5000 the purchase leaves 1000 and
		// unlocks index 1 for CarLock2.
		Run("tap 300 315", "frames 1");
		Assert.Contains(Drawn(), d => d.Contains("Not enough coins"));
		Assert.Equal(3000, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("Car1"));

		PlayerPrefs.SetInt("TotalCoins", 5000);
		Run("tap 300 315");
		Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
		Assert.Equal(1, GameModel._mLockCar[1]);
		Assert.False(GameModel._IsBuyPopUpOpen);
		NothingThrown();
	}
}
