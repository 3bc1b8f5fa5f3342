using UnityEngine;
using System;
using System.Collections;

 /**
 * This class call xml parsing functionality on android
 * This class will be singleton and one instance is required to call it any where.
 */
    public class XmlParser : MonoBehaviour
  {
    /// <summary>
    /// A separate instance for localization parsing. The ad feed uses mInstance through
    /// GetInstance.
    /// </summary>
    public static XmlParser mInstanceForLangTranslator;
    public delegate void XmlParsingComlete (ArrayList aTagARray, ArrayList aElementArray);
    public delegate void XmlParsingFailed ();

    /// <summary>
    /// notify when parsing is complete
    /// </summary>
    public event XmlParsingComlete mParsingEvent;

    /// <summary>
    /// notify when parsing failed
    /// </summary>
    public event XmlParsingFailed mParsingFailed;

    /// <summary>
    /// Set when either accessor first creates its instance. Both parse methods read it, so one
    /// accessor must run before parsing.
    /// </summary>
    public static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
 
    /// <summary>
    /// reference of singleton object
    /// </summary>
    public static XmlParser mInstance = null;
    private ArrayList GetTagArray ()
		    {
        //create empty array
        ArrayList tempArrayList = new ArrayList ();
 
        //create android class object and call method
        AndroidJavaClass utilityHandlerClass = new AndroidJavaClass ("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject utilityHandler = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
        // Reads the tags the Java helper kept from its last parse. Tags and values come from
        // separate calls and are paired by index.
        AndroidJavaObject javaArray = utilityHandler.Call<AndroidJavaObject> ("getTagArray");
 
        //check valid value
        if (javaArray.GetRawObject ().ToInt32 () != 0) {
 
            //convert array of type string[]
            string[] tempArray = AndroidJNIHelper.ConvertFromJNIArray<string[]> (javaArray.GetRawObject ());
 
            //pupulate to fetch data
            foreach (string element in tempArray) {
                tempArrayList.Add (element);
            }
 
        }
 
        //delete reference
        javaArray.Dispose ();
        utilityHandler.Dispose ();
 
        //dispose context
        utilityHandlerClass.Dispose ();
 
        //return array
        return tempArrayList;
    }
 
    private ArrayList GetValueArray ()
    {
 
        //create empty array
        ArrayList tempArrayList = new ArrayList ();
 
        //create android class object and call method
        AndroidJavaClass utilityHandlerClass = new AndroidJavaClass ("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject utilityHandler = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
        AndroidJavaObject javaArray = utilityHandler.Call<AndroidJavaObject> ("getValueArray");
 
        //check valid value
        if (javaArray.GetRawObject ().ToInt32 () != 0) {
 
            //convert array of type string[]
            string[] tempArray = AndroidJNIHelper.ConvertFromJNIArray<string[]> (javaArray.GetRawObject ());
 
            //pupulate to fetch data
            foreach (string element in tempArray) {
                tempArrayList.Add (element);
            }
 
        }
 
        //delete reference
        javaArray.Dispose ();
        utilityHandler.Dispose ();
 
        //dispose context
        utilityHandlerClass.Dispose ();
 
        //return array
        return tempArrayList;
    }

    /// <summary>
    /// get method of singleton object
    /// </summary>
    public static XmlParser GetInstance ()
    {
        if (object.Equals (mInstance, null)) {
            mInstance = new XmlParser();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
            // Hands the current activity to the Java helper once, when the instance is first
            // created.
            utilityHandler.CallStatic("SetInstance",jo);
        }

        return mInstance;
	 	
	}


			
    public static XmlParser GetInstanceForXmlLocalization ()
    {
        if (object.Equals (mInstanceForLangTranslator, null)) {
            mInstanceForLangTranslator = new XmlParser();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject utilityHandler = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
            utilityHandler.CallStatic("SetInstance",jo);
        }
 
        return mInstanceForLangTranslator;
	 	
	}


    /// <summary>
    /// Parse xml from url
    /// </summary>
    public void startParsing (string aUrl)
    {
     
	 
        AndroidJavaObject utilityHandler = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Parsing runs in Java and reports back through the proxy. At least one handler must be on
        // mParsingEvent first, because completed raises it without a null check.
        utilityHandler.Call ("FetchXmlAndParse", aUrl, jo, new XmlParsingCallback (), false);
       
    }

    /// <summary>
    /// Parse xml
    /// </summary>
    public void startParsingFromData (string aData)
    {
        AndroidJavaObject utilityHandler = new AndroidJavaObject ("com.outsource.alerthandler.UtilityHandler");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Uses the localization callback, so results reach the subscribers of the localization
		// instance.
		utilityHandler.Call ("FetchXmlAndParseFromString",aData, jo, new XmlLocalizationParsingCallback (), false);
       
    
	}

    private class XmlParsingCallback : AndroidJavaProxy
    {
  
        /// <summary>
        /// Java calls completed and failedToLoad by name on this interface proxy, so the method
        /// names must stay as they are.
        /// </summary>
        public XmlParsingCallback () : base ("com.outsource.alerthandler.IXmlParsingCompleted")
        {
			
        }
    
        public void completed ()
        {
            XmlParser.GetInstance ().mParsingEvent (XmlParser.GetInstance().GetTagArray (), XmlParser.GetInstance().GetValueArray ());
        }
 
        public void failedToLoad ()
        {
            if (XmlParser.GetInstance ().mParsingFailed != null)
                XmlParser.GetInstance ().mParsingFailed ();

        }
    }
    private class XmlLocalizationParsingCallback : AndroidJavaProxy
    {
  
        public XmlLocalizationParsingCallback () : base ("com.outsource.alerthandler.IXmlParsingCompleted")
        {
			
        }
    
        public void completed ()
        {
            // GetTagArray and GetValueArray use no instance state, so the instance they are called
            // through does not change the result. GetInstance here creates the default instance if
            // it is missing.
            XmlParser.GetInstanceForXmlLocalization ().mParsingEvent (XmlParser.GetInstance().GetTagArray (), XmlParser.GetInstance().GetValueArray ());
        }
 
        public void failedToLoad ()
        {
             if (XmlParser.GetInstanceForXmlLocalization ().mParsingFailed != null)
                 XmlParser.GetInstanceForXmlLocalization ().mParsingFailed ();
        }
    }

}
