/**
	Load all App settings from remote service
*/
using UnityEngine;
using Parse;

public class Init : MonoBehaviour
{

	/// <summary>
	/// Diagonal in pixels divided by dots per inch; a 1080 by 1920 screen at 480 dpi gives about
	/// 2203 / 480 ≈ 4.59 inches.
	/// </summary>
	private float ScreenInch ()
	{
		float width = Screen.width * Screen.width;
		float height = Screen.height * Screen.height;
		float diagonalPixels = width + height;
		diagonalPixels = Mathf.Sqrt (diagonalPixels);        
		
		float inches = diagonalPixels / Screen.dpi;

		return inches;
	}

	void Awake ()
	{		
		// Platform scale and frame settings are applied in Awake, before any Start runs.
		initScaleView ();
		setMobileSettings ();		
	}

	// Use this for initialization
	void Start ()
	{	
		PlayIntroMovie ();

		initRemoteConfig ();

		initAppTrackers ();		
		Application.LoadLevel ("HomeScreen");
	}

	void PlayIntroMovie ()
	{
		Handheld.PlayFullScreenMovie ("introMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}

	void initRemoteConfig ()
	{
		// The cached local config is loaded first, then a fresh copy is requested from Parse Cloud
		// Code.
		RemoteConfigHelper.setLocalPath ();
		RemoteConfigHelper.LoadFromLocalFile ();					
		RemoteConfigHelper.requestSettingOnParseCloudCode ();
	}

	void initScaleView ()
	{
		// Sprite scale follows screen width: 1400 or more uses 4x, 480 to 1399 uses 2x, and
		// anything smaller uses 1x.
		if (Screen.width >= 1400) {
			tk2dSystem.CurrentPlatform = "4x";
		} else if (Screen.width >= 480) {
			tk2dSystem.CurrentPlatform = "2x";
		} else {
			tk2dSystem.CurrentPlatform = "1x";
		}	

		MoPubManager moPub = GameObject.Find ("MoPubManager").GetComponent<MoPubManager> ();
		bool isLandscape;
		// If the orientation query throws, portrait ad IDs are used.
		try {
			isLandscape = (moPub.GetDeviceDefaultOrientation () == MoPubManager.LANDSCAPE);
		} catch (System.Exception) {
			isLandscape = false;
		}		
		MoPubHelper.initAdsId (isLandscape);
	}

	void setMobileSettings ()
	{
		// 30 frames per second, with the screen kept awake.
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}

	void initAppTrackers ()
	{
		MoPubHelper.reportApplicationOpen ();
		ParseAnalytics.TrackAppOpenedAsync ();
	}

	
}
