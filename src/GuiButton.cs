using System;
using UnityEngine;

/// <summary>
/// This is a plain class, not a component, so the owner must call HandleInput from Update and OnGui
/// from OnGUI.
/// </summary>
public class GuiButton
{
	private Texture2D _ButtonNormal;
	private Texture2D _ButtonPressed;
	private int _ButtonState;
	public Rect _RectButton;
	/// <summary>
	/// An x of -1 means there is no enlarged touch area; IncreaseTouchAreaOfButton replaces it.
	/// </summary>
	public Rect _RectButtonLargeScale = new Rect(-1, -1, -1, -1);
	private Vector2 position = new Vector2();
	private bool _isPressed;

	//=====================================================Constructor for Code Button=========================//

	public GuiButton ()
	{
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='Pressed'>
	/// texture for pressed state
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, Texture2D Pressed, int buttonId)
	{
		this._ButtonNormal = normal;
		this._ButtonPressed = Pressed;
		this.ButtonId = buttonId;
		// The size comes from the normal texture scaled to an 800x480 reference, so normal must
		// not be null.
		_RectButton = new Rect (0, 0, this.ScaleX (this._ButtonNormal.width), this.ScaleY (this._ButtonNormal.height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='pressed'>
	/// texture for pressed state
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, Texture2D pressed, float x, float y, int buttonId)
	{
		this._ButtonNormal = normal;
		this._ButtonPressed = pressed;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (this._ButtonNormal.width), this.ScaleY (this._ButtonNormal.height));
	}

	public GuiButton (string normal, string pressed, float x, float y, int buttonId)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		this._ButtonPressed = Resources.Load (pressed, typeof(Texture2D)) as Texture2D;
		this.ButtonId = buttonId;

		// A square texture has both sides scaled by the width ratio so it stays square; 64x64 on a
		// 1600x480 screen gives 128x128, not 128x64.
		if (this._ButtonNormal.width == this._ButtonNormal.height) {
			_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (this._ButtonNormal.width), this.ScaleX (this._ButtonNormal.width));
		} else {		
			_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (this._ButtonNormal.width), this.ScaleY (this._ButtonNormal.height));		
		}
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='pressed'>
	/// texture for pressed state
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (string normal, string pressed, float x, float y, int buttonId, bool aIsPortrait)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		this._ButtonPressed = Resources.Load (pressed, typeof(Texture2D)) as Texture2D;
		this.ButtonId = buttonId;

		if (this._ButtonNormal.width == this._ButtonNormal.height) {
			// The portrait variant scales against a 480x800 reference instead.
			_RectButton = new Rect (this.ScaleXP (x), this.ScaleYP (y), this.ScaleXP (this._ButtonNormal.width), this.ScaleXP (this._ButtonNormal.width));
		} else {		
			_RectButton = new Rect (this.ScaleXP (x), this.ScaleYP (y), this.ScaleXP (this._ButtonNormal.width), this.ScaleYP (this._ButtonNormal.height));		
		}		
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='pressed'>
	/// texture for pressed state
	/// </param>
	/// <param name='rect'>
	/// dimensions of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, Texture2D pressed, Rect rect, int buttonId)
	{
		this._ButtonNormal = normal;
		this._ButtonPressed = pressed;
		this.ButtonId = buttonId;
		_RectButton = rect;
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='pressed'>
	/// texture for pressed state
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='width'>
	/// width of button
	/// </param>
	/// <param name='height'>
	/// height of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, Texture2D pressed, float x, float y, float width, float height, int buttonId)
	{
		this._ButtonNormal = normal;
		this._ButtonPressed = pressed;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (width), this.ScaleY (height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, int buttonId)
	{
		this._ButtonNormal = normal;
		this.ButtonId = buttonId;
		// This is an empty Rect, so size and position must be set through the properties before
		// the button draws or takes input.
		_RectButton = new Rect ();
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state as a resource in the project
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (string normal, int buttonId)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		this.ButtonId = buttonId;

		// The position comes from the resource name's trailing "_XxY"; "btn_120x40" gives (120,
		// 40).
		Vector2 v = this.GetCoordinate (normal);
		// This overload scales with AlertHandlerPlugin's methods, not this class's ScaleX and
		// ScaleY.
		_RectButton = new Rect (AlertHandlerPlugin.ScaleX (v.x), AlertHandlerPlugin.ScaleY (v.y), AlertHandlerPlugin.ScaleX (_ButtonNormal.width), AlertHandlerPlugin.ScaleY (_ButtonNormal.height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with a normal and pressed state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state as a resource in the project
	/// </param>
	/// <param name='pressed'>
	/// texture for pressed state as a resource in the project
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (string normal, string pressed, int buttonId)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		this._ButtonPressed = Resources.Load (pressed, typeof(Texture2D)) as Texture2D;
		this.ButtonId = buttonId;
		
		Vector2 v = this.GetCoordinate (normal);
		_RectButton = new Rect (this.ScaleX (v.x), this.ScaleY (v.y), this.ScaleX (this._ButtonNormal.width), this.ScaleY (this._ButtonNormal.height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state as a resource in the project
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (string normal, float x, float y, int buttonId)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		// With no pressed texture, OnGui draws the normal one at half alpha while the button is
		// pressed.
		_ButtonPressed = null;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (_ButtonNormal.width), this.ScaleY (_ButtonNormal.height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state as a resource in the project
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (string normal, float x, float y, int buttonId, bool aIsPortrait)
	{
		this._ButtonNormal = Resources.Load (normal, typeof(Texture2D)) as Texture2D;
		_ButtonPressed = null;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleXP (x), this.ScaleYP (y), this.ScaleXP (_ButtonNormal.width), this.ScaleYP (_ButtonNormal.height));
	}
	
	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, float x, float y, int buttonId)
	{
		this._ButtonNormal = normal;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (_ButtonNormal.width), this.ScaleY (_ButtonNormal.height));
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='rect'>
	/// dimensions of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, Rect rect, int buttonId)
	{
		this._ButtonNormal = normal;
		this.ButtonId = buttonId;
		_RectButton = rect;
	}

	/// <summary>
	/// Instantiates a new instance of class GuiButton with only a normal state.
	/// </summary>
	/// <param name='normal'>
	/// texture for normal state
	/// </param>
	/// <param name='x'>
	/// x position of button
	/// </param>
	/// <param name='y'>
	/// y position of button
	/// </param>
	/// <param name='width'>
	/// width of button
	/// </param>
	/// <param name='height'>
	/// height of button
	/// </param>
	/// <param name='buttonId'>
	/// id of this button
	/// </param>
	public GuiButton (Texture2D normal, float x, float y, float width, float height, int buttonId)
	{
		this._ButtonNormal = normal;
		this.ButtonId = buttonId;
		_RectButton = new Rect (this.ScaleX (x), this.ScaleY (y), this.ScaleX (width), this.ScaleY (height));
	}

	//=================================Delegate for the buttons.=============================================//

	public delegate void ButtonPressed (int id);

	/// <summary>
	/// Raised with ButtonId only when a press that began inside the button is released inside it.
	/// </summary>
	public event ButtonPressed ButtonPressedEvent;

	//=====================================================Getters and setters=====================================//

	public int ButtonId {
		get;
		// ButtonId is fixed at construction.
		private set;
	}

	public int ButtonState {
		get { return _ButtonState; }
		set { _ButtonState = value;}
	}
	
	public float Left {
		get { return _RectButton.x; }
	}
	
	public float Right {
		get { return _RectButton.x + _RectButton.width; }
	}
	
	public float Top {
		get { return this._RectButton.y; }
	}
	
	public float Bottom {
		get { return this._RectButton.y + this._RectButton.height; }
	}
	
	public float X {
		get { return _RectButton.x; }
		set {_RectButton.x = value;}
	}

	public float Y {
		get { return this._RectButton.y; }
		set { this._RectButton.y = value;}
	}

	public float Width {
		get { return _RectButton.width; }
		set {_RectButton.width = value;}
	}

	public float Height {
		get { return _RectButton.height; }
		set {_RectButton.height = value;}
	}

	public Vector2 Center {
		get { return _RectButton.center; }
	}

	public Rect RectButton {
		get {return _RectButton;}
		set {this._RectButton = value;}
	}

	public void IncreaseTouchAreaOfButton (int aPercentage)
	{
		_RectButtonLargeScale = new Rect (0, 0, 0, 0);
		// The area grows by aPercentage around the same centre; x and y use int math, so X=100,
		// Width=50 at 20% gives x = 100 - 5 = 95 and width 60.
		_RectButtonLargeScale.x = GetInt (X) - GetInt (Width) * aPercentage / 100 / 2;
		_RectButtonLargeScale.y = GetInt (Y) - GetInt (Height) * aPercentage / 100 / 2;		
		_RectButtonLargeScale.width = Width + Width * aPercentage / 100;
		_RectButtonLargeScale.height = Height + Height * aPercentage / 100;	
	}
	
	private int GetInt (float aValue)
	{
		return (int)aValue;
	}
	//=====================================================Display assistance=====================================//

	/// <summary>
	/// Called in the OnGUI method of the client.
	/// This handles displaying the button based on its state
	/// </summary>
	public void OnGui ()
	{
		// A nonzero _ButtonState swaps which look is shown for pressed and released.
		if (_ButtonState == 0) {
			if (!_isPressed) {
				GUI.DrawTexture (this._RectButton, this._ButtonNormal);			
			} else if (this._ButtonPressed != null) {
				GUI.DrawTexture (this._RectButton, this._ButtonPressed);
			} else {
				Color _tmpColor = GUI.color;
				// GUI.color is restored so the half alpha affects only this button.
				GUI.color = new Color (_tmpColor.r, _tmpColor.g, _tmpColor.b, 0.5f);
				GUI.DrawTexture (this._RectButton, this._ButtonNormal);
				GUI.color = _tmpColor;
			}		
		} else {
			if (_isPressed) {
				GUI.DrawTexture (this._RectButton, this._ButtonNormal);			
			} else if (this._ButtonPressed != null) {
				GUI.DrawTexture (this._RectButton, this._ButtonPressed);
			} else {
				Color _tmpColor = GUI.color;
				GUI.color = new Color (_tmpColor.r, _tmpColor.g, _tmpColor.b, 0.5f);
				GUI.DrawTexture (this._RectButton, this._ButtonNormal);
				GUI.color = _tmpColor;
			}
		}
	}

	//====================================================Input handling==========================================//

	/// <summary>
	/// Called every frame in Update() of the client.
	/// This method uses Unity's new Touch Input System
	/// </summary>
	public void HandleInput ()
	{
			if (Input.touchCount > 0) {
			// Only the first touch is considered.
			Touch touch = Input.GetTouch (0);
			// Touch y counts from the bottom and GUI rects from the top, so y is flipped.
			position = new Vector2 (touch.position.x, Screen.height - touch.position.y);
			
			switch (touch.phase) {
			case TouchPhase.Began:
				// Once an enlarged area is set, only that area is tested when a touch begins.
				if (_RectButtonLargeScale.x != -1) {
						if (_RectButtonLargeScale.Contains (position)) {
						this._isPressed = true;
					}
				} else
				if (this._RectButton.Contains (position)) {
					this._isPressed = true;
				}
				break;
			case TouchPhase.Ended:
				if (this._isPressed) {
					// The enlarged area is tested first, then the normal rect; a release outside
					// both just clears the press without firing.
					if (_RectButtonLargeScale.Contains (position) && _RectButtonLargeScale.x != -1) {
							if (this.ButtonPressedEvent != null) {
							this.ButtonPressedEvent (this.ButtonId);
						}

					} else if (this._RectButton.Contains (position)) {
						if (this.ButtonPressedEvent != null) {
							this.ButtonPressedEvent (this.ButtonId);
						}
					}
					this._isPressed = false;					
				}
				break;
			}		
		} else if (this._isPressed) {
			if (_RectButtonLargeScale.Contains (position) && _RectButtonLargeScale.x != -1) {
					if (this.ButtonPressedEvent != null) {
					this.ButtonPressedEvent (this.ButtonId);
				}
				
			} else if (this._RectButton.Contains (position)) {
				if (this.ButtonPressedEvent != null) {
					this.ButtonPressedEvent (this.ButtonId);
				}
			}
			this._isPressed = false;
		}
	}

	//
	// Convenience:
	//
	private float ScaleX (float x)
	{
		// Scales against an 800x480 landscape reference; 100 at 1600 px wide gives 200.
		float extraLength = Screen.width - 800;
		float scale = (extraLength / 800) * 100;
		float result = x * scale / 100;
		return (x + result);
	}
	
	private float ScaleY (float y)
	{
		float extraLength = Screen.height - 480;
		float scale = (extraLength / 480) * 100;
		float result = y * scale / 100;
		return (y + result);
	}

	/// <summary>
	/// Scales against a 480x800 portrait reference.
	/// </summary>
	private float ScaleXP (float x)
	{
		float extraLength = Screen.width - 480;
		float scale = (extraLength / 480) * 100;
		float result = x * scale / 100;
		return (x + result);
	}

	private float ScaleYP (float y)
	{
		float extraLength = Screen.height - 800;
		float scale = (extraLength / 800) * 100;
		float result = y * scale / 100;
		return (y + result);
	}

	private Vector2 GetCoordinate (string aFileName)
	{
		string aX = string.Empty;
		string aY = string.Empty;
		
		try {
			bool _foundY = false;
			// Walks back from the end to the last '_'. Characters after 'x'/'X' go to aY and those
			// before it to aX, both collected in reverse; "btn_120x40" gives aX "021" and aY "04".
			for (int i=aFileName.Length-1; aFileName[i] != '_'; i--) {
				if (aFileName [i] == 'x' || aFileName [i] == 'X') {
					_foundY = true;
					i--;
				}
				if (!_foundY) {
					aY = aY + aFileName [i];
				} else {
					aX = aX + aFileName [i];
				}
			}
		} catch (Exception) {
			// A name with no '_' runs past index 0 and throws, which gives (0, 0).
			aX = "0";
			aY = "0";
		}
		// A name with no "_XxY" ending gives 0 for what it lacks.
		int x, y;
		// TryParse leaves 0 when the text is empty or not a number.
		int.TryParse (reverse (aX), out x);
		int.TryParse (reverse (aY), out y);
		return new Vector2 (x, y);
	}
	
	private string reverse (string aString)
	{
		string aResult = string.Empty;
		for (int i=aString.Length-1; i>=0; i--) {
			// Undoes the reverse order in which GetCoordinate collected the characters.
			aResult = aResult + aString [i];
		}
		return aResult;
	}

	public Texture2D GetNormalTexture(){
		return _ButtonNormal;
	}
}
