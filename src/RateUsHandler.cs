/*
 * Shows a rate-us canvas that is held in a static GameObject, gated by two PlayerPrefs values: a
 * status flag and a run counter. CanShowRateUsDialog makes the decision and raises the counter
 * once per process. showRateUsDialog then either activates the canvas or reports an immediate exit
 * to listeners of the static event. HandleRateUsDialog maps each button id to hiding the canvas,
 * notifying listeners and, for ratings or feedback, clearing the status flag and asking the plugin
 * to open email or the store page. Start must run first, because every other method dereferences
 * the static canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class RateUsHandler : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs int key: an unset value reads as 1, which allows the dialog, and any star rating
    /// or feedback writes 0, which blocks it from then on.
    /// </summary>
    private const string RATE_US_DIALOG_PREFEB = "rate_us_status";
    /// <summary>
    /// PlayerPrefs int key for a counter whose default is 1; CanShowRateUsDialog raises it once per
    /// process, and the dialog may show only when the stored value is even.
    /// </summary>
    private const string RATE_US_SHOW_COUNTER_PREFEB = "rate_us_counter";

    /// <summary>
    /// Static, so the counter is raised only once per process, however many instances exist or
    /// calls are made.
    /// </summary>
    public static bool mIsRateUsShown = false;
    /*
     * Declaring static varibales.
     */ 
    public static GameObject mRateUsHandler = null;
	public static event ERateUsDialogEventDelegate mRateUsDialogExitEventHandler;

	/// <summary>
	/// Values 1 to 5 match the star buttons, and the rest follow as 6, 7 and 8. HandleRateUsDialog
	/// receives them as ints and has no case for EDialogExit, so that value does nothing there.
	/// </summary>
	public enum ERateUsHandler
	{
		EStar1=1,
		EStar2=2,
		EStar3=3,
		EStar4=4,
		EStar5=5,
		EFeedack,
		ERemindMeLater,
		EDialogExit
	}

	public enum ERateUsDialogEvents
	{
		EDialogExit=0,
		EDialogStarted	
	}
	public delegate void handleRateUsDelegates(ERateUsHandler	aEventId);
	public delegate void ERateUsDialogEventDelegate(ERateUsDialogEvents	aEvent);


    void Start()
    {
        // Only the first instance looks up the canvas by name; later instances reuse the static
        // reference.
        if (mRateUsHandler == null)
        {
            mRateUsHandler = GameObject.Find("RateUsCanvas");
        }
        mRateUsHandler.SetActive(false);
    }

    public void showRateUsDialog()
    {
        // When the dialog is suppressed, listeners still get EDialogExit, so the caller's flow
        // continues as if the user had dismissed it.
        if (!CanShowRateUsDialog())
        {
            if (mRateUsDialogExitEventHandler != null)
            {
                mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
            }
            return;
        }
        mRateUsHandler.SetActive(true);
        if (mRateUsDialogExitEventHandler != null)
        {
            mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogStarted);
        }
    }

    public static RateUsHandler GetInstance()
    {
        return mRateUsHandler.GetComponentInChildren<RateUsHandler>();
    }

    public void HandleRateUsDialog(int aEventId)
    {
		switch (aEventId) {
		// Ratings 1 to 3 hide the dialog, disable future prompts and open the feedback email
		// instead of the store.
		case (int)ERateUsHandler.EStar1:
		case (int)ERateUsHandler.EStar2:
		case (int)ERateUsHandler.EStar3:
			mRateUsHandler.SetActive(false);
			if (mRateUsDialogExitEventHandler != null) {
				mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
			}
			PlayerPrefs.SetInt (RATE_US_DIALOG_PREFEB, 0);
			AlertHandlerPlugin.GetInstance().sendEmail();
			break;
		// Ratings 4 and 5 open the store entry for this app's package name.
		case (int)ERateUsHandler.EStar4:
        case (int)ERateUsHandler.EStar5:
			mRateUsHandler.SetActive(false);
			if (mRateUsDialogExitEventHandler != null) {
				mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
			}
			PlayerPrefs.SetInt (RATE_US_DIALOG_PREFEB, 0);
            AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
			break;
		case (int)ERateUsHandler.EFeedack:
			PlayerPrefs.SetInt (RATE_US_DIALOG_PREFEB, 0);
			if (mRateUsDialogExitEventHandler != null) {
				mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
			}
			mRateUsHandler.SetActive(false);
			AlertHandlerPlugin.GetInstance().sendEmail();
			break;
		// Remind-later leaves the status flag untouched, so the dialog can appear again on a later
		// run whose counter is even.
		case (int)ERateUsHandler.ERemindMeLater:
			if (mRateUsDialogExitEventHandler != null) {
				mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
			}
			mRateUsHandler.SetActive(false);
			break;
		}
    }


    // Update is called once per frame
    void Update()
    {
        // The check uses this component's own GameObject, so Escape is ignored while it is
        // inactive.
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.activeSelf)
        {
            StartCoroutine(handleBackButton());
        }
    }

    IEnumerator handleBackButton()
    {
        yield return new WaitForSeconds(0.5f);
        mRateUsHandler.SetActive(false);
		if (mRateUsDialogExitEventHandler  != null)  {
			mRateUsDialogExitEventHandler(ERateUsDialogEvents.EDialogExit);
		}
    }

    /// <summary>
    /// Returns true only when it actually hid the canvas; it returns false if the canvas is missing
    /// or already hidden.
    /// </summary>
    public bool DeactivateDialogIfActive()
    {
        if (mRateUsHandler != null) {
            if (mRateUsHandler.activeSelf)
            {
                mRateUsHandler.SetActive(false);
                return true;
            }
            return false;
        }
        return false;
    } 

    public bool CanShowRateUsDialog()
    {
        bool isCurShow;
        // The decision reads the counter before this call raises it. Example: on the first run the
        // default is 1, which is odd, so the result is false and 2 is stored. On the next run 2 is
        // even, so the result is true if the status is still 1.
        if (PlayerPrefs.GetInt(RATE_US_DIALOG_PREFEB, 1) == 1 && PlayerPrefs.GetInt(RATE_US_SHOW_COUNTER_PREFEB, 1) % 2 == 0)
        {
            isCurShow = true;
        }
        else
        {
            isCurShow = false;
        }
        // Later calls in the same process return the same answer and do not touch the counter.
        if (!mIsRateUsShown)
        {
            mIsRateUsShown = true;
            int rateUsShownCounter = PlayerPrefs.GetInt(RATE_US_SHOW_COUNTER_PREFEB, 1);
            ++rateUsShownCounter;
            PlayerPrefs.SetInt(RATE_US_SHOW_COUNTER_PREFEB, rateUsShownCounter);
        }
        return isCurShow;
    }
}
