// Stand-in for the ad layer: no ad is shown. The banner only remembers whether it is shown,
// and the start ad goes straight to the scene it names.
using UnityEngine;

public class InitializeAddHandler
{
	public enum AddPosition { Start }

	public static GoogleBanner _GoogleBannerTopAd = new GoogleBanner();
	public static bool mIsApplicationFullVersion = false;
	public static int mBeginingTiming = 0;

	public static void StartSkipFullAdd(AddPosition aPosition, string aSceneName)
	{
		Application.LoadLevel(aSceneName);
	}
}

public class GoogleBanner
{
	public bool IsShowing { get; private set; }

	public void ShowGoogleBannerAdd()
	{
		if (!IsShowing) Engine.Print("banner shown");
		IsShowing = true;
	}

	public void HideGoogleBanner()
	{
		if (IsShowing) Engine.Print("banner hidden");
		IsShowing = false;
	}
}

public class BannerAddImp : MonoBehaviour
{
	public void SetXAndY(bool aShow, int aX, int aY, bool aIsTop)
	{
	}
}

public class AddFullFrame : MonoBehaviour
{
	public bool isSHowingFrameAdd = false;

	public void StopFetchingAdd()
	{
		isSHowingFrameAdd = false;
	}
}
