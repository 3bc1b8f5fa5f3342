/*
 * Maps coordinates from an 800-wide, 480-high reference layout onto the current screen; SetX(400)
 * on a 1280-wide screen gives 640.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
		
	public static float _k_HORIZONTAL_CONST = 2.4f;
	public static float _k_VERTICAL_CONST = 4.0f;
	
	public static float _K_X_INC_POS = 4.8f/Screen.width;
	
	public static float _K_Y_INC_POS = 8.0f/Screen.height;
	
	
	
	public static float SetX(float x)
	{
		float _xArea = ((x * 100) / 800); //calculate 
		
		float _xValue = (Screen.width * _xArea) / 100;  
		
		return _xValue;
	}
	
	public static float SetY(float y)
	{
		float _yArea = ((y * 100) / 480);
		float _yValue = (Screen.height * _yArea) / 100;  
		
		return _yValue;
	}
	
	public static Vector2 SetHeightAndWidth(float w, float h)
	{
		Vector2 v;
		
		// Equal width and height are both scaled by SetX, so a square stays square.
		if (w == h)
			v.y = SetX(h);
		else
			v.y = SetY(h);
		
		v.x = SetX (w);
		
		return v;
	}
}
