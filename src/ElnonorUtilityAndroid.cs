/*
 * Static helpers over the Unity Android bridge: the current activity is cached in m_unityActivity
 * and used with PackageManager to check for installed apps and to read this app's package name and
 * label, and a share sheet can be launched. mIsProcessing stops a second share from starting while
 * one is pending.
 */
using System.Collections;
using UnityEngine;

public class ElnonorUtilityAndroid {
	
	static private AndroidJavaObject m_unityActivity = null;
	
	private static bool mIsProcessing = false; 
	
	/// <summary>
	/// Looks up the activity lazily; if the lookup fails the field stays null and the next call
	/// tries again.
	/// </summary>
	static AndroidJavaObject GetUnityActivity()
	{
		
		if(m_unityActivity == null)
		{
			try
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				m_unityActivity = jc.GetStatic<AndroidJavaObject>("currentActivity") ;
			}
			catch(AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
				m_unityActivity = null ;	
			}
		}
		return m_unityActivity ; 
	}
	
	/**
	 * Use to check application is installed or not
	 */
	public static bool IsPackageInstalled(string aPackageName) {
		// Returns false when no activity is available; getPackageInfo throws for an unknown
		// package, and that, like any other failure, is caught and reported as false.
		AndroidJavaObject currentActivity = GetUnityActivity() ;	
		if(currentActivity != null)
		{
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			// The GET_ACTIVITIES flag is read from the Java class on every call.
			int GET_ACTIVITIES = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_ACTIVITIES");
			try {
				packageManager.Call<AndroidJavaObject>("getPackageInfo", aPackageName, GET_ACTIVITIES);
				return true;
			} catch {
				return false;
			}
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Returns "Not Set" when there is no activity or the Java call fails.
	/// </summary>
	public static string GetPackageName() {
		string rVal = "Not Set" ;
		AndroidJavaObject currentActivity = GetUnityActivity() ;
		if(currentActivity != null)
		{
			try
			{
				rVal = currentActivity.Call<string>("getPackageName") ;
			}catch(AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
			}
		}
		return rVal;
	}
	
	/// <summary>
	/// Returns the app's display label, "Not found" when there is no activity, or an empty string
	/// if a Java call throws; unlike the other helpers it does not use the cached activity.
	/// </summary>
	public static string GetGameName()
	{
		string rVal = "Not found" ;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity =  jc.GetStatic<AndroidJavaObject>("currentActivity");
		if(currentActivity != null)
		{	
			try{
				string packageName  	= GetPackageName();
				AndroidJavaObject pckm 	= currentActivity.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject info 	= pckm.Call<AndroidJavaObject>("getPackageInfo",packageName, 0);
				AndroidJavaObject appInfo = info.Get<AndroidJavaObject>("applicationInfo");
				AndroidJavaObject progName	= pckm.Call<AndroidJavaObject>("getApplicationLabel", appInfo) ;
				rVal = progName.Call<string>("toString");
			}
			catch(AndroidJavaException e)
			{
				Debug.Log("AndroidJavaException : " + e.Message);
				rVal = string.Empty;
			}
		}
	
		return rVal;
	}
	
	
	/// <summary>
	/// Does nothing while mIsProcessing is set; the coroutine is started by name on the given
	/// behaviour.
	/// </summary>
	public static void ShareApUrl(MonoBehaviour aMonoBehavior) {
		if(!mIsProcessing) {
			aMonoBehavior.StartCoroutine("ShareAppUrlHandler");
		}
	}
	
	/// <summary>
	/// Builds the message with the app label and a store page for this package, sets the guard,
	/// waits for the end of the frame and, outside the editor, sends an ACTION_SEND plain-text
	/// intent before clearing the guard.
	/// </summary>
	public static IEnumerator ShareAppUrlHandler() {
		string subject = "Game for You";
		string body = "Hi! sharing you awesome game "+GetGameName()+". https://play.google.com/store/apps/details?id=" + GetPackageName();
		
		mIsProcessing = true;
		
		yield return new WaitForEndOfFrame();
		
		if(!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
			
			AndroidJavaClass  unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
		
		mIsProcessing = false;
	}
}
