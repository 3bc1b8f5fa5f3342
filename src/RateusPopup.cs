/*
 * Loads the background, centers it, and lays the close button and five smileys out from the
 * current screen size. HandleInput passes input to every button, and each press event lands in
 * buttonClicked. OnGui only draws, so the caller must call both while IsRateUsShow holds. Every
 * handled button lowers that flag; nothing in this class raises it.
 */
using UnityEngine;

/// <summary>
/// Smiley rating popup drawn with GuiButton, with RateUsDropDown's art: smileys 1-3 open the
/// feedback e-mail, 4-5 the store page, and each choice or the close button closes it.
/// </summary>
public class RateusPopup
{
	private const int BUTTON_SMILEY_1 = 1;
	private const int BUTTON_SMILEY_2 = 2;
	private const int BUTTON_SMILEY_3 = 3;
	private const int BUTTON_SMILEY_4 = 4;
	private const int BUTTON_SMILEY_5 = 5;
	private const int BUTTON_EXIT = 6;

	public bool IsRateUsShow = false;

	private Texture2D _mBackground;
	private Rect _mBackgroundRect;
	private GuiButton _mCloseButton;
	/// <summary>
	/// Holds five buttons, numbered 1 to 5 in the same order as the BUTTON_SMILEY constants.
	/// </summary>
	private GuiButton[] _mSmileyArray = new GuiButton[5];

	public RateusPopup ()
	{
		_mBackground = Resources.Load ("rateus/base") as Texture2D;
		float width = ScaleX (_mBackground.width);
		float height = ScaleY (_mBackground.height);
		_mBackgroundRect = new Rect ((Screen.width - width) / 2.0f, (Screen.height - height) / 2.0f, width, height);
		_mCloseButton = new GuiButton ("rateus/exit", 0, 0, BUTTON_EXIT);
		_mCloseButton.X = _mBackgroundRect.x + _mBackgroundRect.width - _mCloseButton.Width - ScaleX (5);
		_mCloseButton.Y = _mBackgroundRect.y + ScaleY (7);
		_mCloseButton.ButtonPressedEvent += buttonClicked;

		float rowWidth = 0;
		for (int i = 0; i < _mSmileyArray.Length; i++) {
			// Each button's id is its smiley number, so 1 to 5 match the BUTTON_SMILEY constants,
			// and the art is loaded from "rateus/smilely1" through "rateus/smilely5".
			_mSmileyArray [i] = new GuiButton ("rateus/smilely" + (i + 1), 0, 0, i + 1);
			rowWidth += _mSmileyArray [i].Width;
		}
		float spacing = ScaleX (6);
		// Centers the row on the screen, which also centers it in the centered background. At 800
		// wide with five 100-wide smileys, spacing is 6 and the row starts at (800 - 500 - 24) / 2
		// = 138.
		float posX = (Screen.width - rowWidth - spacing * (_mSmileyArray.Length - 1)) / 2.0f;
		for (int i = 0; i < _mSmileyArray.Length; i++) {
			// Bottom-aligned on one row in the lower part of the background.
			_mSmileyArray [i].X = posX;
			// The bottom of each smiley lies 40 scaled units above the background's lower edge, so
			// smileys of different heights share that line.
			_mSmileyArray [i].Y = _mBackgroundRect.y + _mBackgroundRect.height - ScaleY (40) - _mSmileyArray [i].Height;
			posX += _mSmileyArray [i].Width + spacing;
			_mSmileyArray [i].ButtonPressedEvent += buttonClicked;
		}
	}

	public void HandleInput ()
	{
		_mCloseButton.HandleInput ();
		for (int i = 0; i < _mSmileyArray.Length; i++) {
			_mSmileyArray [i].HandleInput ();
		}
	}

	public void OnGui ()
	{
		GUI.DrawTexture (_mBackgroundRect, _mBackground);
		_mCloseButton.OnGui ();
		for (int i = 0; i < _mSmileyArray.Length; i++) {
			_mSmileyArray [i].OnGui ();
		}
	}

	/// <summary>
	/// The three lowest ratings lead to the feedback mail and the two highest to the store page of
	/// this package; any other id is ignored.
	/// </summary>
	private void buttonClicked (int aButtonId)
	{
		switch (aButtonId) {
		case BUTTON_EXIT:
			IsRateUsShow = false;
			break;
		case BUTTON_SMILEY_1:
		case BUTTON_SMILEY_2:
		case BUTTON_SMILEY_3:
			IsRateUsShow = false;
			AlertHandlerPlugin.GetInstance ().sendEmail ();
			break;
		case BUTTON_SMILEY_4:
		case BUTTON_SMILEY_5:
			IsRateUsShow = false;
			AlertHandlerPlugin.GetInstance ().OpenUrl (ElnonorUtilityAndroid.GetPackageName ());
			break;
		}
	}

	private float ScaleX (float x)
	{
		// Plain proportion to an 800 by 480 layout, for example 5 becomes 8 at 1280 wide.
		return x * Screen.width / 800.0f;
	}

	private float ScaleY (float y)
	{
		return y * Screen.height / 480.0f;
	}
}
