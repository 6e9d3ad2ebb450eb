using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests {
	[Fact]
	public void BootLoadsHomeWithPlatformAdsAndFirstStart() {
		Scenes.Reset();
		Screen.width = 1440;
		MoPubManager.DeviceOrientation = MoPubManager.LANDSCAPE;
		Scenes.Boot();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Equal("4x", tk2dSystem.CurrentPlatform);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Contains("introMovie.mp4", Handheld.PlayedMovies);
		Assert.Equal(1, Parse.ParseAnalytics.AppOpens);
		Assert.Equal(Constant.MOPUB_BAN_TABLET_ID, MoPubHelper.bannerAdId);
		Assert.Contains("open", MoPubManager.Requests);
		Assert.Equal(5, UserData.instance.LifeCount);
		Assert.True(File.Exists(Application.persistentDataPath + "/User.xml"));
		Assert.Empty(Debug.Exceptions);
	}
}
