/*
 * Opens an Android country picker and hands the chosen name back through a C# event on a lazily
 * created singleton. showCountryList passes the current activity and a proxy to a Java helper;
 * when Java calls selectedCountry on the proxy, it forwards to GetInstance().sendCallback, which
 * raises _mEventCountryList. Subscribers must attach to the GetInstance() object, not to a
 * separately created one.
 */
using UnityEngine;

public class CountryListHandler{

	public delegate void selectedCountry(string aCountryName);
	public static CountryListHandler mInstance;
	public event selectedCountry _mEventCountryList;
	
	public void sendCallback(string aName){
		if (_mEventCountryList != null) {
			Debug.Log("Country name is "+aName);
			_mEventCountryList(aName);
		}else{
			Debug.Log("Country name is abc "+aName);
		}
	}
	
	public static CountryListHandler GetInstance(){
		if(mInstance == null){
			mInstance=new CountryListHandler();
		}
		return mInstance;
	}
	
	
	public static AndroidJavaClass jc = null;
	
	public void showCountryList(){
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject myUtilityObject = new AndroidJavaObject("com.outsource.utility.CoutnryListHandler");
		AndroidJavaObject rootActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		myUtilityObject.Call("showCountryListDialog",rootActivity,new CountrySelectionCallback());
	}
	
	/// <summary>
	/// Implements the named Java interface, whose calls reach the C# method of the same name.
	/// </summary>
	class CountrySelectionCallback : AndroidJavaProxy{
		public CountrySelectionCallback() : base("com.outsource.utility.ICountryListCallback"){
			
		}
		
		public void selectedCountry(string aCountry){
			CountryListHandler.GetInstance().sendCallback(aCountry);
		}
	}
	
	
}
