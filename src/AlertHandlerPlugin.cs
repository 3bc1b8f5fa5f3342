/*
 * A bridge from the Unity game to an Android helper class and to the current Android activity, for
 * toasts, dialogs, a progress bar, email, URL opening, connectivity checks, string arrays,
 * sharing, package lookups and a debounced back event. GetInstance builds the shared instance and
 * caches the activity in the static field jo, and it registers that activity with the helper. Most
 * instance methods pass jo to the helper, so GetInstance must run before them. Each call creates a
 * new helper object instead of keeping one. The static dialog flag and the two Scale methods are
 * used by the rate-us popup.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class AlertHandlerPlugin : MonoBehaviour {
    /// <summary>
    /// The current activity. It is assigned only in GetInstance and passed as the context argument
    /// to most helper calls.
    /// </summary>
    private static AndroidJavaObject jo;
    private string mClickUrl;
    public delegate void DialogOpenedDelegate(bool aStatus);
    public delegate void ScreenBackEvent();
    /// <summary>
    /// A static event, so it is shared by all instances. generateEvent raises it.
    /// </summary>
    public static event DialogOpenedDelegate _mRateUsDialogEvent;
    public event ScreenBackEvent _BackEvent;

    public static AndroidJavaClass jc = null;
    public static AlertHandlerPlugin mSingltonInstance = null;

    /// <summary>
    /// Set and read through SetDialogStatus and IsAppShowingDialog. The rate-us popup uses it to
    /// decide whether to draw and take input.
    /// </summary>
    private static bool mIsAppShowingDialog = false;
    /// <summary>
    /// Debounce flag for notifyBackEvent. It stays true from the first back press until backEvent
    /// finishes its half-second wait.
    /// </summary>
    public static bool mBackEventStatus = false;


    /// <summary>
    /// Coroutine started by notifyBackEvent. After 0.5 s it clears the debounce flag, so a later
    /// press is accepted again, then shows a "Back event" toast and raises _BackEvent.
    /// </summary>
    public IEnumerator backEvent() {
        yield return new WaitForSeconds(0.5f);
        mBackEventStatus = false;
        GetInstance().showMsg("Back event");

        _BackEvent();
    }

    /// <summary>
    /// Back presses that arrive while a previous one is still waiting are ignored. The caller
    /// supplies a MonoBehaviour to run the coroutine, because GetInstance creates this instance
    /// with new and it is not attached to a GameObject.
    /// </summary>
    public void notifyBackEvent(MonoBehaviour aGameObject) {
        if (mBackEventStatus) {
            return;
        }
        mBackEventStatus = true;
        aGameObject.StartCoroutine(backEvent());
    }

    public AlertHandlerPlugin() {
    }

    public static void SetDialogStatus(bool aStatus) {
        mIsAppShowingDialog = aStatus;
    }

    public static bool IsAppShowingDialog() {
        return mIsAppShowingDialog;
    }

    public void generateEvent(bool aStatus) {
        _mRateUsDialogEvent(aStatus);
    }

    /// <summary>
    /// Returns whatever the helper's GetArrayList call gives back, converted by the JNI bridge to
    /// an ArrayList.
    /// </summary>
    public ArrayList GetArrayList1() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        return utilityHandler.Call<ArrayList>("GetArrayList");
    }

    /// <summary>
    /// Looks up the activity itself instead of using jo, so it does not depend on GetInstance
    /// having run.
    /// </summary>
    public string getApplicationVersionCode() {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        return utilityHandler.CallStatic<string>("getApplicationVersion", currentActivity);
    }


    /// <summary>
    /// Passes a proxy that implements the helper's text-reader callback interface, so the Java side
    /// can call back into C#.
    /// </summary>
    public void showInterface() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.CallStatic("testInterface", jo, new HttpTextReaderCallback());
    }

    public void showInterface1() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("testInterface1", jo, new arraycallback1());
    }

    public void sendEmail() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.CallStatic("sendEmail", jo);
    }


    /// <summary>
    /// Lazy singleton. Only the first call caches the UnityPlayer class and the current activity in
    /// jc and jo and calls the helper's SetInstance with that activity. Later calls return the
    /// stored instance unchanged.
    /// </summary>
    public static AlertHandlerPlugin GetInstance() {
        // object.Equals, as a MonoBehaviour made with new compares equal to null.
        if (object.Equals(mSingltonInstance, null)) {
            mSingltonInstance = new AlertHandlerPlugin();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
            utilityHandler.CallStatic("SetInstance", jo);
        }
        return mSingltonInstance;
    }


    /// <summary>
    /// Calls the helper's GetData1 and copies the returned Java string array into a new ArrayList,
    /// one element per string, keeping the order.
    /// </summary>
    public ArrayList GetArray() {
        ArrayList arrayList = new ArrayList();
        AndroidJavaClass utilityHandlerClass = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");

        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        AndroidJavaObject javaArray = utilityHandler.Call<AndroidJavaObject>("GetData1");

        // A null native result, or a zero raw JNI reference, gives an empty list.
        if (javaArray != null && javaArray.GetRawObject() != IntPtr.Zero) {
            string[] stringArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(javaArray.GetRawObject());
            foreach (string strValue in stringArray) {
                arrayList.Add(strValue);
			}
        }
        // The Java array reference is released even when it had no raw object. The ArrayList keeps
        // only the copied C# strings.
        if (javaArray != null) {
            javaArray.Dispose();
        }
        utilityHandlerClass.Dispose();
        return arrayList;
    }

    /// <summary>
    /// Every occurrence of "mmitand" in the argument becomes "&amp;". The URL is stored in
    /// mClickUrl because the runnable posted to the activity's UI thread takes no arguments and
    /// reads that field when it runs.
    /// </summary>
    public void OpenUrl(string aUrl) {
		aUrl = aUrl.Replace("mmitand", "&");
        mClickUrl = aUrl;
        jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThread));
    }

    /// <summary>
    /// Runs on the Android UI thread and sends the URL most recently stored by OpenUrl to the
    /// helper.
    /// </summary>
    private void runOnUiThread() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("OpenUrl", jo, mClickUrl);
    }

    public void showMsg(string aMsg) {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("ShowMsg", jo, aMsg);
    }

    /// <summary>
    /// Same as the one-argument overload, but also passes a duration to the helper.
    /// </summary>
    public void showMsg(string aMsg, int aTimeInSec) {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("ShowMsg", jo, aMsg, aTimeInSec);
    }

    public void showMsgInLoop(string aMsg) {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("ShowMsgInLoop", jo, aMsg);
    }

    public bool IsConnected() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        return utilityHandler.Call<bool>("IsConnected", jo);
    }

    /// <summary>
    /// Maps an x coordinate from a 480-wide layout to the current screen width. For example, x =
    /// 240 on a 1080-pixel screen gives 1080 × 50 / 100 = 540.
    /// </summary>
    public static float ScaleX(float x) {
        return Screen.width * ((x * 100.0f) / 480.0f) / 100.0f;
    }

    /// <summary>
    /// Maps a y coordinate from an 800-tall layout to the current screen height. For example, y =
    /// 97 on a 1600-pixel screen gives 194.
    /// </summary>
    public static float ScaleY(float y) {
        return Screen.height * ((y * 100.0f) / 800.0f) / 100.0f;
    }

    /// <summary>
    /// Works the same way as GetArray, but asks the helper's GetshuffledArray for aTotalElements
    /// strings.
    /// </summary>
    public ArrayList GetShuffledArray(int aTotalElements) {
        ArrayList arrayList = new ArrayList();
        AndroidJavaClass utilityHandlerClass = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");

        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        AndroidJavaObject javaArray = utilityHandler.Call<AndroidJavaObject>("GetshuffledArray", aTotalElements);


        if (javaArray != null && javaArray.GetRawObject() != IntPtr.Zero) {
            string[] stringArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(javaArray.GetRawObject());
            foreach (string strValue in stringArray) {
                arrayList.Add(strValue);
			}
        }
        if (javaArray != null) {
            javaArray.Dispose();
        }
        utilityHandlerClass.Dispose();
        return arrayList;
    }

    /// <summary>
    /// Overwrites the static jc with a fresh UnityPlayer class. getPackageInfo throws when the
    /// package is not installed, and the catch turns any exception into false. A null activity also
    /// gives false.
    /// </summary>
    public bool IsPackageInstalled(string aPackageName) {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity != null) {
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            int GET_ACTIVITIES = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_ACTIVITIES");
            try {
                packageManager.Call<AndroidJavaObject>("getPackageInfo", aPackageName, GET_ACTIVITIES);
                return true;
            }
            catch {
                return false;
            }
        }
        else{
            return false;
        }
    }


    public void shareApp(MonoBehaviour aGameObject) {
        aGameObject.StartCoroutine(ShareAppUrlHandler());
    }

    /// <summary>
    /// Waits for the end of the frame and then, only outside the editor, starts an ACTION_SEND
    /// text/plain intent. The intent carries a chooser title, a subject, and a body that holds the
    /// game name and a store link built from the package name.
    /// </summary>
    public IEnumerator ShareAppUrlHandler() {
        string subject = "Game for You";
        string body = "Hi! sharing you awesome game " + ElnonorUtilityAndroid.GetGameName() + ". https://play.google.com/store/apps/details?id=" + ElnonorUtilityAndroid.GetPackageName();

        yield return new WaitForEndOfFrame();
        if (!Application.isEditor) {

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);

        }
    }

    /// <summary>
    /// Returns "Not Set" when there is no activity or when getPackageName throws an
    /// AndroidJavaException, which is logged.
    /// </summary>
    public string GetPackageName() {
        string apkName = "Not Set";
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        if (currentActivity != null) {
            try {
                apkName = currentActivity.Call<string>("getPackageName");
            }
            catch (AndroidJavaException ex) {
                Debug.Log("AndroidJavaException : " + ex.Message);
            }
        }
        return apkName;
    }

    public void showProgressBarDialog(string aMsg) {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("showProgressBarDialog", jo, aMsg);
    }

    public void cancelProgressBar() {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("cancelProgressBar", jo);
    }

    public void showAlertDialog(string aButtonTitle, string aTitle, string aMsg) {
        AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        utilityHandler.Call("showAlertDialog", jo, aButtonTitle, aTitle, aMsg);
    }

    /// <summary>
    /// An AndroidJavaProxy that implements the named Java interface. Java calls to dataReceived or
    /// failedToReceiveData are routed to these C# methods.
    /// </summary>
    private class HttpTextReaderCallback : AndroidJavaProxy {
        public HttpTextReaderCallback() : base("com.outsource.alerthandler.IHttpTextReaderCallback") {}

        public void dataReceived(String aData){
        }

        public void failedToReceiveData() {
        }
    }

    private class arraycallback : AndroidJavaProxy {
        public arraycallback() : base("com.outsource.alerthandler$callback") { }

        public void result(string[] arg0) {
        }
    }

    /// <summary>
    /// A proxy for the callback3 interface, passed by showInterface1. It has two result overloads,
    /// so a call with either a string or an object argument finds a match.
    /// </summary>
    private class arraycallback1 : AndroidJavaProxy {
        public arraycallback1() : base("com.outsource.alerthandler.callback3") { }

        public void result(string str) {
        }

        public void result(AndroidJavaObject str) {
        }
    }
}
