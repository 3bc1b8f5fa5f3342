/*
 * Fetches text from a URL with WWW on a coroutine run by the MonoBehaviour passed in. It passes
 * the text to up to two listener events, each cleared after it fires on success.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadTextFromServer {

    public event TextureLoaderDelegate _mTextLoaderEvent;
    public event TextureLoaderDelegate _mTextLoaderEvent2;
    public MonoBehaviour mMonoBehaviour;
    private bool mGetFailureCallback = true;


    // Use this for initialization
    void Start()
    {
    }

    public void StartTextLoading(String aUrl, MonoBehaviour aObject)
    {
        mMonoBehaviour = aObject;
        WWW www = new WWW(aUrl);
        aObject.StartCoroutine(WaitForRequest(www));

    }
	public void StartTextLoading(String aUrl, MonoBehaviour aObject,bool aGetFailureCallback)
	{
		// Stays as set here, because the two-argument overload does not reset it. A false from an
		// earlier call therefore still applies.
		mGetFailureCallback = aGetFailureCallback;
		mMonoBehaviour = aObject;
		WWW www = new WWW(aUrl);
		aObject.StartCoroutine(WaitForRequest(www));
		
	}
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            if (_mTextLoaderEvent != null)
            {
                _mTextLoaderEvent(www.text);
                _mTextLoaderEvent = null;
            }
            if (_mTextLoaderEvent2 != null)
            {
                _mTextLoaderEvent2(www.text);
                _mTextLoaderEvent2 = null;
            }
        }
        else
        {
			// On error only _mTextLoaderEvent hears, with the string "exception", and neither
			// event is cleared.
			if(mGetFailureCallback)
				if (_mTextLoaderEvent != null)
            _mTextLoaderEvent("exception");
        }
        www.Dispose();
        mMonoBehaviour.StopCoroutine("WaitForRequest");
    }

    public delegate void TextureLoaderDelegate(String aData);
}
