/*
 * Fetches a list of promotional ads, downloads the chosen ad's image, splits it into two frames
 * and alternates them on a timer inside a rect the caller supplies. Start subscribes to
 * XmlParser's events and requests the list for the device's network country. XmlParsingComplete
 * turns tag and value pairs into ContentObj entries, picks a start index that rotates between runs
 * through PlayerPrefs, and calls loadTexture, which runs DownloadStaticTexture and then
 * CropTexture. StartTimer toggles which frame drawGif shows. Navigation, stopping and clicks all
 * use the static mSelectedIndex, and the frame textures are static too.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;


public class ZneGifLoader : MonoBehaviour
{
    private const string ADS_IMAGE_BASE_URL = "http://www.promo.example/promotion/images/";
    private const string ADS_XML_REQUEST_URL = "http://www.promo.example/promotion/promotion.php";
    private ArrayList mTagArray = new ArrayList();
    private ArrayList mValueArray = new ArrayList();

    ArrayList mTimeFrame1 = new ArrayList();
    ArrayList mTimeFrame2 = new ArrayList();



    static zneGifAnimation _gifAnimation;

    static bool mIsGneGifLoaded;
    static Texture2D _mTextureBanner;

    static Texture2D _mLoadedTexture1;
    static Texture2D _mLoadedTexture2;
    IEnumerator mTimerEnumerator;
    IEnumerator mAdsStatusEnumerator;
    bool _switchImage;
    float mFirstFrameDuration = 0.5f; //0.5f
    float mSecondFrameDuration = 3.0f; //3.0f
    float mActiveFrameChangeDuration = 0.1f;
    /// <summary>
    /// Download state: it starts at 2 before any image has arrived, becomes 0 after a success and 1
    /// while a later download runs; drawGif shows the progress overlay only once it has left 2.
    /// </summary>
    int mIsTexuterLoaded = 2; //0 means we have the texture
    Rect _mRectDefault;
    static int mCounter;

    static int mSelectedIndex;
    private Texture2D[] mProgressBar = new Texture2D[2];
    Texture2D mProcessingTexure;
    /// <summary>
    /// Set true by the arrow handlers while their download is pending and cleared when the download
    /// ends, whether it succeeds or fails; while true, arrows are ignored and the timer ticks at
    /// the progress-bar rate.
    /// </summary>
    bool _mIsTextureLoaded;

    bool mProgressFlip;

    bool mIsRectLoaded;
    Rect mProgressBarRect;
    int mProgressBarIndex;

    float mTimerForProgressBar = 0.3f;

    List<ContentObj> mAdsDetailsArray = new List<ContentObj>();

    private static bool mIsOnLaunch = true;

    /// <summary>
    /// One ad entry; an entry is complete once its FrameTime2 tag is read.
    /// </summary>
    private class ContentObj
    {
        public string mImageUrl;
        public string mClickUrl;
        public float mFrame1Duration;
        public float mFrame2Duration;

    }

    static Dictionary<string, int> cp;


    // Use this for initialization
    void Start()
    {
        // Keeps the loader, its coroutines and its downloaded frames alive across scene loads.
        DontDestroyOnLoad(gameObject);

        // The timer's first wait uses the first frame's duration, matching _switchImage starting
        // false.
        mActiveFrameChangeDuration = mFirstFrameDuration;
        mTimerEnumerator = StartTimer();
        mAdsStatusEnumerator = ReadSeverAdsId();
        if (!AlertHandlerPlugin.GetInstance().IsConnected())
        {
            InitializeAddHandler.mBeginingTiming = 1;
        }
        
        StartCoroutine(mAdsStatusEnumerator);

        StartCoroutine(mTimerEnumerator);

        XmlParser.GetInstance().mParsingEvent += XmlParsingComplete;
        XmlParser.GetInstance().mParsingFailed += XmlParsingFailed;
        string countryCode = string.Empty;
        // Reads the network country from the Android telephony service; any failure leaves the
        // code empty and the request still goes out with an empty ccode.
        try
        {
            AndroidJavaObject tm = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
            countryCode = tm.Call<string>("getNetworkCountryIso");
        }
        catch (System.Exception)
        {
        }

        XmlParser.GetInstance().startParsing(ADS_XML_REQUEST_URL + "?ccode="+countryCode);


        mProgressBar[0] = Resources.Load("AdsPopupModule/progress1") as Texture2D;
        mProgressBar[1] = Resources.Load("AdsPopupModule/progress2") as Texture2D;
       
        // A 10 by 10 black texture drawn under the progress images while an arrow-driven download
        // is pending.
        mProcessingTexure = new Texture2D(10, 10);
        for (int y = 0; y < 10; ++y)
        {
            for (int x = 0; x < 10; ++x)
            {
                mProcessingTexure.SetPixel(x, y, Color.black);
            }
        }
        mProcessingTexure.Apply();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void XmlParsingFailed()
    {
     
    }

    private void XmlParsingComplete(ArrayList aTagArray, ArrayList aValueArray)
    {
        // Any exception, such as a value list shorter than the tag list or a non-string element,
        // stops processing before any entry is added.
        try
        {
            ContentObj tempContentObj = new ContentObj();
            List<ContentObj> tempContentList = new List<ContentObj>();
            // Tags and values are read in parallel by index; ImgUrl, ClickUrl and FrameTime1 fill
            // the current entry and FrameTime2 closes it, so an entry with no FrameTime2 tag is
            // dropped. Unparsable frame times fall back to 0.5 seconds.
            for (int i = 0; i < aTagArray.Count; i++)
            {
                string tag = (string)aTagArray[i];
                
                switch (tag)
                {
                    case "ImgUrl":
                        tempContentObj.mImageUrl = (string)aValueArray[i];
                        break;
                    case "ClickUrl":
                        tempContentObj.mClickUrl = (string)aValueArray[i];
                        break;
                    case "FrameTime1":
                        tempContentObj.mFrame1Duration = GetFloat((string)aValueArray[i], 0.5f);
                        break;
                    case "FrameTime2":
                        tempContentObj.mFrame2Duration = GetFloat((string)aValueArray[i], 0.5f);
                        // Ads whose ClickUrl names a package already installed on the device are
                        // left out.
                        if (!ElnonorUtilityAndroid.IsPackageInstalled(tempContentObj.mClickUrl))
                        {
                            tempContentList.Add(tempContentObj);
                        }
                        tempContentObj = new ContentObj();
                        break;
                }
            }

            if (tempContentList.Count > 0)
            {
                // The starting ad rotates across runs: the first run stores 0, later runs take the
                // stored index plus one and wrap at the list size; with 3 ads and a stored 2,
                // index 3 wraps to 0.
                if (PlayerPrefs.GetInt("lastScene", -1) == -1)
                {
                    mSelectedIndex = 0;
                    PlayerPrefs.SetInt("lastScene", 0);
                }
                else
                {
                    mSelectedIndex = PlayerPrefs.GetInt("lastScene", 0);
                    mSelectedIndex++;
                    if (mSelectedIndex >= tempContentList.Count)
                    {
                        mSelectedIndex = 0;
                    }
                    PlayerPrefs.SetInt("lastScene", mSelectedIndex);
                }
                // Entries are appended to whatever mAdsDetailsArray already holds.
                for (int i = 0; i < tempContentList.Count; i++)
                {
                    mAdsDetailsArray.Add(tempContentList[i]);
                }
                
                loadTexture();
            }
        }
        catch (System.Exception)
        {
        }
    }
    IEnumerator ReadSeverAdsId()
    {
        // Start a download of the given URL
        string version = null;
        string mPackage = ElnonorUtilityAndroid.GetPackageName().Trim();
        version = AlertHandlerPlugin.GetInstance().getApplicationVersionCode();
        // Asks the ad server for the ad visibility status of this package and version.
        WWW www = new WWW("http://www.adserver.example/adsserver/get_ads_visibility_status.php?urlversion="+1+"&p=" + mPackage + "&v=" + version);
          
        // wait until the download is done
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            string str = www.text.Trim();
            
			// Only a one-character reply counts after trimming: "4" sets mBeginingTiming to 1 and
			// "3" marks the application as full version; other replies and download errors change
			// nothing.
			if(str.Contains("4") && str.Length<2){
				InitializeAddHandler.mBeginingTiming = 1;
			}
            else if (str.Contains("3") && str.Length<2)
            {
                InitializeAddHandler.mIsApplicationFullVersion = true;
            }
		}
        StopCoroutine(mAdsStatusEnumerator);
    }


    void loadTexture()
    {
        try
        {
            // Builds the image URL from the selected entry; an index outside the list throws here,
            // and the catch clears _mIsTextureLoaded without starting a download.
            WWW www = new WWW(ADS_IMAGE_BASE_URL + mAdsDetailsArray[mSelectedIndex].mImageUrl);

            StartCoroutine(DownloadStaticTexture(www));
        }
        catch (System.Exception)
        {
            _mIsTextureLoaded = false;
        }
    }
    void CropTexture()
    {
        try
        {

            // Only banners wider than 300 pixels are split into two half-width textures; narrower
            // ones leave both frame textures as they were, so drawGif keeps showing the earlier
            // frames or the default.
            if (_mTextureBanner.width > 300)
            {
                int width = _mTextureBanner.width / 2;
                int height = _mTextureBanner.height;

                _mLoadedTexture1 = new Texture2D(width, height);
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                    {
                        // The first frame takes the banner's left half, column for column.
                        _mLoadedTexture1.SetPixel(x, y, _mTextureBanner.GetPixel(x, y));
                    }
                _mLoadedTexture2 = new Texture2D(width, height);
                for (int k = width; k < _mTextureBanner.width; k++)
                    for (int j = 0; j < height; j++)
                    {
                        _mLoadedTexture2.SetPixel(k, j, _mTextureBanner.GetPixel(k, j));
                    }

                _mLoadedTexture2.Apply();
                _mLoadedTexture1.Apply();
            }

        }
        catch (System.Exception)
        {
        }
    }

    IEnumerator DownloadStaticTexture(WWW www)
    {
        _mTextureBanner = null;
        // Moves to the in-progress state only after a first image has arrived.
        if (mIsTexuterLoaded != 2)
            mIsTexuterLoaded = 1; //0 means we have the texture
        yield return www;
        try
        {
            if (www.error == null)
            {
                Texture2D BannerTexture = new Texture2D(1, 1);
                www.LoadImageIntoTexture(BannerTexture);
                _mTextureBanner = BannerTexture;
                CropTexture();
                // The selected entry's frame durations take effect from the timer's next toggle,
                // since the wait already running keeps its old length.
                mFirstFrameDuration = mAdsDetailsArray[mSelectedIndex].mFrame1Duration;
                mSecondFrameDuration = mAdsDetailsArray[mSelectedIndex].mFrame2Duration;
                mIsTexuterLoaded = 0;
                _mIsTextureLoaded = false;
            }
            else
            {
                _mIsTextureLoaded = false;
            }
        }
        catch
        {
            _mIsTextureLoaded = false;
        }

        StopCoroutine("DownloadStaticTexture");
    }

    float GetFloat(string stringValue, float defaultValue)
    {
        // Returns the parsed value, or defaultValue when the string is not a valid float.
        float frame = defaultValue;
        if (!float.TryParse(stringValue, out frame))
        {
            frame = defaultValue;
        }
        return frame;
    }

    int GetInt(string stringValue, int defaultValue)
    {
        int frame = defaultValue;
        int.TryParse(stringValue, out frame);
        return frame;
    }
    public void drawGif(Rect aRect, Texture2D aDefualtTexture)
    {
        try
        {
            _mRectDefault = aRect;
            // The progress rect is a ScaleX(75) square centered in the first aRect only; later
            // calls with another rect do not move it.
            if (!mIsRectLoaded)
            {
                mIsRectLoaded = true;
                mProgressBarRect = new Rect(aRect.x + (aRect.width - AlertHandlerPlugin.ScaleX(75)) / 2, aRect.y + (aRect.height - AlertHandlerPlugin.ScaleX(75)) / 2, AlertHandlerPlugin.ScaleX(75), AlertHandlerPlugin.ScaleX(75));
            }
            // Draw priority: the progress overlay while an arrow download is pending after a first
            // image, then the frame chosen by _switchImage, then the caller's default texture when
            // that frame is missing.
            if (_mIsTextureLoaded && mIsTexuterLoaded != 2)
            {
                GUI.DrawTexture(aRect, mProcessingTexure);
                GUI.DrawTexture(mProgressBarRect, mProgressBar[mProgressBarIndex]);
            }
            else if (_mLoadedTexture1 != null && !_switchImage)
            {
                GUI.DrawTexture(aRect, _mLoadedTexture1);
            }
            else if (_mLoadedTexture2 != null && _switchImage)
            {
                GUI.DrawTexture(aRect, _mLoadedTexture2);
            }
            else
            {
                GUI.DrawTexture(aRect, aDefualtTexture);
            }
        }
        catch (System.Exception)
        {
        }

    }

    public bool IsGifLoaded()
    {
        return mIsGneGifLoaded;
    }

    public void startTimerAgain()
    {
        // Restarts the same enumerator object, so the loop continues from its saved state rather
        // than from the beginning.
        StartCoroutine(mTimerEnumerator);
    }
    IEnumerator StartTimer()
    {
        while (true)
        {
            // Normal ticks wait the active frame's duration; while a navigation download is
            // pending, ticks come every 0.3 seconds to animate the progress bar.
            if (!_mIsTextureLoaded)
            {
                yield return new WaitForSeconds(mActiveFrameChangeDuration);
            }
            else
            {

                yield return new WaitForSeconds(mTimerForProgressBar);

            }
            mProgressBarIndex = (mProgressFlip) ? 1 : 0;
            mProgressFlip = !mProgressFlip;
            // With 0.5 and 3.0 second frames, the first frame shows for 0.5 seconds and the second
            // for 3.0, a 3.5-second cycle.
            if (!_switchImage)
            {
                mActiveFrameChangeDuration = mSecondFrameDuration;
                _switchImage = true;
            }
            else
            {
                mActiveFrameChangeDuration = mFirstFrameDuration;
                _switchImage = false;
            }

        }

    }

    public void StopElnonorGifLoader()
    {
        try
        {
            // Pauses the frame timer, moves to the next ad, wrapping after the last, and starts
            // downloading that ad's image.
            StopCoroutine(mTimerEnumerator);
            if (mSelectedIndex == mAdsDetailsArray.Count - 1)
            {
                mSelectedIndex = 0;
            }
            else
            {
                mSelectedIndex++;
            }
            loadTexture();
        }
        catch (System.Exception)
        {

        }
    }

    public Rect GetAdsRect()
    {
        return _mRectDefault;
    }

    public void leftButtonPressed()
    {
        if (_mIsTextureLoaded)
        {
            return;
        }
        _mIsTextureLoaded = true;
        // Steps back with wrap-around: with 3 ads, index 0 goes to 2.
        if (mSelectedIndex == 0)
        {
            mSelectedIndex = mAdsDetailsArray.Count - 1;
        }
        else
        {
            mSelectedIndex--;
        }
        loadTexture();
    }

    public void rightButtonPressed()
    {
        if (_mIsTextureLoaded)
        {
            return;
        }
        _mIsTextureLoaded = true;
        if (mSelectedIndex == mAdsDetailsArray.Count - 1)
        {
            mSelectedIndex = 0;
        }
        else
        {
            mSelectedIndex++;
        }
        loadTexture();
    }

    public bool IsShowLeftRightButton()
    {
        // Arrows are shown only when two or more ads are listed.
        int mCount = 0;
        try
        {
            mCount = mAdsDetailsArray.Count;
        }
        catch (System.Exception)
        {
           
        }
        if (mCount == 0 || mCount == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void HandleAdsClick()
    {
        // With no ads, the click opens a fixed promotion page instead of an entry's ClickUrl.
        if (mAdsDetailsArray.Count == 0)
        {

            AlertHandlerPlugin.GetInstance().OpenUrl("http://www.promo.example");
        }
        else
        {

            AlertHandlerPlugin.GetInstance().OpenUrl(mAdsDetailsArray[mSelectedIndex].mClickUrl);
        }
    }

}
