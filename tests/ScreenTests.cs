/*
 * Drives the game's screens end to end under xunit. Each test calls Scenes.Reset, then either
 * boots to the home screen, with a User.xml written first if asked, or builds only the managers.
 * It then presses buttons, moves the mouse and runs frames through Host, and asserts on scene
 * names, labels, camera x, audio sources and the request lists of the Facebook and MoPub doubles.
 * Tests that clear Host.SceneLoaded after Managers change scenes without building their objects,
 * so they check only which scene GameManager picks. All tests share the game's statics, which the
 * assembly-wide setting keeps from running in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using i18n;
using UnityEngine;
using Xunit;

public class ScreenTests {
	/// <summary>
	/// Camera x of the settings panel. Ten percent of it is 1.536, the distance the swipe data show
	/// as the switching point.
	/// </summary>
	const float Shift = -15.36f;

	/// <summary>
	/// Saved progress (when games > 0), the boot, and the home screen's first frame.
	/// </summary>
	static HomeScript Home(int highScore = 0, int games = 0) {
		// User.xml is written only when games > 0, so Home() with no arguments boots with no saved
		// file. lifeCount is 5 in every saved file.
		if (games > 0) {
			using (FileStream stream = File.Create(Application.persistentDataPath + "/User.xml")) {
				new XmlSerializer(typeof(UserFormatData)).Serialize(stream, new UserFormatData { highScore = highScore, lifeCount = 5, nbGamePlayed = games });
			}
		}
		Scenes.Boot();
		Host.Frame();
		return GameObject.Find("Home").GetComponent<HomeScript>();
	}

	static float CamX() { return Camera.main.transform.position.x; }

	static AudioSource Source(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

	/// <summary>
	/// Press, move and release across three frames, all at y 960, the middle of the screen height
	/// Reset sets. Only x changes, in screen pixels.
	/// </summary>
	static void Drag(float fromX, float toX) {
		Input.mousePosition = new Vector3(fromX, 960, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.mousePosition = new Vector3(toX, 960, 0);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Frame();
	}

	/// <summary>
	/// Finds the one open dialog by its clone name and calls its handler directly with null. It
	/// then runs a frame so the dialog's closing and its effects are visible to the caller's
	/// asserts.
	/// </summary>
	static void Dialog(bool confirm) {
		ConfirmScript dialog = GameObject.Find("ConfirmPrefab(Clone)").GetComponent<ConfirmScript>();
		if (confirm) {
			dialog.ConfirmPressed(null);
		} else {
			dialog.CancelPressed(null);
		}
		Host.Frame();
	}

	/// <summary>
	/// True only for Level1, Level2 or Level3. The null check comes first because Regex.IsMatch
	/// throws ArgumentNullException on null input.
	/// </summary>
	static bool Stage() { return Application.loadedLevelName != null && System.Text.RegularExpressions.Regex.IsMatch(Application.loadedLevelName, "^Level[123]$"); }

	/// <summary>
	/// Counts only objects whose name is exactly name plus (Clone).
	/// </summary>
	static int Clones(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)"); }

	/// <summary>
	/// Best score, main theme, Settings and swipe slide the camera, Facebook at three seconds, Share, Play.
	/// </summary>
	[Fact]
	public void HomeShowsBestScoreSlidesToSettingsAndPlaysAStage() {
		Scenes.Reset();
		HomeScript home = Home(12, 3);
		float started = Time.time;
		Assert.Equal("High score: 12", home.ScoreLabel.text);
		Assert.True(Source("Music").isPlaying);
		Assert.Equal("Evdevex_Clapas_track", Source("Music").clip.name);
		// Init must not be requested within the first 85 frames, and ActivateApp must come within
		// 10 more. At the 30 frames per second that the best score test's 8 * 30 assumes, that is
		// about 2.8 to 3.2 s; the time check narrows it to 3 s within 0.05.
		Assert.False(Host.RunUntil(() => FB.Requests.Contains("Init"), 85));
		Assert.True(Host.RunUntil(() => FB.Requests.Contains("ActivateApp"), 10));
		Assert.InRange(Time.time - started, 2.95f, 3.05f);

		home.Settings();
		// A 600 px drag to the right moves the camera to Shift, and the same drag to the left
		// brings it back to 0, as Settings and BackToHome do.
		Assert.True(Host.RunUntil(() => CamX() == Shift, 60));
		home.settings.BackToHome();
		Assert.True(Host.RunUntil(() => CamX() == 0f, 60));
		Drag(200, 800);
		Assert.True(Host.RunUntil(() => CamX() == Shift, 60));
		Drag(800, 200);
		Assert.True(Host.RunUntil(() => CamX() == 0f, 60));

		home.Share();
		Assert.Contains("Feed:http://www.game-site.example|" + "share_app_name".__(), FB.Requests);

		// Play is called twice, yet the game count goes from 3 to 4 only once.
		home.Play();
		home.Play();
		Assert.True(Host.RunUntil(Stage, 3));
		Assert.Equal(4, UserData.instance.nbGamePlayed);
		// Starting a stage from home requests no interstitial.
		Assert.DoesNotContain("showInterstitial", MoPubManager.Requests);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The first game goes through the tutorial without counting a game; Facebook already activated is only
	/// loaded.
	/// </summary>
	[Fact]
	public void FirstPlayOpensTheTutorialAndActivatedFacebookOnlyLoads() {
		Scenes.Reset();
		Home().Play();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Tutorial", 3));
		Assert.Equal(0, UserData.instance.nbGamePlayed);

		Scenes.Reset();
		Home(0, 2);
		// Set after the boot but before the call due at about 3 s; 95 frames pass that point.
		UserData.instance.FbAppActivated = true;
		Host.Frames(95);
		Assert.Contains("Init", FB.Requests);
		Assert.DoesNotContain("ActivateApp", FB.Requests);
	}

	[Fact]
	public void LockIncentiveHidesHomeAndOpensThePopup() {
		Scenes.Reset();
		Home(12, 3);
		// Set after the boot, so it is the reload of HomeScreen that reads this incentive. The
		// assert below needs a showcase IncentiveScript, although Home builds its own with
		// ShowCase false.
		RemoteConfigHelper.Incentives = new System.Collections.Generic.List<Incentive> {
			new Incentive { id = "LOCK", description = "Update the game", lifetime = -2, execCountByVersion = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>>() }
		};
		Application.LoadLevel("HomeScreen");
		Host.Frames(3);
		Assert.Null(GameObject.Find("GUI_HOME"));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<IncentiveScript>(), i => i.ShowCase);
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// After a drag the camera goes to the nearer panel: past 10% of the shift it switches, short of it it snaps
	/// back; a press over the scroll view does not drag.
	/// </summary>
	[Theory]
	[InlineData(false, 200, 450, -1.302f, 0f)]
	[InlineData(false, 200, 550, -1.823f, Shift)]
	[InlineData(false, 800, 200, 0f, 0f)]
	[InlineData(true, 800, 550, -14.058f, Shift)]
	[InlineData(true, 800, 450, -13.537f, 0f)]
	public void SwipeSnapsToTheNearerPanel(bool fromSettings, float fromX, float toX, float heldX, float endX) {
		Scenes.Reset();
		HomeScript home = Home(12, 3);
		if (fromSettings) {
			home.Settings();
			Assert.True(Host.RunUntil(() => CamX() == Shift, 60));
		}
		Input.mousePosition = new Vector3(fromX, 960, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.mousePosition = new Vector3(toX, 960, 0);
		Host.Frame();
		// heldX is checked before release, to 2 decimal places. A 250 px drag moves the camera
		// 1.302 units and 350 px moves it 1.823, about 0.00521 per pixel, the camera moving left
		// as the mouse moves right.
		Assert.Equal(heldX, CamX(), 2);
		Input.SetMouseButton(0, false);
		// 1.302 is under 1.536 and snaps back, while 1.823 is over it and switches, from either
		// panel. From home, 800 to 200 pulls toward no panel and holds at 0.
		Assert.True(Host.RunUntil(() => CamX() == endX && !home.shifting, 60));
	}

	/// <summary>
	/// A press that starts on the settings scroll view leaves the camera where it is; the next press
	/// elsewhere swipes again.
	/// </summary>
	[Fact]
	public void PressOnTheScrollViewDoesNotSwipe() {
		Scenes.Reset();
		HomeScript home = Home(12, 3);
		// Moved onto the screen, so the press at x 270 starts on it and the later press at x 400
		// does not.
		GameObject.Find("ScrollItem").transform.position = new Vector3(-1.5f, 0, 0);
		Drag(270, 800);
		Host.Frames(30);
		Assert.Equal(0f, CamX());
		Assert.False(home.shifting);
		Drag(400, 1000);
		Assert.True(Host.RunUntil(() => CamX() == Shift, 60));
	}

	/// <summary>
	/// Music and sound toggles kept in PlayerPrefs, reset behind a confirm dialog, rate, contact, invite.
	/// </summary>
	[Fact]
	public void SettingsToggleResetRateContactInvite() {
		Scenes.Reset();
		GUISettings settings = Home(12, 3).settings;
		// With both settings starting on, Music turns off both music and sound in PlayerPrefs;
		// Sound then turns sound back on by itself.
		settings.Music();
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		settings.Sound();
		Assert.Equal(1, PlayerPrefs.GetInt("sound", 0));
		Assert.False(UserData.instance.MusicON);
		// Reloading home checks that the music toggle reads the kept setting.
		Application.LoadLevel("HomeScreen");
		Host.Frames(2);
		Assert.False(GameObject.Find("MUSIC_BTN").GetComponent<tk2dUIToggleButton>().IsOn);

		HomeScript home = GameObject.Find("Home").GetComponent<HomeScript>();
		settings = home.settings;
		GameObject.Find("ScrollItem").transform.position = new Vector3(-1.5f, 0, 0);
		Drag(270, 270);
		settings.InitGame();
		Host.Frame();
		Assert.Equal("Your progress will be lost.", GameObject.Find("ConfirmPrefab(Clone)").GetComponentInChildren<TextMesh>().text);
		// While the dialog is open the home screen's scrolling is off, so the 500 px drag below
		// leaves the camera at 0.
		Assert.False(home.ScrollEnabled);
		Drag(100, 600);
		Host.Frames(30);
		Assert.Equal(0f, CamX());
		Dialog(false);
		Assert.Null(GameObject.Find("ConfirmPrefab(Clone)"));
		// Cancel keeps the high score of 12. Confirming later resets it to 0, updates the label
		// and turns scrolling back on.
		Assert.Equal(12, UserData.instance.HighScore);
		settings.InitGame();
		Host.Frame();
		Dialog(true);
		Assert.Null(GameObject.Find("ConfirmPrefab(Clone)"));
		Assert.Equal(0, UserData.instance.HighScore);
		Assert.Equal("High score: 0", home.ScoreLabel.text);
		Assert.True(home.ScrollEnabled);

		settings.Note();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.evdevex.kiwiclapas", Application.OpenedURLs.Last());
		settings.Contact();
		string mail = Application.OpenedURLs.Last();
		// The link is checked escaped: it has no + in its raw form, and once decoded the subject
		// ends in ANDROID. The body ends with lines for the language Reset sets and SystemInfo's
		// OS and model.
		Assert.StartsWith("mailto:contact%40support.example?subject=", mail);
		Assert.DoesNotContain("+", mail);
		Assert.Contains(" ANDROID&body=", Uri.UnescapeDataString(mail));
		Assert.EndsWith("\nv1.1-n:k#2\nl:English\ns:" + SystemInfo.operatingSystem + "\nm:" + SystemInfo.deviceModel + "\n", Uri.UnescapeDataString(mail));
		settings.Invite();
		Assert.Contains("AppRequest:invite title", FB.Requests);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// Presses pause through the stage's GUIScript and runs a frame for the Pause objects to
	/// appear. FindObjectOfType returns null if none did.
	/// </summary>
	static PauseScript OpenPause() {
		UnityEngine.Object.FindObjectOfType<GUIScript>().PauseButtonPressed();
		Host.Frame();
		return UnityEngine.Object.FindObjectOfType<PauseScript>();
	}

	/// <summary>
	/// Happy and Crazy are marked as known before Play. The helper then waits up to 3 frames for a
	/// Level scene and runs 2 more frames before looking up the controller.
	/// </summary>
	static GameControllerScript PlayStage() {
		HomeScript home = Home(12, 3);
		UserData.instance.HappyKnown = UserData.instance.CrazyKnown = true;
		home.Play();
		Assert.True(Host.RunUntil(Stage, 3));
		Host.Frames(2);
		return UnityEngine.Object.FindObjectOfType<GameControllerScript>();
	}

	/// <summary>
	/// Pause freezes the game; continue resumes; restart and home go through the confirm dialog.
	/// </summary>
	[Fact]
	public void PauseFreezesContinuesRestartsAndGoesHome() {
		Scenes.Reset();
		GameControllerScript game = PlayStage();
		PauseScript pause = OpenPause();
		Assert.NotNull(pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.paused);
		pause.ContinueButtonPressed();
		Host.Frame();
		Assert.Null(UnityEngine.Object.FindObjectOfType<PauseScript>());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.paused);

		// Level 3 before the restart. After the confirm, the stage's controller is a new object,
		// the level is back to 1, time runs again and an interstitial is requested.
		UserData.instance.PlayingLevel = 3;
		OpenPause().RestartButtonPressed();
		Host.Frame();
		// Restart by itself only opens the dialog, so the old controller is still the one found.
		Assert.Equal(game, UnityEngine.Object.FindObjectOfType<GameControllerScript>());
		Dialog(true);
		Host.Frames(2);
		Assert.True(Stage());
		Assert.NotEqual(game, UnityEngine.Object.FindObjectOfType<GameControllerScript>());
		Assert.Equal(1, UserData.instance.PlayingLevel);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("showInterstitial", MoPubManager.Requests);

		OpenPause().HomeButtonPressed();
		Host.Frame();
		Dialog(true);
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// While the confirm dialog is open the other pause buttons, continue included, do nothing; cancel closes it and
	/// stays paused; the music toggle sets music and effects; share shares the app.
	/// </summary>
	[Fact]
	public void PauseDialogBlocksButtonsAndCancelStaysPaused() {
		Scenes.Reset();
		GameControllerScript game = PlayStage();
		PauseScript pause = OpenPause();
		// Home opens the dialog. The other four buttons are then pressed before any frame runs,
		// and none of them opens a second dialog, shares or changes the music.
		pause.HomeButtonPressed();
		Host.Frame();
		pause.RestartButtonPressed();
		pause.ContinueButtonPressed();
		pause.FacebookShareButtonPressed();
		pause.MusicTogglePressed();
		Host.Frame();
		Assert.Equal(1, Clones("ConfirmPrefab"));
		Assert.DoesNotContain(FB.Requests, r => r.StartsWith("Feed:"));
		Assert.True(UserData.instance.MusicON);
		Dialog(false);
		Assert.Equal(0, Clones("ConfirmPrefab"));
		Assert.True(game.paused);
		Assert.Equal(0f, Time.timeScale);

		// Once the dialog is gone, the same toggle turns both music and effects off.
		pause.MusicTogglePressed();
		Assert.False(UserData.instance.MusicON);
		Assert.False(UserData.instance.SoundFXON);
		pause.FacebookShareButtonPressed();
		Assert.Contains("Feed:http://www.game-site.example|" + "share_app_name".__(), FB.Requests);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The game over screen's score, balloons and clouds, share, home and restart.
	/// </summary>
	[Fact]
	public void GameOverShowsScoreBalloonsCloudsAndButtons() {
		Scenes.Reset();
		Home(12, 3);
		// In these tests level 5 stands for 10 kiwis, level 7 for 21 and level 8 for 28, as the
		// labels and saved scores show.
		UserData.instance.PlayingLevel = 5;
		GameManager.instance.LoadGameOverScreen();
		Host.Frames(2);
		Assert.Equal("GameOver", Application.loadedLevelName);
		GameOverScript over = UnityEngine.Object.FindObjectOfType<GameOverScript>();
		Assert.Equal("10", over.KiwisNumText.text);
		Assert.Equal("Kiwis", over.KiwisSavedText.text);
		Assert.Equal("High score: 12", over.recordText.text);
		GameObject firstCloud = over.clouds[0];

		// Balloons appear until there are 4, within 600 frames, and 200 more frames add none.
		Assert.True(Host.RunUntil(() => Clones("BalloonGameOver") == 4, 600));
		Host.Frames(200);
		Assert.Equal(4, Clones("BalloonGameOver"));
		// A destroyed Unity object compares as false, so the first cloud has been removed. The
		// newer clouds keep at least three between x -20 and 10.
		Assert.False(firstCloud);
		Assert.True(over.clouds.Count >= 3);
		Assert.All(over.clouds, c => Assert.InRange(c.transform.position.x, -20f, 10f));

		over.Share();
		Assert.Contains("Feed:http://www.game-site.example|I captured 10 kiwis! Think you can do better?", FB.Requests);
		over.Home();
		Host.Frame();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Contains("showInterstitial", MoPubManager.Requests);

		// The GameOver scene is loaded again directly so Restart can be tested; it starts over at
		// level 1.
		Application.LoadLevel("GameOver");
		Host.Frames(2);
		UnityEngine.Object.FindObjectOfType<GameOverScript>().Restart();
		Host.Frame();
		Assert.True(Stage());
		Assert.Equal(1, UserData.instance.PlayingLevel);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The best score counts up, balloons float to the end point 8 s apart, share, home and restart.
	/// </summary>
	[Fact]
	public void BestScoreCountsUpFloatsBalloonsAndButtons() {
		Scenes.Reset();
		Home(12, 3);
		// With level 8 against a high score of 12, the 28 kiwis beat it, so BestScore loads and 28
		// is saved.
		UserData.instance.PlayingLevel = 8;
		GameManager.instance.LoadGameOverScreen();
		Host.Frames(2);
		Assert.Equal("BestScore", Application.loadedLevelName);
		BestScoreScript best = UnityEngine.Object.FindObjectOfType<BestScoreScript>();
		Assert.Equal(28, UserData.instance.HighScore);
		Assert.Equal("Kiwis", best.kiwiLabel.text);

		System.Collections.Generic.HashSet<string> shown = new System.Collections.Generic.HashSet<string>();
		// Collects every label text while the score counts up. More than five distinct values and
		// more than five animation plays within 50 frames show it counts in steps rather than
		// jumping straight to 28.
		Assert.True(Host.RunUntil(() => { shown.Add(best.KiwiNumLabel.text); return best.KiwiNumLabel.text == "28"; }, 50));
		Assert.True(shown.Count > 5);
		Assert.True(best.KiwiNumLabel.GetComponent<Animation>().played.Count > 5);

		Assert.Equal(1, Clones("BalloonBestScore"));
		// 8 * 30 frames is 8 s at 30 frames per second, after which the second balloon has
		// appeared.
		Host.Frames(8 * 30);
		Assert.Equal(2, Clones("BalloonBestScore"));
		// After 25 more seconds the first balloon has reached EndPoint (-3, 5) at scale 0.08.
		Host.Frames(25 * 30);
		Transform first = UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == "BalloonBestScore(Clone)");
		Assert.InRange(first.position.x, -4.5f, -1.5f);
		Assert.InRange(first.position.y, 4f, 6f);
		Assert.Equal(0.08f, first.localScale.x, 3);

		best.FacebookShareButtonPressed();
		Assert.Contains("Feed:http://www.game-site.example|I captured 28 kiwis! Think you can do better?", FB.Requests);
		best.HomeButtonPressed();
		Host.Frame();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Contains("showInterstitial", MoPubManager.Requests);

		Application.LoadLevel("BestScore");
		Host.Frames(2);
		UnityEngine.Object.FindObjectOfType<BestScoreScript>().RestartButtonPressed();
		Host.Frame();
		Assert.True(Stage());
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The end of a game shows BestScore only when a new high score is flagged: beating a kept score, or a first
	/// score over 15.
	/// </summary>
	[Theory]
	[InlineData(0, 5, "GameOver", 10)]
	[InlineData(0, 7, "BestScore", 21)]
	[InlineData(5, 5, "BestScore", 10)]
	[InlineData(30, 5, "GameOver", 30)]
	public void GameOverScreenPicksBestScoreOnANewHighScore(int highScore, int level, string scene, int saved) {
		// From 0, a level 5 score of 10 is not over 15, so GameOver loads. Level 7 gives 21 and
		// shows BestScore. A kept 5 is beaten by 10, while a kept 30 is not and stays 30.
		Scenes.Reset();
		Scenes.Managers();
		// With the hook cleared, LoadLevel only changes the scene name, so no scene script runs
		// and only GameManager's choice is checked.
		Host.SceneLoaded = null;
		UserData.instance.HighScore = highScore;
		UserData.instance.PlayingLevel = level;
		GameManager.instance.LoadGameOverScreen();
		Host.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(saved, UserData.instance.HighScore);
	}

	/// <summary>
	/// Home with or without the ad, the same level again, the next level with its stage's ambience, and a new game
	/// from level 1 counted and saved.
	/// </summary>
	[Fact]
	public void GameManagerLoadsTheRightScenes() {
		Scenes.Reset();
		Scenes.Managers();
		Host.SceneLoaded = null;
		GameManager gm = GameManager.instance;
		// Home(false) loads home without asking MoPub for anything.
		gm.Home(false);
		Host.Frame();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.Empty(MoPubManager.Requests);

		System.Collections.Generic.HashSet<string> stages = new System.Collections.Generic.HashSet<string>();
		string[] ambience = { "AMB_Campagne_", "AMB_Desert_", "AMB_Mer_" };
		// Up to 60 NextLevel calls, stopping once all three stages have been seen. Each call must
		// raise PlayingLevel by one.
		for (int i = 0; i < 60 && stages.Count < 3; i++) {
			int level = UserData.instance.PlayingLevel;
			gm.NextLevel();
			Host.Frame();
			Assert.Equal(level + 1, UserData.instance.PlayingLevel);
			Assert.True(Stage());
			string clip = Source("AmbiantSound").clip.name;
			// Character 5 of "LevelN" is its digit. Level1 must play AMB_Campagne_, Level2
			// AMB_Desert_ and Level3 AMB_Mer_.
			Assert.StartsWith(ambience[Application.loadedLevelName[5] - '1'], clip);
			stages.Add(Application.loadedLevelName);
		}
		Assert.Equal(3, stages.Count);

		string current = Application.loadedLevelName;
		gm.RestartLevel();
		Host.Frame();
		Assert.Equal(current, Application.loadedLevelName);

		// RestartGame(true) must clear the best score flag, restart at level 1, request an
		// interstitial and save the game count plus one. The count is checked as the raw XML
		// element in User.xml.
		UserData.instance.bestScoreAchieved = true;
		int games = UserData.instance.nbGamePlayed;
		gm.RestartGame(true);
		Host.Frame();
		Assert.True(Stage());
		Assert.Equal(1, UserData.instance.PlayingLevel);
		Assert.False(UserData.instance.bestScoreAchieved);
		Assert.Contains("showInterstitial", MoPubManager.Requests);
		Assert.Contains("<nbGamePlayed>" + (games + 1) + "</nbGamePlayed>", File.ReadAllText(Application.persistentDataPath + "/User.xml"));
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The theme on home, menu clicks, the settings mute and unmute, then the stage ambience with the
	/// music faded out.
	/// </summary>
	[Fact]
	public void SoundPlaysThemeClicksAmbienceAndMutesBySettings() {
		Scenes.Reset();
		HomeScript home = Home();
		AudioSource music = Source("Music");
		Assert.True(music.isPlaying);
		// The first home visit starts the theme at 37.5 s and fades it in to 1 within 40 frames.
		Assert.True(music.time >= 37.5f);
		Assert.True(Host.RunUntil(() => music.volume == 1f, 40));
		home.PlayInterfaceClicSound();
		AudioSource click = Source("InterfaceClicMenu");
		Assert.True(click.isPlaying);
		Assert.StartsWith("INTERFACE_Clic_Menu_", click.clip.name);

		home.settings.Music();
		// Music off fades the theme to volume 0 and stops the click as well. Clicks then stay
		// silent until music is turned back on.
		Assert.True(Host.RunUntil(() => !music.isPlaying && !click.isPlaying, 60));
		Assert.Equal(0f, music.volume);
		home.PlayInterfaceClicSound();
		Assert.False(click.isPlaying);
		home.settings.Music();
		Assert.True(Host.RunUntil(() => music.isPlaying && music.volume == 1f, 60));

		home.Play();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Tutorial", 3));
		AudioSource ambience = Source("AmbiantSound");
		// In the tutorial the ambience fades to 0.8 while the theme stops.
		Assert.True(Host.RunUntil(() => ambience.isPlaying && ambience.volume == 0.8f && !music.isPlaying, 60));
		Assert.StartsWith("AMB_Campagne_", ambience.clip.name);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The music clip follows the scene; a first home visit jumps to 37.5 s and fades in; other starts play from
	/// the top at full volume.
	/// </summary>
	[Theory]
	[InlineData("HomeScreen", true, "Evdevex_Clapas_track", 37.5f, 0f)]
	[InlineData("HomeScreen", false, "Evdevex_Clapas_track", 0f, 1f)]
	[InlineData("GameOver", true, "Z_Music_Loop_B", 0f, 1f)]
	[InlineData("BestScore", false, "Z_Music_Loop_C", 0f, 1f)]
	[InlineData("Level2", false, "AMB_Mer_1", 0f, 1f)]
	public void MusicClipFollowsTheScene(string scene, bool firstRun, string clip, float time, float volume) {
		Scenes.Reset();
		Scenes.Managers();
		Host.SceneLoaded = null;
		SoundManagerScript sound = SoundManagerScript.instance;
		// The music source is set to another clip at 12 s and half volume, so each case shows what
		// the call replaces.
		sound.PrepareMainTheme();
		AudioSource music = Source("Music");
		music.clip = Resources.Load("Stages/AMB_Mer_1") as AudioClip;
		music.time = 12f;
		music.volume = 0.5f;
		Application.LoadLevel(scene);
		Host.Frame();
		// firstRun is set after the load, just before the call that reads it.
		UserData.instance.firstRun = firstRun;
		sound.SetMusicOnFromStartWithFade(true, true, false);
		Assert.Equal(clip, music.clip.name);
		Assert.Equal(time, music.time);
		Assert.Equal(volume, music.volume);
		Assert.True(music.isPlaying);
		// firstRun stays true only if it was true and the scene is not HomeScreen; a first home
		// visit clears it.
		Assert.Equal(firstRun && scene != "HomeScreen", UserData.instance.firstRun);
	}

	/// <summary>
	/// Fades run on real time while the game is frozen: in to full volume, out to a paused source; a silent
	/// source is left alone; music off without a fade only pauses.
	/// </summary>
	[Fact]
	public void FadesRunOnRealTimeAndEndPausedOrFull() {
		Scenes.Reset();
		Scenes.Managers();
		SoundManagerScript sound = SoundManagerScript.instance;
		sound.PrepareMainTheme();
		sound.PrepareAmbiantSound(1);
		AudioSource ambience = Source("AmbiantSound");
		// A time scale of 0 freezes game time, so a fade that reaches 0.8 within 40 frames shows
		// it runs on real time.
		Time.timeScale = 0f;
		sound.SetAmbiantOn(true);
		Assert.True(ambience.isPlaying);
		Assert.Equal(0f, ambience.volume);
		Assert.True(Host.RunUntil(() => ambience.volume == 0.8f, 40));
		sound.SetAmbiantOn(false);
		Assert.True(Host.RunUntil(() => !ambience.isPlaying, 40));
		Assert.Equal(0f, ambience.volume);

		// Played again while its volume is still 0, the ambience keeps playing after
		// SetAmbiantOn(false).
		ambience.Play();
		sound.SetAmbiantOn(false);
		Host.Frames(30);
		Assert.True(ambience.isPlaying);

		AudioSource music = Source("Music");
		music.Play();
		// Music off without a fade stops playback within the same call, with no frame run.
		sound.SetMusicOnFromStartWithFade(false, false, false);
		Assert.False(music.isPlaying);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// Effects sound only with sound on; the sourdine mutes the bounce effects while they still play; a
	/// second manager leaves the first one's effects alone; the random sounds play the stage's ids.
	/// </summary>
	[Fact]
	public void EffectsFollowTheSoundSettingAndSourdine() {
		Scenes.Reset();
		Scenes.Managers();
		SoundManagerScript sound = SoundManagerScript.instance;
		sound.StopInGameRandomSounds();
		// A second SoundManagerScript is built and run for a frame. The calls below still go to
		// the first one, whose effects must still play.
		Host.Build(() => Scenes.Add<SoundManagerScript>("SoundManager"));
		Host.Frame();
		sound.PrepareInGameSounds();
		sound.PrepareInterfaceClicMenu();
		UserData.instance.SoundFXON = false;
		sound.PlayInterfaceClicMenu();
		sound.PlayBorderBounce();
		sound.PlayBirdie();
		// With effects off, none of the three calls leaves any source playing.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);

		UserData.instance.SoundFXON = true;
		// With sourdine on, the border bounce plays at volume 0 while the birdie jingle plays at
		// full volume.
		sound.sourdineON = true;
		sound.PlayBorderBounce();
		sound.PlayBirdie();
		AudioSource border = Source("BorderBounce");
		Assert.True(border.isPlaying);
		Assert.Equal(0f, border.volume);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "Jingle_Birdy" && s.volume == 1f);

		// Once id 11 is added, the random sound plays the clip numbered 11.
		sound.AddRandomSounds(new[] { 11 });
		sound.PlayInGameRandomSound();
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip != null && s.clip.name == "Ingame_Son_Aleatoire_11");
		Assert.Empty(Debug.Exceptions);
	}
}
