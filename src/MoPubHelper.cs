/// <summary>
/// Static wrapper over the MoPub plug-in; the ad unit ids are picked once at boot by the device's
/// orientation (landscape means tablet) and used by every later call.
/// </summary>
public static class MoPubHelper {
	public static string bannerAdId = Constant.MOPUB_BAN_PHONE_ID;
	public static string interstitialAdId = Constant.MOPUB_INTERSTITIAL_PHONE_ID;

	public static void initAdsId(bool isLandscape) {
		if (isLandscape) {
			bannerAdId = Constant.MOPUB_BAN_TABLET_ID;
			interstitialAdId = Constant.MOPUB_INTERSTITIAL_TABLET_ID;
		} else {
			bannerAdId = Constant.MOPUB_BAN_PHONE_ID;
			interstitialAdId = Constant.MOPUB_INTERSTITIAL_PHONE_ID;
		}
	}

	public static void reportApplicationOpen() {
		MoPubManager.reportApplicationOpen();
	}

	public static void hideBanner() {
		MoPubManager.hideBanner(bannerAdId);
	}

	/// <summary>
	/// The callback runs once the interstitial has loaded; null when nothing waits for it.
	/// </summary>
	public static void requestInterstitial(System.Action callback) {
		MoPubManager.requestInterstitial(interstitialAdId, callback);
	}
}
