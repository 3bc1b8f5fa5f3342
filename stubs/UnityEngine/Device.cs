// Stand-in for the Android device and the game's native plug-in behind the bridge. Each class
// stands for the Java class its attribute names; what the device shows is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine.Android
{
	/// <summary>The device's settings (DEVICE_PACKAGE, DEVICE_APP_LABEL, DEVICE_VERSION, DEVICE_COUNTRY,
	/// DEVICE_INSTALLED comma-separated, DEVICE_CONNECTED 1 or 0) and the dialogs waiting for an answer.</summary>
	public static class Device
	{
		public static string PackageName, AppLabel, Version, NetworkCountry;
		public static bool Connected;
		public static HashSet<string> Installed;
		internal static AndroidJavaProxy mPendingDialog, mPendingCountryList;

		static Device() { Reset(); }

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		public static void Reset()
		{
			PackageName = Setting("DEVICE_PACKAGE", "com.example.jumpinghillclimb");
			AppLabel = Setting("DEVICE_APP_LABEL", "Jumping Hill Climb");
			Version = Setting("DEVICE_VERSION", "1");
			NetworkCountry = Setting("DEVICE_COUNTRY", "in");
			Connected = Setting("DEVICE_CONNECTED", "1") != "0";
			Installed = new HashSet<string>(Setting("DEVICE_INSTALLED", "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
			mPendingDialog = mPendingCountryList = null;
		}

		public static void Install(string package)
		{
			Installed.Add(package);
			Engine.Print("device: " + package + " installed");
		}

		/// <summary>Answers the alert on screen; false when none is waiting.</summary>
		public static bool AnswerDialog(bool positive)
		{
			AndroidJavaProxy proxy = mPendingDialog;
			if (proxy == null) return false;
			mPendingDialog = null;
			proxy.Invoke(positive ? "positiveButtonClicked" : "negativeButtonClicked");
			return true;
		}

		/// <summary>Picks a country in the list on screen; false when none is shown.</summary>
		public static bool PickCountry(string country)
		{
			AndroidJavaProxy proxy = mPendingCountryList;
			if (proxy == null) return false;
			mPendingCountryList = null;
			proxy.Invoke("selectedCountry", country);
			return true;
		}

		internal static void Show(string what) { Engine.Print("device: " + what); }
	}

	[JavaClass("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		public static Activity currentActivity = new Activity();
	}

	public class Activity
	{
		public string getPackageName() { return Device.PackageName; }
		public PackageManager getPackageManager() { return new PackageManager(); }
		/// <summary>
		/// The runnable runs at once on the calling thread here, whereas Android posts it to the UI
		/// thread.
		/// </summary>
		public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
		/// <summary>
		/// Any name but "phone" gives null here, while Android hands out other system services too.
		/// </summary>
		public object getSystemService(string name) { return name == "phone" ? new TelephonyManager() : null; }

		public void startActivity(Intent intent)
		{
			Device.Show("share sheet (" + intent.mType + "): " + string.Join(" | ", intent.mExtras.Select(kv => kv.Key.Substring(kv.Key.LastIndexOf('.') + 1) + "=" + kv.Value)));
		}
	}

	[JavaClass("android.content.pm.PackageManager")]
	public class PackageManager
	{
		public const int GET_ACTIVITIES = 1;

		/// <summary>
		/// The flags are ignored, and the returned info carries only an empty application info,
		/// whereas Android fills in the package's details.
		/// </summary>
		public PackageInfo getPackageInfo(string packageName, int flags)
		{
			if (packageName != Device.PackageName && !Device.Installed.Contains(packageName))
				throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + packageName);
			return new PackageInfo { applicationInfo = new ApplicationInfo() };
		}

		/// <summary>
		/// The info is ignored here, and the device's own label is always returned, whereas Android
		/// gives the label of the app that info describes.
		/// </summary>
		public JavaString getApplicationLabel(ApplicationInfo info) { return new JavaString(Device.AppLabel); }
	}

	public class PackageInfo
	{
		public ApplicationInfo applicationInfo;
	}

	public class ApplicationInfo { }

	public class JavaString
	{
		readonly string mValue;
		public JavaString(string value) { mValue = value; }
		public string toString() { return mValue; }
	}

	[JavaClass("android.telephony.TelephonyManager")]
	public class TelephonyManager
	{
		// As in Android, no public constructor: the system service hands it out.
		internal TelephonyManager() { }
		public string getNetworkCountryIso() { return Device.NetworkCountry; }
	}

	[JavaClass("android.content.Intent")]
	public class Intent
	{
		public static string ACTION_SEND = "android.intent.action.SEND";
		public static string EXTRA_TITLE = "android.intent.extra.TITLE";
		public static string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
		public static string EXTRA_TEXT = "android.intent.extra.TEXT";
		internal string mType;
		internal List<KeyValuePair<string, string>> mExtras = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// The action is dropped here, unlike Android, which stores it on the intent.
		/// </summary>
		public Intent setAction(string action) { return this; }
		public Intent setType(string type) { mType = type; return this; }
		public Intent putExtra(string key, string value) { mExtras.Add(new KeyValuePair<string, string>(key, value)); return this; }
	}

	/// <summary>The game's native plug-in: messages, dialogs, links, e-mail and XML parsing.</summary>
	[JavaClass("com.outsource.alerthandler.UtilityHandler")]
	public class UtilityHandler
	{
		static string[] sTags = new string[0], sValues = new string[0];

		public static void SetInstance(Activity activity) { }
		public static string getApplicationVersion(Activity activity) { return Device.Version; }
		public static void testInterface(Activity activity, AndroidJavaProxy callback) { }
		public void testInterface1(Activity activity, AndroidJavaProxy callback) { }
		public static void sendEmail(Activity activity) { Device.Show("e-mail composer: feedback on " + Device.AppLabel); }
		public ArrayList GetArrayList() { return new ArrayList(); }
		public string[] GetData1() { return null; }
		public void OpenUrl(Activity activity, string url) { Device.Show("store page: " + url); }
		public void ShowMsg(Activity activity, string msg) { Device.Show("toast: " + msg); }
		public void ShowMsg(Activity activity, string msg, int seconds) { Device.Show("toast (" + seconds + " s): " + msg); }
		public void ShowMsgInLoop(Activity activity, string msg) { Device.Show("toast (repeating): " + msg); }
		public bool IsConnected(Activity activity) { return Device.Connected; }
		public void showProgressBarDialog(Activity activity, string msg) { Device.Show("progress: " + msg); }
		public void cancelProgressBar(Activity activity) { Device.Show("progress closed"); }
		public void showAlertDialog(Activity activity, string button, string title, string msg) { Device.Show("alert: " + title + ": " + msg + " [" + button + "]"); }

		public string[] GetshuffledArray(int count)
		{
			return Enumerable.Range(1, count).Select(i => i.ToString()).OrderBy(_ => Random.sRandom.Next()).ToArray();
		}

		public void FetchXmlAndParse(string url, Activity activity, AndroidJavaProxy callback, bool flag)
		{
			WWW www = new WWW(url);
			if (www.error != null)
				callback.Invoke("failedToLoad");
			else
				FetchXmlAndParseFromString(www.text, activity, callback, flag);
		}

		/// <summary>Every element in document order, root included, each with its own text.</summary>
		public void FetchXmlAndParseFromString(string data, Activity activity, AndroidJavaProxy callback, bool flag)
		{
			XElement[] elements;
			try { elements = XDocument.Parse(data).Root.DescendantsAndSelf().ToArray(); }
			catch (Exception)
			{
				callback.Invoke("failedToLoad");
				return;
			}
			sTags = elements.Select(e => e.Name.LocalName).ToArray();
			sValues = elements.Select(e => string.Concat(e.Nodes().OfType<XText>().Select(t => t.Value)).Trim()).ToArray();
			callback.Invoke("completed");
		}

		public string[] getTagArray() { return sTags; }
		public string[] getValueArray() { return sValues; }
	}

	[JavaClass("com.outsource.utility.AlertDialogHandler")]
	public class AlertDialogHandler
	{
		public void showAlertDialogOneButton(Activity activity, AndroidJavaProxy callback, string button, string title, string msg)
		{
			Device.mPendingDialog = callback;
			Device.Show("alert: " + title + ": " + msg + " [" + button + "]");
		}

		public void showAlertDialogOneButton(Activity activity, AndroidJavaProxy callback, string positive, string negative, string title, string msg)
		{
			Device.mPendingDialog = callback;
			Device.Show("alert: " + title + ": " + msg + " [" + positive + " | " + negative + "]");
		}
	}

	[JavaClass("com.outsource.utility.CoutnryListHandler")]
	public class CoutnryListHandler
	{
		public void showCountryListDialog(Activity activity, AndroidJavaProxy callback)
		{
			Device.mPendingCountryList = callback;
			Device.Show("country list shown");
		}
	}
}
