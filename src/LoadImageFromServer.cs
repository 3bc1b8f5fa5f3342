/*
 * Downloads one image with WWW on a coroutine borrowed from the MonoBehaviour passed in, then
 * hands the resulting texture to _mTextureLoaderEvent.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadImageFromServer {

    public event ImageLoaderDelegate _mTextureLoaderEvent;
    public Vector2 mSizeOfImage;
    private MonoBehaviour mMonoBehaviour;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void LoadImage(String aUrl, MonoBehaviour aObject,Vector2 aDimentionOfImage)
    {
        try
        {
            mMonoBehaviour = aObject;
            // Kept in a field and read only when the download ends. A second LoadImage call before
            // then changes the size used for the first.
            mSizeOfImage = aDimentionOfImage;
            WWW www = new WWW(aUrl);
            aObject.StartCoroutine(DownloadStaticTexture(www));
        }catch(Exception e)
        {
            
        }
    }


    IEnumerator DownloadStaticTexture(WWW www)
    {
        Texture2D te=null;
       
        yield return www;
        try
        {
            
            if (www.error == null)
            {

                 te = new Texture2D((int)mSizeOfImage.x, (int)mSizeOfImage.y, TextureFormat.ARGB32, false);
                www.LoadImageIntoTexture(te);
            }
        }catch
        {

        }
        /// call in exception also
        if (_mTextureLoaderEvent != null)
        {
            // Listeners get null when the request failed or loading threw. The event is then
            // cleared, so each subscription is called at most once.
            _mTextureLoaderEvent(te);
            _mTextureLoaderEvent = null;
        }

        www.Dispose();
        mMonoBehaviour.StopCoroutine("DownloadStaticTexture");
    }

    public delegate void ImageLoaderDelegate(Texture2D aData);
}
