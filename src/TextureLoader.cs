/*
 * Loads a promotional banner texture in a GameObject that persists across scene loads. The first
 * Start subscribes to XmlParser and parses the promo list; every Start also requests a status text
 * whose reply can mark the app as full version. XmlParsingComplete keeps only entries whose
 * package is not installed and takes the starting index from a persisted counter. loadTexture then
 * downloads base URL + entry + ".png" into mLoadedTexture and raises mTextureLoadEvent.
 * reloadTexture moves to the next entry and saves the index; OpenUrlOnClick opens the current
 * entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class TextureLoader : MonoBehaviour {
	
	public delegate void TextureLoaded(Texture2D aTexture);
	public event TextureLoaded mTextureLoadEvent;
	private string[]  mPromoAdsName = new string[10];
	private const string ADS_IMAGE_BASE_URL="http://www.promo-content.example/app_content_v4/promotion/appsdialog/LargeAdsPromo/";

    public Texture2D mLoadedTexture = null;
	private System.Collections.ArrayList mClickUrl;
	private int mIndexOfAds;
	/// <summary>
	/// Static flags make parsing and list building happen once per process, even when Start runs
	/// again on another instance.
	/// </summary>
	public static bool mIsExecuteStart=false;
	public static bool mIsExecuteComplete=false;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
		if (!mIsExecuteStart) {
			mLoadedTexture=null;
			XmlParser.GetInstance().mParsingEvent+=new XmlParser.XmlParsingComlete(XmlParsingComplete);
			XmlParser.GetInstance().mParsingFailed+=new XmlParser.XmlParsingFailed(XmlParsingFailed);
			XmlParser.GetInstance().startParsing("http://www.promo-content.example/app_content_v4/promotion/appsdialog/LargeAdsPromo/getPromoDetails.xml");
			mIsExecuteStart=true;
		}
        LoadTextFromServer loadText = new LoadTextFromServer();
        loadText._mTextLoaderEvent2 += new LoadTextFromServer.TextureLoaderDelegate(getGameStatus);
        loadText.StartTextLoading("http://www.game-services.example/adsserver/get_ads_visibility_status.php?urlversion=1&p=" + AlertHandlerPlugin.GetInstance().GetPackageName() + "&v=" + AlertHandlerPlugin.GetInstance().getApplicationVersionCode(), this);       
    }

    /// <summary>
    /// Any reply containing "3" sets the full-version flag; nothing in this class clears it.
    /// </summary>
    public void getGameStatus(string aData)
    {
        if (aData.Contains("3"))
        {
            InitializeAddHandler.mIsApplicationFullVersion = true;
        }
    }
	

	void Update () 
	{
	
	}
	
	public void XmlParsingComplete(System.Collections.ArrayList aTagArray,System.Collections.ArrayList aValueArray)
	{
        try
        {
            if (!mIsExecuteComplete)
            {
                mClickUrl = new System.Collections.ArrayList();
                for (int i = 0; i < aValueArray.Count; i++)
                {
                    if (!IsPackageInstalled((string)aValueArray[i]))
                    {
                        mClickUrl.Add(aValueArray[i]);
                    }
                }
                // Example: with 4 uninstalled entries, a stored counter of 2 selects index 2, and
                // a counter of 4 or more wraps to 0. Only reloadTexture writes this counter.
                int countAdsCounter = PlayerPrefs.GetInt("elnonor_ads_counter", 0);
                if (countAdsCounter >= mClickUrl.Count)
                {
                    countAdsCounter = 0;
                    mIndexOfAds = 0;
                }
                else
                {
                    mIndexOfAds = countAdsCounter;
                }
                loadTexture();
                mIsExecuteComplete = true;
            }
        }
        catch (Exception)
        {        
        }
	}

    public void XmlParsingFailed()
    {
    }
	
	public Texture2D GetElnonorAdvertisemetTexture()
	{
		return mLoadedTexture;
	}
	
	public void OpenUrlOnClick()
	{
		string url= string.Empty;
		try
		{
			// Falls back to a fixed package id when no texture has loaded or the list lookup
			// throws, for example when the list is empty or was never built.
			url=(string)mClickUrl[mIndexOfAds];
			if(mLoadedTexture==null)
			{
				url="com.meltevo.pickapencil";
			}    
		}
		catch(Exception)
		{
			url="com.meltevo.pickapencil";
		}
        OpenUrl(url);
    }
	
	private bool IsPackageInstalled(string aPackageId)
	{
		return AlertHandlerPlugin.GetInstance().IsPackageInstalled(aPackageId);
	}
	
	private void OpenUrl(string url)
	{
		AlertHandlerPlugin.GetInstance().OpenUrl(url);
	}
	
	public void loadTexture()
	{
        try
        {
            // With an empty list nothing is downloaded, and mLoadedTexture stays null.
            if (mClickUrl.Count > 0)
            {
                WWW www = new WWW(ADS_IMAGE_BASE_URL + mClickUrl[mIndexOfAds] + ".png");
                StartCoroutine(DownloadStaticTexture(www));
            }
        }
		catch(Exception)
		{        
		}
	}
	
	public void reloadTexture()
	{
		try
		{
			// Clears every subscriber, so callers must subscribe again after a reload. Example:
			// with 3 entries, index 2 becomes 3 and wraps to 0, and 0 is saved.
			mTextureLoadEvent=null;
			mIndexOfAds++;
			mLoadedTexture=null;
			if(mIndexOfAds>=mClickUrl.Count)
			{
				mIndexOfAds=0;
			}
			PlayerPrefs.SetInt("elnonor_ads_counter", mIndexOfAds);
			loadTexture();
		}
		catch(Exception)
		{        
		}
	}
	
	IEnumerator DownloadStaticTexture(WWW www)
	{
	   	// Cleared before waiting, so GetElnonorAdvertisemetTexture returns null while a download
	   	// is in progress.
	   	mLoadedTexture=null;
		yield return www;
		try{
			if (www.error == null)
			{   	
				// 400x344 is only the initial size, because LoadImageIntoTexture resizes the
				// texture to the downloaded image.
				Texture2D BannerTexture = new Texture2D(400,344,TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(BannerTexture);
				mLoadedTexture = BannerTexture;  
			} 
		}catch{
			mLoadedTexture=null;
		}
		// Subscribers are notified only when a texture actually loaded.
		if(mTextureLoadEvent!=null && mLoadedTexture!=null){
			mTextureLoadEvent(mLoadedTexture);
		}
		StopCoroutine("DownloadStaticTexture");
	}
}
