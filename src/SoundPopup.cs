/*
 * Shows a full-screen popup that asks whether background sound should be on, with an ad area drawn
 * by ZneGifLoader in the middle. OnGUI draws the popup only while GameModel._GameState is
 * GameSoundPopUp. ButtonClicked maps button ids to actions: OK and No both stop the ad loader, set
 * the state back to GameMenu, set GameModel._isBGSoundEnabled and raise mSoundPopupExit, while the
 * arrow ids step through ads. HandleDownloadTouch routes single-finger taps to ad navigation or
 * the ad click, and ScaleX and ScaleY stretch coordinates laid out for a 480 by 800 screen.
 */
using UnityEngine;
using System;

public class SoundPopup : MonoBehaviour
{
		/// <summary>
		/// Ids matched by ButtonClicked.
		/// </summary>
		const int BUTTON_ID_OK = 1;
		const int BUTTON_ID_NO = 2;
		const int BUTTON_ID_LEFT = 3;
		const int BUTTON_ID_RIGHT = 4;

		public delegate void SoundPopupExit ();

		public event SoundPopupExit mSoundPopupExit;

		Texture2D _TexturePopup, blackTexture;
		int _ScreenWidth;
		int _ScreenHeight;
		GuiButton _mTexturePopupBg;
		Texture2D _mPromopopup;
		Rect _mRectPromo;
		GuiButton _mTextureDefault;
		Rect _mRectDefault;
		Texture2D _mTextureSoundLogo;
		Rect _mRectSoundLogo;

		ZneGifLoader _GifLoader;

		GuiButton _mLeftButton;
		GuiButton _mRightButton;

		Rect mRectTouch;
		/// <summary>
		/// Static, so every SoundPopup shares it: Ended acts only after a Began has set it, and
		/// Ended clears it again.
		/// </summary>
		static bool mTouchHandler = false;
		Texture2D mBannerTexture;

		GuiButton _mTextLabel;
		public delegate void showAlert ();

		public event showAlert alertEvent;
		Texture2D PackageTexture;
		string[] mClickPackage;
		string GetNetworkType;

		Rect mTempRect;
		string URL;
		private bool _isAddGifType = true;
		int mURL_Length = 1;
		int count;
		string CountryCode = "in";
		string AppName = string.Empty;
		string[] mTempPackage = new string[1];
		string[] mPackageClickURL = new string[1];
		string mDefaultUrl = "http://www.promo.example";
		int mTextureId;
		Rect _RectPopup;

		GuiButton mButtonSoundOk;
		GuiButton mButtonSoundNo;
		RateusPopup _RateUsPopup;
		int _RateusCount = 1;

		bool mExitEntryStatus = true;
		BannerAddImp _BannerAddImp;
		bool test = true;

		/// <summary>
		/// Starts in the menu state with sound enabled, so OnGUI draws nothing until the state is
		/// switched to GameSoundPopUp.
		/// </summary>
		void Start ()
		{
				GameModel._GameState = GameModel.GameState.GameMenu;
				GameModel._isBGSoundEnabled = true; 
		}

		private void ButtonClicked (int id)
		{
				switch (id) {
				case BUTTON_ID_OK:
						_GifLoader.StopElnonorGifLoader ();
						GameModel._GameState = GameModel.GameState.GameMenu;
						GameModel._isBGSoundEnabled = true; 
						if (mSoundPopupExit != null) {
								mSoundPopupExit ();
						}
						break;
				// No raises the exit event before stopping the loader and changing the flags, the
				// reverse of OK's order, so exit handlers still see the previous state and sound
				// flag.
				case BUTTON_ID_NO:
						if (mSoundPopupExit != null) {
								mSoundPopupExit ();
						}
						_GifLoader.StopElnonorGifLoader ();
						GameModel._isBGSoundEnabled = false; 
						GameModel._GameState = GameModel.GameState.GameMenu;
						break;
				case BUTTON_ID_LEFT:
						_GifLoader.leftButtonPressed ();
						break;
				case BUTTON_ID_RIGHT:
						_GifLoader.rightButtonPressed ();
						break;
				}
		}

		void HandleDownloadTouch ()
		{
				if (Input.touchCount == 1) {
						Touch touch1 = Input.GetTouch (0);
						// Touch y counts up from the bottom while GUI rects count down from the
						// top, so y is flipped; on an 800-high screen a touch at y 100 becomes
						// 700.
						Vector2 touchPosition = new Vector2 (touch1.position.x, Screen.height - touch1.position.y);
						switch (touch1.phase) {
			
						case TouchPhase.Began:
								mTouchHandler = true;
								break;
				
						case TouchPhase.Ended:
								if (!mTouchHandler) {
					
										return;
								}
				
								mTouchHandler = false;
								// Arrows take taps only while more than one ad is listed; any
								// other tap inside the ad area opens the ad.
								if (_mLeftButton._RectButtonLargeScale.Contains (new Vector2 (touchPosition.x, touchPosition.y)) && _GifLoader.IsShowLeftRightButton ()) {
										_GifLoader.leftButtonPressed ();
								} else if (_mRightButton._RectButtonLargeScale.Contains (new Vector2 (touchPosition.x, touchPosition.y)) && _GifLoader.IsShowLeftRightButton ()) {
										_GifLoader.rightButtonPressed ();
								} else if (_GifLoader.GetAdsRect ().Contains (new Vector2 (touchPosition.x, touchPosition.y))) {
										_GifLoader.HandleAdsClick ();
								}
								break;
						}
				}
		}

		void FixedUpdate ()
		{

		}

		void OnGUI ()
		{
				if (GameModel._GameState == GameModel.GameState.GameSoundPopUp) {
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
						_mTexturePopupBg.OnGui ();
						_GifLoader.drawGif (_mTextureDefault.RectButton, _mTextureDefault.GetNormalTexture ());
						_mTextLabel.OnGui ();
						if (_GifLoader.IsShowLeftRightButton ()) {
								_mLeftButton.OnGui ();
								_mRightButton.OnGui ();
						}
						mButtonSoundOk.OnGui ();
						mButtonSoundNo.OnGui ();
				}
		}
	
		public static float ScaleX (float x)
		{
				// The result equals x * Screen.width / 480: on a 720-wide screen xRatio is 50, so
				// x 100 becomes 150.
				float xRatio = (Screen.width - 480.0f) / 480.0f * 100;

				float xPlus = (x * xRatio) / 100.0f;

				return (x + xPlus);
		}

		public static float ScaleY (float y)
		{

				float yRatio = (Screen.height - 800.0f) / 800.0f * 100;

				float yPlus = (y * yRatio) / 100.0f;
		
				return (y + yPlus);
		}
}
