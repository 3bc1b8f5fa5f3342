/*
 * Shows native Android alert dialogs through Unity's Java bridge and passes the pressed button to
 * C# listeners. Callers take the lazily created singleton from getInstance, subscribe to
 * _mDialogEvent, then call a show method. Each show call gets the current activity from
 * UnityPlayer, creates a Java AlertDialogHandler and hands it a new callback proxy. When a button
 * is pressed, the proxy raises the event on the singleton with true or false.
 */
using UnityEngine;

	public class ElnonorDialogHandler 
	{
		public event dialogHandler _mDialogEvent;
		 public static AndroidJavaClass jc= null;
		 public static ElnonorDialogHandler mInstance;
	 
		public static ElnonorDialogHandler  getInstance()
		{
			  if(mInstance == null)
			  {
			  mInstance  = new ElnonorDialogHandler();
			  }
			  
			  return mInstance;
		}


		 /// <summary>
		 /// The Java side calls these methods by name, so they must keep the interface's method
		 /// names. They always notify the getInstance singleton, so listeners on any other instance
		 /// of this class hear nothing.
		 /// </summary>
		 private class ElnonorDialogHandlerCallback : AndroidJavaProxy
		 {
				public ElnonorDialogHandlerCallback() : base("com.outsource.utility.IAlertDialogCallback")
				{
				}
				
				public void positiveButtonClicked()
				{
					// Nothing is told when nothing has subscribed to _mDialogEvent.
					if(getInstance()._mDialogEvent != null)
						getInstance()._mDialogEvent(true);
				}
				
				public void negativeButtonClicked()
				{
					if(getInstance()._mDialogEvent != null)
						getInstance()._mDialogEvent(false);
				}
					
		 }


		 
		 public void showAlertDialogOneButton(string aButtonTitle,string aTitle,string aMsg)
		 {
		 
		 	jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject dialogHander = new AndroidJavaObject("com.outsource.utility.AlertDialogHandler");
		 	AndroidJavaObject currentActivity = jc.GetStatic< AndroidJavaObject >("currentActivity");
		 	dialogHander.Call("showAlertDialogOneButton",currentActivity,new ElnonorDialogHandlerCallback(),aButtonTitle,aTitle,aMsg);
		
		 
		 }
		 
		 public void showAlertDialogTwoButton(string aPositiveTitle,string aNegativeTitle,string aMsgTitle,string aMsg)
		 {
		 		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject dialogHander = new AndroidJavaObject("com.outsource.utility.AlertDialogHandler");
		 	AndroidJavaObject currentActivity = jc.GetStatic< AndroidJavaObject >("currentActivity");
		 	dialogHander.Call("showAlertDialogOneButton",currentActivity,new ElnonorDialogHandlerCallback(),aPositiveTitle,aNegativeTitle,aMsgTitle,aMsg);
		 }
		 
		/// <summary>
		/// Listeners receive true for the positive button and false for the negative one.
		/// </summary>
		public delegate void dialogHandler(bool aPositiveOrNegative);
	
	}
