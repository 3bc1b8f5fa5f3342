/*
 * Lays out a centered background and two buttons once, then relies on the caller to pick the item
 * with CheckValue and to call Update and Draw while the popup is up. Update passes input to the
 * buttons, whose press events come back to ButtonClicked; buying or cancelling goes through Close.
 * The price always comes from GameModel._mRequiredCoin. A subclass overrides only LockPrefab and
 * LockArray, which decide where the unlock is saved.
 */
using UnityEngine;

/// <summary>
/// Popup that buys a locked car with coins: it shows the price GameModel._mRequiredCoin[index]
/// against the saved "TotalCoins". Buy with enough coins takes them and saves the car unlocked;
/// without, it says so. Cancel or Escape closes it.
/// </summary>
public class BuyPopUP
{
	private const int BUTTON_ID_BUY = 1;
	private const int BUTTON_ID_CANCEL = 2;

	/// <summary>
	/// Close clears this flag together with GameModel._IsBuyPopUpOpen; nothing in this class sets
	/// it true.
	/// </summary>
	public bool mBuyPopUpShow = false;

	private int mIndex;
	/// <summary>
	/// Set when Buy fails for lack of coins, reset by CheckValue, and read by Draw to add the red
	/// warning line.
	/// </summary>
	private bool mIsLessCoins;
	private Texture2D _mTextureBg;
	private Rect _mRectBg;
	private GuiButton mButtonBuy;
	private GuiButton mButtonCancel;
	private GUIStyle _SpeedStyle;

	public BuyPopUP ()
	{
		_SpeedStyle = new GUIStyle ();
		// The font follows the screen width, for example 24 at 800 pixels wide and 48 at 1600.
		_SpeedStyle.fontSize = (int)ScaleX (24);
		_mTextureBg = Resources.Load ("Selection/BuyPopUp/bg") as Texture2D;
		float width = ScaleX (_mTextureBg.width);
		float height = ScaleY (_mTextureBg.height);
		_mRectBg = new Rect ((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);

		mButtonBuy = new GuiButton ("Selection/BuyPopUp/buy", 0, 0, BUTTON_ID_BUY);
		mButtonBuy.X = _mRectBg.x + ScaleX (40);
		// Buy sits bottom-left inside the background, 20 scaled units above its lower edge; Cancel
		// mirrors it at the right with the same Y.
		mButtonBuy.Y = _mRectBg.y + _mRectBg.height - mButtonBuy.Height - ScaleY (20);
		mButtonCancel = new GuiButton ("Selection/BuyPopUp/cancel", 0, 0, BUTTON_ID_CANCEL);
		mButtonCancel.X = _mRectBg.x + _mRectBg.width - mButtonCancel.Width - ScaleX (40);
		mButtonCancel.Y = mButtonBuy.Y;
		mButtonBuy.ButtonPressedEvent += ButtonClicked;
		mButtonCancel.ButtonPressedEvent += ButtonClicked;
	}

	/// <summary>
	/// The name the unlock is saved under, followed by the index.
	/// </summary>
	protected virtual string LockPrefab {
		get { return "Car"; }
	}

	protected virtual int[] LockArray {
		get { return GameModel._mLockCar; }
	}

	/// <summary>
	/// Must run before Draw or a Buy press, since mIndex indexes the price table; it also drops a
	/// warning left over from an earlier item.
	/// </summary>
	public void CheckValue (int aIndex)
	{
		mIndex = aIndex;
		mIsLessCoins = false;
	}

	public void Update ()
	{
		mButtonBuy.HandleInput ();
		mButtonCancel.HandleInput ();
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Close ();
		}
	}

	private void ButtonClicked (int id)
	{
		switch (id) {
		case BUTTON_ID_BUY:
			int coins = PlayerPrefs.GetInt ("TotalCoins");
			int price = GameModel._mRequiredCoin [mIndex];
			// With 500 coins and a price of 300, the saved total becomes 200 and the popup closes;
			// with 200 coins it stays open and shows the warning.
			if (coins >= price) {
				PlayerPrefs.SetInt ("TotalCoins", coins - price);
				// The key is the prefix plus the index, so index 3 saves "Car3" here and "Path3"
				// in the route subclass; the in-memory lock array is updated to match.
				PlayerPrefs.SetInt (LockPrefab + mIndex, 1);
				LockArray [mIndex] = 1;
				Close ();
			} else {
				mIsLessCoins = true;
			}
			break;
		case BUTTON_ID_CANCEL:
			Close ();
			break;
		}
	}

	private void Close ()
	{
		mBuyPopUpShow = false;
		GameModel._IsBuyPopUpOpen = false;
	}

	public void Draw ()
	{
		GUI.DrawTexture (_mRectBg, _mTextureBg);
		float x = _mRectBg.x + ScaleX (40);
		GUI.Label (new Rect (x, _mRectBg.y + ScaleY (40), _mRectBg.width, ScaleY (30)), "<color=White>PRICE : " + GameModel._mRequiredCoin [mIndex] + "</color>", _SpeedStyle);
		GUI.Label (new Rect (x, _mRectBg.y + ScaleY (80), _mRectBg.width, ScaleY (30)), "<color=White>COINS : " + PlayerPrefs.GetInt ("TotalCoins") + "</color>", _SpeedStyle);
		if (mIsLessCoins) {
			GUI.Label (new Rect (x, _mRectBg.y + ScaleY (120), _mRectBg.width, ScaleY (30)), "<color=Red>Not enough coins</color>", _SpeedStyle);
		}
		mButtonBuy.OnGui ();
		mButtonCancel.OnGui ();
	}

	private float ScaleX (float x)
	{
		// Same as x * Screen.width / 800: at 1280 wide the proportion is 60, so 24 becomes 24 +
		// 14.4 = 38.4. ScaleY does the same against 480 rows.
		float proportioanlScaleX = ((Screen.width - 800) / 800.0f) * 100;
		return x + (x * proportioanlScaleX) / 100.0f;
	}

	private float ScaleY (float y)
	{
		float proportioanlScaleY = ((Screen.height - 480) / 480.0f) * 100;
		return y + (y * proportioanlScaleY) / 100.0f;
	}
}
