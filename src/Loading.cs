/*
 * Draws an animated progress image while the static _isProgressRuning flag, set by other scripts,
 * is true. Twelve frames are loaded from Resources "Progress/1" to "Progress/12" and advanced
 * every fourth fixed update.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	
	public static bool _isProgressRuning = false;
	
	Rect _mProgressRect;
	
	Texture2D[] mProgressTexture = new Texture2D[12];
	
	int _ScreenWidth;
	
	int _ScreenHeight;
	
	int _Width;
	
	int _Height;
	
	int mCounter;
	int _Index;
	int _IndexProcessing;
	
	
	void Start () {
		Screen.orientation = ScreenOrientation.Portrait;
		System.Threading.Thread.Sleep (250);
		for (int i = 0; i < mProgressTexture.Length; i++) {
    	  mProgressTexture[i] = (Texture2D) Resources.Load ("Progress/" + (i + 1), typeof(Texture2D));
		}
	}
	
	void OnGUI(){
		if(_isProgressRuning) {
			// Centers a box 40 reference units larger than frame 0, whose size is used for every
			// frame.
			GUI.DrawTexture (new Rect((Screen.width - ScaleX (mProgressTexture[0].width + 40))/ 2, (Screen.height - ScaleY(mProgressTexture[0].height + 40)) / 2, 
				ScaleX (mProgressTexture[0].width + 40), ScaleY((mProgressTexture[0].height + 40))), 	mProgressTexture[_Index]);
		}
	}
	
	void FixedUpdate () {
		mCounter++;
		// Since mCounter must exceed 3, the frame index advances once per 4 FixedUpdate calls and
		// wraps from 11 to 0.
		if(mCounter > 3) {
			_Index++;
			if(_Index > 11) {
				_Index = 0;
			}
			mCounter = 0;
			_IndexProcessing++;
			if(_IndexProcessing > 2) {
				_IndexProcessing = 0;
			}
			
		}
	}
	
	/// <summary>
	/// The same scaling as the promotion handler: x * Screen.width / 480.
	/// </summary>
	private float ScaleX (float x) {
		float mkx_value = ((Screen.width - 480) / 480.0f) * 100;
		float xValue = (x * mkx_value) / 100;
		
		return x + (xValue);
	}
	
	private float ScaleY (float y) {
		float mky_value = ((Screen.height - 800) / 800.0f) * 100;
		float yValue = (y * mky_value) / 100;
		return y + (yValue);
	}
}
