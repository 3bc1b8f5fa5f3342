/*
 * Reads the device's network country code through Android's telephony service, builds a query URL
 * from that code and the game name with spaces turned into underscores, and starts a coroutine to
 * download it. When the download succeeds, SplitURL breaks the reply on "#" and checks each entry
 * against the installed packages. It keeps the entries that are not installed in a shared static
 * list. If that list ends up empty, the static isUnlockVisible flag is cleared, so readers of the
 * flag see the result only after the download finishes. Exceptions are swallowed, which leaves the
 * defaults in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckUnlockVisibility : MonoBehaviour
{
	const string BASE_URL_TO_GET_PACKAGES = "http://promo.example/app_content_v2/promotion/promotion.php";

	private string mFilterPackage;
	private int mURL_Length = 1;
	
	private string[] mTempPackage = new string[1];
	private string AppName = "Air Traffic Rsuh 2";
	private string CountryCode = "in";
	
	/// <summary>
	/// Static and starts true, and this class only ever sets it to false, so once cleared it stays
	/// cleared for the rest of the run.
	/// </summary>
	public static bool isUnlockVisible = true;
	private static List<string> mPackage = new List<string> ();

	void Start ()
	{
		try {
			AndroidJavaObject mTelephoneManager = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity").Call<AndroidJavaObject> ("getSystemService", "phone");
			CountryCode = mTelephoneManager.Call<string> ("getNetworkCountryIso");
			
			AppName = ElnonorUtilityAndroid.GetGameName ();
			AppName = AppName.Replace (" ", "_");
			
			string url_String = BASE_URL_TO_GET_PACKAGES
			+ "?countryCode=" + CountryCode
			+ "&platform=" + "android"
			+ "&unity=1"
			+ "&appName=" + AppName
			+ "&v=2";
			
			Debug.Log (url_String);
			
			WWW mWWW = new WWW (url_String);
		
			StartCoroutine (FatchPackageName (mWWW));
		} catch (System.Exception) {
		}
	}
	
	IEnumerator FatchPackageName (WWW www)
	{
		yield return www;
		try {
			if (www.error == null) {
				string result = www.text;
				Debug.Log ("WWW Ok!: " + www.text);
				SplitURL (result);
			} else {
				Debug.Log ("WWW Error: hello " + www.error);
			}
		} catch {
		}
	}

	private void SplitURL (string result)
	{
		try {
			string[] mString_Array = { "#" };
			
			string[] _Packages = result.Split (mString_Array, System.StringSplitOptions.RemoveEmptyEntries);
			
			mURL_Length = _Packages.Length;
			mTempPackage = new string[mURL_Length];
			
			for (int i = 0; i < mTempPackage.Length; i++)
				mTempPackage [i] = _Packages [i].Trim ();
			
			// Clearing first keeps a second reply from adding to the entries of an earlier one.
			mPackage.Clear ();
			
			for (int i = 0; i < mTempPackage.Length; i++) {
				// An entry such as "a_b" is checked as package "b", the second
				// underscore-separated piece. If the split yields fewer than two pieces, the index
				// throws and the outer catch ends the whole pass before the flag check.
				if (mTempPackage [i].Contains ("_")) {
					string[] mSeparator = { "_" };
					string[] _Splits = mTempPackage [i].Split (mSeparator, System.StringSplitOptions.RemoveEmptyEntries);
		
					mFilterPackage = _Splits [1].Trim ();
				} else {
					mFilterPackage = mTempPackage [i];
				}
			
				if (!ElnonorUtilityAndroid.IsPackageInstalled (mFilterPackage)) {
					// The whole trimmed entry is stored, not only the package name that was
					// checked.
					mPackage.Add (mTempPackage [i]);
				}
			}
		
			// An empty reply also lands here, because no entries means no kept packages.
			if (mPackage.Count == 0) {
				isUnlockVisible = false;
				
			}
		} catch (System.Exception) {
		}
	}
	
	void Update ()
	{
	}

	void OnGUI ()
	{
	}
}
