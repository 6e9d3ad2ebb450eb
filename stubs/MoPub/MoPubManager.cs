// Stand-in for the MoPub ads plug-in for Unity: the manager component, recording ad requests and
// shows; no ads.
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour {
	public const int PORTRAIT = 1;
	public const int LANDSCAPE = 2;

	// Set by the host: the device's default orientation.
	public static int DeviceOrientation = PORTRAIT;
	// What was asked, in order: "open", "hideBanner:ID", "requestInterstitial:ID", "showInterstitial".
	public static List<string> Requests = new List<string>();

	public static void Reset() {
		DeviceOrientation = PORTRAIT;
		Requests.Clear();
	}

	public int GetDeviceDefaultOrientation() {
		return DeviceOrientation;
	}

	public static void reportApplicationOpen() {
		Requests.Add("open");
	}

	public static void hideBanner(string adUnitId) {
		Requests.Add("hideBanner:" + adUnitId);
	}

	public static bool canLoadInterstitial() {
		return true;
	}

	public static void requestInterstitial(string adUnitId, System.Action onLoaded) {
		Requests.Add("requestInterstitial:" + adUnitId);
		if (onLoaded != null) {
			onLoaded();
		}
	}

	public static void showInterstitial() {
		Requests.Add("showInterstitial");
	}
}
