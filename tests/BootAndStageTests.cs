/*
 * xUnit checks that drive the game through Scenes and Host: one boots to the home screen and
 * checks the level, asset platform, frame rate, movie, analytics, banner, lives and save file it
 * leaves; the others build stage pieces by hand, step them with Host frames and simulated mouse
 * input, and assert positions, colours, texts, scales and meshes. Every test begins with
 * Scenes.Reset.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests {
	[Fact]
	public void BootLoadsHomeWithPlatformAdsAndFirstStart() {
		Scenes.Reset();
		// A 1440-wide landscape screen is the case the asserts below tie to the 4x asset platform
		// and the tablet banner id.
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

public class StagePieceTests {
	/// <summary>
	/// Makes a fresh GameObject named for the piece and returns the component added to it; the
	/// caller adds any further components.
	/// </summary>
	static T Piece<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// The stage's moving pieces run on their own over a few seconds of frames.
	/// </summary>
	[Fact]
	public void StagePiecesMoveFadeAndCountOverFrames() {
		Scenes.Reset();
		Scenes.Managers();
		GameObject cam = Scenes.MainCamera();
		ShineScript shine = Piece<ShineScript>("Shine");
		shine.ShineSpeed = 30f;
		GameObject weedParent = new GameObject("WeedRoot");
		TumbleWeedScript weed = Scenes.Add<TumbleWeedScript>("Weed", weedParent);
		weed.gameObject.AddComponent<StageAmbSounds>().soundPath = "FX/Decor_Hibou";
		weed.WindForce = 2f;
		tk2dSprite faded = Piece<tk2dSprite>("Faded");
		faded.gameObject.AddComponent<FadeIn>();
		TimerScript timer = Piece<tk2dTextMesh>("Timer").gameObject.AddComponent<TimerScript>();
		Shake shake = Piece<Shake>("Shaker");
		GameObject shaken = new GameObject("ShakenCamera");
		shaken.transform.position = new Vector3(4, 2, -10);
		CamShake camShake = shaken.AddComponent<CamShake>();
		GameObject bird = new GameObject("Bird");
		bird.AddComponent<tk2dSprite>();
		bird.AddComponent<StageAmbSounds>().soundPath = "FX/Decor_Hibou";
		tk2dSpriteAnimator birdAnim = bird.AddComponent<tk2dSpriteAnimator>();
		birdAnim.DefaultClipName = "BirdBlueIdle";
		birdAnim.playAutomatically = true;
		bird.AddComponent<BirdsScript>();
		GameObject dustObject = Piece<tk2dSprite>("Dust").gameObject;
		dustObject.AddComponent<tk2dSpriteAnimator>();
		DustScript dust = dustObject.AddComponent<DustScript>();
		dust.WindForce = 1f;
		TrailScript trail = Piece<TrailRenderer>("Trail").gameObject.AddComponent<TrailScript>();
		tk2dSprite balloon = Piece<tk2dSprite>("Balloon");
		balloon.gameObject.AddComponent<BalloonColorScript>();

		// localEulerAngles wraps into 0 to 360, so a turn either way after 31 frames at ShineSpeed
		// 30 lands in 1 to 359.
		Host.Frames(31);
		Assert.InRange(shine.transform.localEulerAngles.z, 1f, 359f);
		shake.ShakeCamera();
		camShake.ShakeCamera();
		// One frame after both shakes start: Shake has left the origin, while CamShake keeps its
		// camera within 0.2 to the right of its starting x of 4.
		Host.Frame();
		Assert.NotEqual(Vector3.zero, shake.transform.position);
		Assert.InRange(shaken.transform.position.x, 4f, 4.2f);
		// Holds the left button at the right screen edge, halfway up; the expected trail x, 5
		// times width over height, is that edge for a view 5 units either side of centre.
		Input.mousePosition = new Vector3(Screen.width, Screen.height / 2, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Assert.True(trail.GetComponent<TrailRenderer>().enabled);
		Assert.Equal(5f * Screen.width / Screen.height, trail.transform.position.x, 3);
		Input.SetMouseButton(0, false);
		Assert.True(Host.RunUntil(() => bird.transform.position.x > 1f, 900));
		Assert.True(Host.RunUntil(() => weedParent.transform.position.x > 0f, 400));
		Assert.True(Host.RunUntil(() => dust.GetComponent<MeshRenderer>().enabled, 300));

		Assert.Equal(Vector3.zero, shake.transform.position);
		Assert.InRange(faded.color.a, 0.9f, 1f);
		// The MM:SS pattern plus the not-00:00 check show the timer both formats and counts; after
		// Reset and one frame it must read 00:00.
		Assert.Matches(@"^\d\d:\d\d$", timer.GetComponent<tk2dTextMesh>().text);
		Assert.NotEqual("00:00", timer.GetComponent<tk2dTextMesh>().text);
		timer.Reset();
		Host.Frame();
		Assert.Equal("00:00", timer.GetComponent<tk2dTextMesh>().text);
		// tk2dBaseSprite starts white, so any other colour means BalloonColorScript set one.
		Assert.NotEqual(Color.white, balloon.color);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The async loader holds the scene back for half a second, then lets it load.
	/// </summary>
	[Fact]
	public void AsyncLoaderActivatesTheSceneAfterItsDelay() {
		Scenes.Reset();
		Scenes.Managers();
		Piece<AsyncLoaderScript>("Loader").LoadLevelAsync("Congrats");
		// Ten frames in, no level is loaded yet; within 20 more the Congrats scene must be active.
		Host.Frames(10);
		Assert.Null(Application.loadedLevelName);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Congrats", 20));
	}

	/// <summary>
	/// Height over width picks the 16:9, 3:2 or 4:3 offset and scale.
	/// </summary>
	[Theory]
	[InlineData(1080, 1920, 3f)]
	[InlineData(640, 960, 2f)]
	[InlineData(768, 1024, 1f)]
	public void DeviceScalerPicksTheScreenRatio(int width, int height, float scale) {
		// Height over width: 1920/1080 ≈ 1.78 picks 16:9 and scale 3, 960/640 = 1.5 picks 3:2 and
		// scale 2, 1024/768 ≈ 1.33 picks 4:3 and scale 1.
		Scenes.Reset();
		Screen.width = width;
		Screen.height = height;
		GameObject go = new GameObject("Scaled");
		Host.Build(() => {
			DeviceScaler scaler = go.AddComponent<DeviceScaler>();
			scaler.Scale169 = 3f;
			scaler.Scale32 = 2f;
			scaler.Scale43 = 1f;
			scaler.Offset169 = new Vector2(0, 169);
			scaler.Offset32 = new Vector2(0, 32);
			scaler.Offset43 = new Vector2(0, 43);
		});
		Assert.Equal(scale, go.transform.localScale.x);
		// (int)scale - 1 maps 1, 2, 3 to 43, 32, 169, the y offsets set for 4:3, 3:2 and 16:9, so
		// the anchor offset must match the chosen ratio.
		Assert.Equal(new[] { 43f, 32f, 169f }[(int)scale - 1], go.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y);
	}

	/// <summary>
	/// A sprite fits the camera's height, or its width when asked, and the banner mesh grows by line.
	/// </summary>
	[Fact]
	public void SpriteScalerAndBannerFitTheCamera() {
		Scenes.Reset();
		Scenes.MainCamera();
		SpriteScaler high = Piece<SpriteRenderer>("High").gameObject.AddComponent<SpriteScaler>();
		SpriteScaler wide = Piece<SpriteRenderer>("Wide").gameObject.AddComponent<SpriteScaler>();
		wide.fitHeight = false;
		wide.fitWidth = true;
		BannerMesh banner = Piece<MeshFilter>("Banner").gameObject.AddComponent<BannerMesh>();
		// For two lines the asserts expect 8 vertices and 18 triangle indices, six triangles, a
		// height of 50 and a y of -0.3; the sprites fit a view 10 units high.
		Host.Frame();
		banner.initWithLineCount(2);
		Assert.Equal(10f, high.transform.localScale.y, 3);
		Assert.Equal(10f * Screen.width / Screen.height, wide.transform.localScale.x, 3);
		Mesh mesh = banner.GetComponent<MeshFilter>().mesh;
		Assert.Equal(8, mesh.vertexCount);
		Assert.Equal(18, mesh.triangles.Length);
		Assert.Equal(50f, banner.bannerHeight);
		Assert.Equal(-0.3f, banner.transform.localPosition.y, 3);
	}
}
