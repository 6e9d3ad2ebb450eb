using System.Linq;
using i18n;
using UnityEngine;
using Xunit;

public class PlayTests {
	static int Walls() { return Object.FindObjectsOfType<WallBuilder>().Length; }

	/// <summary>
	/// Two taps, then frames until the trenches are dug and the wall stands.
	/// </summary>
	static void Wall(Vector2 a, Vector2 b) {
		int walls = Walls();
		Scenes.Tap(a);
		Scenes.Tap(b);
		Assert.True(Host.RunUntil(() => Walls() > walls, 100));
	}

	/// <summary>
	/// A level with a set mix (happy, crazy, sleepy, stalker, lezard), every kind known.
	/// </summary>
	static GameControllerScript Level(int level, params int[] mix) {
		Start();
		UserData data = UserData.instance;
		data.PlayingLevel = level;
		if (mix.Length == 5) {
			data.KIWI_LAST_LEVEL = mix;
		}
		data.HappyKnown = data.CrazyKnown = data.SleepyKnown = data.StalkerKnown = data.LezardKnown = true;
		Scenes.Load("Level2");
		Host.Frame();
		return Object.FindObjectOfType<GameControllerScript>();
	}

	/// <summary>
	/// Boots to the home screen and readies the in-game sounds as its Play button does.
	/// </summary>
	static void Start() {
		Scenes.Boot();
		SoundManagerScript.instance.PrepareInGameSounds();
	}

	static KiwiScript K(GameControllerScript game, int i) { return game.Kiwis[i].GetComponentInChildren<KiwiScript>(); }

	/// <summary>
	/// Puts kiwi i at a point and stops it there.
	/// </summary>
	static KiwiScript Place(GameControllerScript game, int i, float x, float y) {
		game.Kiwis[i].transform.position = new Vector3(x, y, -5.5f);
		KiwiScript k = K(game, i);
		k.Direction = Vector2.zero;
		return k;
	}

	static int Count(GameControllerScript game, KiwiScript.KIWI_TYPE type) {
		return game.Kiwis.Count(k => k != null && k.GetComponentInChildren<KiwiScript>().kType == type);
	}

	static GameObject Clone(string name) { return GameObject.Find(name + "(Clone)"); }

	/// <summary>
	/// The hand's demo wall, the two clapas tapped, walls to 65%, then the first game, or
	/// home when a game was played before.
	/// </summary>
	[Theory]
	[InlineData(0, "Level")]
	[InlineData(3, "HomeScreen")]
	public void TutorialRunsItsStepsThenStartsTheFirstGameOrGoesHome(int played, string end) {
		Scenes.Reset();
		Scenes.Boot();
		UserData.instance.nbGamePlayed = played;
		HomeScript home = Object.FindObjectOfType<HomeScript>();
		if (played == 0) {
			home.Play();
		} else {
			home.Help();
		}
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Tutorial", 30));
		Host.Frame();
		TutoControllerScript tuto = Object.FindObjectOfType<TutoControllerScript>();
		TextMesh roller = GameObject.Find("TUTORIAL_ROLLER").GetComponentInChildren<TextMesh>();
		Assert.Equal(Common.splitString("tuto_1".__(), 24), roller.text);
		Animation hand = tuto.hand.GetComponent<Animation>();
		tuto.NextBtnPressed();
		Assert.Null(GameObject.Find("NextBtn"));
		Assert.True(Host.RunUntil(() => Walls() == 1, 200));
		Assert.Equal(new[] { "HandClic", "HandClic" }, hand.played);
		Assert.Equal(new Vector2(-4, 0), KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-9, 0), new Vector2(9, 0))[0]);

		Assert.True(Host.RunUntil(() => Clone("ClapasTuto") != null, 60));
		Assert.Equal(Common.splitString("tuto_3".__(), 24), roller.text);
		Scenes.Tap(new Vector2(4, -3));
		Scenes.Tap(new Vector2(4, 3));
		Assert.Null(Clone("ClapasTuto"));
		Assert.True(Host.RunUntil(() => Walls() == 2, 100));
		Assert.True(Host.RunUntil(() => GameObject.Find("NextBtn") != null, 60));
		tuto.NextBtnPressed();
		tuto.NextBtnPressed();
		Assert.True(tuto.touchEnabled);
		Assert.Null(GameObject.Find("TUTORIAL_ROLLER"));

		Wall(new Vector2(-3, 2), new Vector2(3, 2));
		Wall(new Vector2(-3, -2), new Vector2(3, -2));
		Assert.True(tuto.touchEnabled);
		Wall(new Vector2(2, -1), new Vector2(2, 1));
		Assert.False(tuto.touchEnabled);
		Assert.NotNull(GameObject.Find("TUTORIAL_ROLLER"));
		tuto.NextBtnPressed();
		Host.Frame();
		Assert.StartsWith(end, Application.loadedLevelName);
		Assert.Equal(played == 0 ? 1 : played, UserData.instance.nbGamePlayed);
		Assert.Equal(0, UserData.instance.CurrentGameSlashCount);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// The level's mix with its new kind presented, walls by two taps, the hit counter,
	/// the shake, and the win past 65%.
	/// </summary>
	[Fact]
	public void LevelPresentsNewKindBuildsWallsAndIsWonPast65Percent() {
		Scenes.Reset();
		Start();
		UserData.instance.PlayingLevel = 3;
		UserData.instance.HappyKnown = true;
		Scenes.Load("Level1");
		Host.Frame();
		GameControllerScript game = Object.FindObjectOfType<GameControllerScript>();
		Assert.Equal(3, game.Kiwis.Length);
		Assert.Equal(2, Count(game, KiwiScript.KIWI_TYPE.Happy));
		Assert.Equal(1, Count(game, KiwiScript.KIWI_TYPE.Sleepy));
		PresentKiwiScript present = Object.FindObjectOfType<PresentKiwiScript>();
		Assert.True(present.sleepy.activeSelf);
		Assert.Equal("present_sleepy_title".__(), present.title.text);
		Assert.True(game.paused);
		Assert.True(UserData.instance.SleepyKnown);
		present.PresentationTouched();
		Assert.False(game.paused);
		for (int i = 0; i < 3; i++) {
			Place(game, i, i - 1, 0);
		}
		GUIScript gui = Object.FindObjectOfType<GUIScript>();
		CamShake shake = Camera.main.GetComponent<CamShake>();

		Scenes.Tap(new Vector2(-3, 2.5f));
		Assert.NotNull(Clone("ic_clapas"));
		Scenes.Tap(new Vector2(3, 2.5f));
		Assert.Equal(2, Object.FindObjectsOfType<TrenchScript>().Length);
		Assert.Equal(1, gui.SlashCount);
		Assert.Equal("1 / 3", gui.SlashCounter.text);
		Assert.Null(Clone("ic_clapas"));
		Assert.True(Host.RunUntil(() => Walls() == 1, 100));
		Assert.Equal(15f / 80f, game.progress, 3);
		Assert.True(shake.isShaking);
		WallBuilder wall = Object.FindObjectOfType<WallBuilder>();
		Assert.True(wall.transform.childCount > 10);
		Assert.NotNull(wall.GetComponentsInChildren<SpriteRenderer>()[0].sprite);
		Assert.True(GameObject.Find("SmokeContainer").transform.childCount > 10);

		Wall(new Vector2(-3, -2.5f), new Vector2(3, -2.5f));
		Wall(new Vector2(-3, -1), new Vector2(-3, 1));
		Assert.False(game.win);
		Wall(new Vector2(2.5f, -1), new Vector2(2.5f, 1));
		Assert.True(game.win);
		Assert.Equal(4, UserData.instance.CurrentGameSlashCount);
		Assert.True(Host.RunUntil(() => Clone("BalloonWin") != null, 10));
		Assert.Null(Clone("Birdie"));
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// A wall across a kiwi ends the level: the hole closes on it, then the game saver
	/// shows the crushed kind.
	/// </summary>
	[Fact]
	public void WallOnAKiwiShowsTheHoleThenTheGameSaver() {
		Scenes.Reset();
		GameControllerScript game = Level(2, 1, 1, 0, 0, 0);
		Place(game, 0, -3, 0);
		KiwiScript crazy = K(game, 1);
		crazy.transform.position = new Vector3(1, 0.5f, -5.5f);
		Wall(new Vector2(1, -1), new Vector2(1, 1));
		Assert.True(game.gameOver);
		Assert.Equal(KiwiScript.KIWI_TYPE.Crazy, game.kiwiToSave);
		Assert.Equal(0f, game.progress);
		HoleScript hole = Clone("FailPrefab").GetComponent<HoleScript>();
		Assert.Equal("crushed", hole.crushedText.GetComponent<i18nScript>().key);
		Assert.True(Host.RunUntil(() => hole.crushedText.activeSelf, 60));
		Vector3 at = crazy.transform.position;
		Assert.Equal((Vector2)at, (Vector2)hole.transform.position);
		Assert.Equal(1f, at.x, 0);
		Assert.True(Host.RunUntil(() => GameObject.Find("GameSaver") != null, 90));
		Host.Frame();
		GameSaver saver = Object.FindObjectOfType<GameSaver>();
		Assert.True(saver.cryCrazy.activeSelf);
		Assert.False(saver.cryHappy.activeSelf);
		Assert.Equal("x1", saver.numLifeNeeded.text);
		Assert.Null(Clone("FailPrefab"));
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// One wall for two kiwis: the birdie, the extra life, the kiwi icons, the score
	/// counted up, then the next level.
	/// </summary>
	[Fact]
	public void WinWithFewerHitsThanKiwisGivesALifeCountsUpAndGoesOn() {
		Scenes.Reset();
		GameControllerScript game = Level(2, 1, 0, 1, 0, 0);
		Place(game, 0, -4.5f, 1);
		Place(game, 1, -4.5f, -1);
		Wall(new Vector2(-3.5f, -1), new Vector2(-3.5f, 1));
		Assert.True(game.win);
		BirdieScript birdie = Clone("Birdie").GetComponent<BirdieScript>();
		Assert.Equal("+1", birdie.lifeText.text);
		Assert.EndsWith("1 / 2", birdie.slashText.text);
		Assert.True(Host.RunUntil(() => Clone("BalloonWin") != null, 90));
		Host.Frame();
		WinScreen win = Object.FindObjectOfType<WinScreen>();
		GUIScript gui = Object.FindObjectOfType<GUIScript>();
		Assert.Equal("+2", win.kiwisNumLabel.text);
		Assert.True(win.slashLabel.gameObject.activeSelf);
		Assert.Equal(6, UserData.instance.LifeCount);
		Assert.Equal("6", gui.LifeCounter.text);
		Assert.Contains("<lifeCount>6</lifeCount>", System.IO.File.ReadAllText(Application.persistentDataPath + "/User.xml"));

		win.SendMessage("KiwisPuff");
		Assert.StartsWith("KiwiHappy", GameObject.Find("Place1").transform.GetChild(0).name);
		Assert.StartsWith("KiwiSleepy", GameObject.Find("Place2").transform.GetChild(0).name);
		Assert.Equal(1, gui.Score);
		Host.Frame();
		Assert.False(game.Kiwis[0]);
		Assert.True(Host.RunUntil(() => gui.Score == 3, 30));
		Assert.True(Host.RunUntil(() => UserData.instance.PlayingLevel == 3, 90));
		Host.Frames(2);
		Assert.StartsWith("Level", Application.loadedLevelName);
		Assert.Equal(3, Object.FindObjectOfType<GameControllerScript>().Kiwis.Length);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// A tap on the game saver spends the lives and replays the level with the same mix.
	/// </summary>
	[Fact]
	public void GameSaverTapSpendsLivesAndReplaysTheLevel() {
		Scenes.Reset();
		GameControllerScript game = Level(3, 1, 0, 1, 1, 0);
		game.GameOver(Vector2.zero, KiwiScript.KIWI_TYPE.Stalker, 2);
		Assert.True(Host.RunUntil(() => GameObject.Find("GameSaver") != null, 120));
		Host.Frame();
		Assert.Equal("x2", GameObject.Find("NumLife").GetComponent<tk2dTextMesh>().text);
		Scenes.Tap(Vector2.zero);
		Host.Frame();
		Assert.Equal(3, UserData.instance.LifeCount);
		Assert.Contains("<lifeCount>3</lifeCount>", System.IO.File.ReadAllText(Application.persistentDataPath + "/User.xml"));
		Assert.Equal("Level2", Application.loadedLevelName);
		GameControllerScript replay = Object.FindObjectOfType<GameControllerScript>();
		Assert.NotSame(game, replay);
		Assert.Null(GameObject.Find("GameSaver"));
		Assert.Equal(1, Count(replay, KiwiScript.KIWI_TYPE.Stalker));
		Assert.Equal(1, Count(replay, KiwiScript.KIWI_TYPE.Sleepy));
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// Leaving the app continues as a tap would, once: leaving it again before the level reloads
	/// spends nothing more.
	/// </summary>
	[Fact]
	public void LeavingTheGameSaverContinuesOnce() {
		Scenes.Reset();
		GameControllerScript game = Level(3, 1, 0, 1, 1, 0);
		game.GameOver(Vector2.zero, KiwiScript.KIWI_TYPE.Stalker, 2);
		Assert.True(Host.RunUntil(() => GameObject.Find("GameSaver") != null, 120));
		Host.Frame();
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Host.ApplicationPause(true);
		Host.Frame();
		Assert.Equal(3, UserData.instance.LifeCount);
		Assert.Null(GameObject.Find("GameSaver"));
	}

	/// <summary>
	/// Too few lives opens the store over the level; letting the bar run out opens game over, or
	/// best score when the score is a new best.
	/// </summary>
	[Theory]
	[InlineData(0, 2, false, "Buy")]
	[InlineData(5, 2, true, "GameOver")]
	[InlineData(5, 7, true, "BestScore")]
	public void GameSaverWithoutLivesOrTimeLeft(int lives, int level, bool waitOut, string scene) {
		Scenes.Reset();
		GameControllerScript game = Level(level);
		UserData.instance.LifeCount = lives;
		game.GameOver(Vector2.zero, KiwiScript.KIWI_TYPE.Happy, 1);
		Assert.True(Host.RunUntil(() => GameObject.Find("GameSaver") != null, 120));
		Host.Frame();
		if (!waitOut) {
			Scenes.Tap(Vector2.zero);
		}
		Assert.True(Host.RunUntil(() => GameObject.Find(scene == "Buy" ? "Buy" : scene + "Screen") != null, 200));
		Assert.Equal(waitOut ? scene : "Level2", Application.loadedLevelName);
		Assert.Equal(lives, UserData.instance.LifeCount);
	}

	/// <summary>
	/// Each level's mix adds up to its kiwi count, with sleepy first at 3, stalker at 6, crazy
	/// at 9 and lezard at 12.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(8)]
	[InlineData(9)]
	[InlineData(11)]
	[InlineData(12)]
	[InlineData(13)]
	[InlineData(21)]
	public void KiwiMixAddsUpAndBringsEachKindInAtItsLevel(int level) {
		Scenes.Reset();
		GameControllerScript game = Level(level);
		for (int roll = 0; roll < 100; roll++) {
			int[] mix = (int[])UserData.instance.KIWI_LAST_LEVEL.Clone();
			Assert.Equal(level, mix.Sum());
			Assert.All(mix, n => Assert.True(n >= 0, string.Join(",", mix)));
			Assert.Equal(level, game.Kiwis.Length);
			for (int kind = 0; kind < 5; kind++) {
				Assert.Equal(mix[kind], Count(game, (KiwiScript.KIWI_TYPE)kind));
			}
			if (level == 3) {
				Assert.Equal(new[] { 2, 0, 1, 0, 0 }, mix);
			}
			Assert.True(level < 3 ? mix[2] == 0 : level > 5 || mix[2] > 0);
			Assert.True(level < 6 ? mix[3] == 0 : level != 6 || mix[3] == 1);
			Assert.True(level < 9 ? mix[1] == 0 : level != 9 || mix[1] == 1);
			Assert.True(level < 12 ? mix[4] == 0 : level != 12 || mix[4] == 1);
			foreach (GameObject k in game.Kiwis) {
				Object.Destroy(k);
			}
			UserData.instance.KIWI_LAST_LEVEL = new int[5];
			game.SendMessage("createKiwis");
		}
		Assert.Empty(Debug.Exceptions);
	}

	static int SeedFor(params int[][] draws) {
		return Enumerable.Range(0, 1000000).First(s => {
			Random.seed = s;
			return draws.All(d => Random.Range(d[0], d[1]) == d[2]);
		});
	}

	/// <summary>
	/// A replayed level keeps its saved mix; a stale one is rolled again; a roll of only stalkers
	/// leaves them nothing to hunt and is turned sleepy.
	/// </summary>
	[Fact]
	public void SavedMixIsKeptAndStalkersAloneTurnSleepy() {
		Scenes.Reset();
		GameControllerScript game = Level(4, 1, 0, 2, 1, 0);
		Assert.Equal(new[] { 1, 0, 2, 1, 0 }, UserData.instance.KIWI_LAST_LEVEL);
		Assert.Equal(1, Count(game, KiwiScript.KIWI_TYPE.Stalker));
		Assert.Equal(2, Count(game, KiwiScript.KIWI_TYPE.Sleepy));

		UserData.instance.PlayingLevel = 7;
		Random.seed = SeedFor(new[] { 0, 6, 0 }, new[] { 0, 8, 0 });
		game.SendMessage("createKiwis");
		Assert.Equal(new[] { 0, 0, 7, 0, 0 }, UserData.instance.KIWI_LAST_LEVEL);
		Assert.Equal(7, Count(game, KiwiScript.KIWI_TYPE.Sleepy));
	}

	/// <summary>
	/// The two points where a line crosses the field's outline, nearer one first; null when it
	/// crosses it once or only touches a corner.
	/// </summary>
	[Fact]
	public void OverlapPointsAreWhereTheLineCrossesTheField() {
		Scenes.Reset();
		Assert.Null(KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-9, 0), new Vector2(9, 0)));
		Host.Build(() => Scenes.Add<KiwiSlicer>("Field").polygonPoints = new[] { new Vector2(-5, -4), new Vector2(5, -4), new Vector2(5, 4), new Vector2(-5, 4) });
		Assert.Equal(new[] { new Vector2(5, 0), new Vector2(-5, 0) }, KiwiSlicer.getOverlapPointsFromPoints(new Vector2(9, 0), new Vector2(-9, 0)));
		Assert.Equal(new[] { new Vector2(-4, 4), new Vector2(4, -4) }, KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-10, 10), new Vector2(10, -10)));
		Assert.Equal(new[] { new Vector2(-3, -4), new Vector2(5, 4) }, KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-4, -5), new Vector2(6, 5)));
		Assert.Null(KiwiSlicer.getOverlapPointsFromPoints(new Vector2(0, 0), new Vector2(9, 0)));
		Assert.Null(KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-6, 3), new Vector2(-4, 5)));
	}

	/// <summary>
	/// A cut takes away the side with no kiwi and kills its lezards; a cut with kiwis on both
	/// sides takes nothing and shakes the camera; a wall on a lezard crushes it and the level goes
	/// on; a cut through kiwis ends the level.
	/// </summary>
	[Fact]
	public void SliceRemovesTheKiwiFreeSideOrNothingOrEndsOnACrush() {
		Scenes.Reset();
		GameControllerScript game = Level(4, 2, 0, 0, 0, 2);
		Place(game, 0, 3, 1);
		Place(game, 1, 3, -1);
		KiwiScript lezard = Place(game, 2, -4, 3);
		KiwiScript crushedLezard = Place(game, 3, 3, 3);
		KiwiSlicer slicer = game.slicer;
		CamShake shake = Camera.main.GetComponent<CamShake>();
		slicer.sliceFromP1ToP2(new Vector2(-2, -10), new Vector2(-2, 10));
		Assert.Equal(0.3f, game.progress, 3);
		Assert.Equal(KiwiScript.KIWI_STATES.Dead, lezard.KiwiState);
		Assert.Contains("LezardDeadEgg", lezard.GetComponent<Animator>().played);
		Assert.True(GameObject.Find("SmokeContainer").transform.childCount >= 4);
		Assert.Equal(new Vector2(-2, 0), KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-9, 0), new Vector2(9, 0))[0]);

		Host.Frames(10);
		Assert.False(shake.isShaking);
		slicer.sliceFromP1ToP2(new Vector2(-10, 0), new Vector2(10, 0));
		Assert.Equal(0.3f, game.progress, 3);
		Assert.True(shake.isShaking);
		Assert.Equal(new[] { new Vector2(-2, -3), new Vector2(5, -3) }, KiwiSlicer.getOverlapPointsFromPoints(new Vector2(-9, -3), new Vector2(9, -3)));
		Assert.False(game.gameOver);

		slicer.sliceFromP1ToP2(new Vector2(-10, 3), new Vector2(10, 3));
		Assert.False(game.gameOver);
		Assert.Equal(KiwiScript.KIWI_STATES.Dead, crushedLezard.KiwiState);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "EggCrush");
		Assert.Equal(0.39f, game.progress, 2);

		slicer.sliceFromP1ToP2(new Vector2(3, -10), new Vector2(3, 10));
		Assert.True(game.gameOver);
		Assert.Equal(2, game.kiwiCrushedCount);
		Assert.Equal(0.39f, game.progress, 2);
	}

	/// <summary>
	/// Reaching 65% with lezards alive is a loss needing a life per lezard.
	/// </summary>
	[Fact]
	public void TargetReachedWithLezardsAliveIsALoss() {
		Scenes.Reset();
		GameControllerScript game = Level(3, 1, 0, 0, 0, 2);
		Place(game, 0, 4, 3);
		Place(game, 1, 4, -3);
		Place(game, 2, 4, 0);
		game.slicer.sliceFromP1ToP2(new Vector2(2, -10), new Vector2(2, 10));
		Assert.True(game.gameOver);
		Assert.False(game.win);
		Assert.Equal(KiwiScript.KIWI_TYPE.Lezard, game.kiwiToSave);
		Assert.Equal(2, game.kiwiCrushedCount);
		Assert.Equal("lezard_alive", Clone("FailPrefab").GetComponent<HoleScript>().crushedText.GetComponent<i18nScript>().key);
		Assert.True(Host.RunUntil(() => GameObject.Find("GameSaver") != null, 120));
		Host.Frame();
		Assert.Equal("x2", Object.FindObjectOfType<GameSaver>().numLifeNeeded.text);
	}

	static Vector2 Bounce(KiwiScript k, Collider2D by) {
		k.Direction = new Vector2(0.1f, 0.1f);
		k.SendMessage("OnCollisionStay2D", new Collision2D { collider = by, contacts = new[] { new ContactPoint2D { normal = new Vector2(-1, 0) } } });
		return k.Direction;
	}

	/// <summary>
	/// Happy and lezard reflect off anything, an awake sleeper off obstacles only, a crazy leaves
	/// along the normal turned 30 to 45 degrees, a stalker keeps its way.
	/// </summary>
	[Fact]
	public void KiwisBounceByKind() {
		Scenes.Reset();
		GameControllerScript game = Level(5, 1, 1, 1, 1, 1);
		GameObject border = Scenes.Obj("Border");
		border.tag = "Obstacle";
		Collider2D obstacle = border.AddComponent<BoxCollider2D>();
		Collider2D kiwi = game.Kiwis[0].GetComponent<CircleCollider2D>();
		Vector2 reflected = new Vector2(-0.1f, 0.1f);
		Assert.Equal(reflected, Bounce(K(game, 0), obstacle));
		Assert.Equal(reflected, Bounce(K(game, 4), kiwi));
		KiwiScript sleepy = K(game, 2);
		sleepy.SleeperState = KiwiScript.SLEEPER_STATES.Rolling;
		Assert.Equal(new Vector2(0.1f, 0.1f), Bounce(sleepy, kiwi));
		Assert.Equal(reflected, Bounce(sleepy, obstacle));
		Assert.Equal(new Vector2(0.1f, 0.1f), Bounce(K(game, 3), obstacle));
		Vector2 crazy = Bounce(K(game, 1), obstacle);
		Assert.Equal(0.1414f, crazy.magnitude, 3);
		Assert.InRange(Mathf.Abs(Mathf.Atan2(crazy.y, -crazy.x) * Mathf.Rad2Deg), 29.9f, 45.1f);
		Assert.True(crazy.x < 0);
	}

	/// <summary>
	/// A sleeping sleeper wakes on a tap, which starts no wall, rolls, falls asleep again, and
	/// wakes when knocked.
	/// </summary>
	[Fact]
	public void SleeperWakesOnATapOrAKnockAndFallsAsleepAgain() {
		Scenes.Reset();
		GameControllerScript game = Level(2, 1, 0, 1, 0, 0);
		Place(game, 0, 3, 3);
		KiwiScript sleeper = Place(game, 1, 1, 1);
		sleeper.SleeperState = KiwiScript.SLEEPER_STATES.Sleeping;
		Scenes.Tap(new Vector2(1, 1));
		Assert.Equal(KiwiScript.SLEEPER_STATES.WakingUp, sleeper.SleeperState);
		Assert.Null(Clone("ic_clapas"));
		Assert.Contains("Plop", sleeper.bubble.GetComponent<Animator>().played);
		Assert.True(Host.RunUntil(() => sleeper.SleeperState == KiwiScript.SLEEPER_STATES.Rolling, 90));
		Vector3 from = sleeper.transform.position;
		Assert.True(Host.RunUntil(() => sleeper.SleeperState == KiwiScript.SLEEPER_STATES.Sleeping, 300));
		Assert.NotEqual(from, sleeper.transform.position);
		from = sleeper.transform.position;
		Host.Frames(10);
		Assert.Equal(from, sleeper.transform.position);
		Bounce(sleeper, game.Kiwis[0].GetComponent<CircleCollider2D>());
		Assert.Equal(KiwiScript.SLEEPER_STATES.WakingUp, sleeper.SleeperState);
	}

	/// <summary>
	/// After its alert a stalker hunts a kiwi that is neither stalker nor lezard, and is alerted
	/// again once it catches it.
	/// </summary>
	[Fact]
	public void StalkerHuntsAnotherKiwiUntilItCatchesIt() {
		Scenes.Reset();
		GameControllerScript game = Level(3, 1, 0, 0, 1, 1);
		Place(game, 0, 3, 2);
		KiwiScript stalker = Place(game, 1, -3, -2);
		Place(game, 2, -3, -1);
		Transform body = game.Kiwis[1].transform;
		System.Func<int> alerts = () => stalker.GetComponent<Animator>().played.Count(p => p == "Alert_Stalker");
		Assert.Equal(1, alerts());
		Assert.True(Host.RunUntil(() => Vector2.Distance(body.position, new Vector2(3, 2)) < 0.3f, 250));
		stalker.SendMessage("OnTriggerEnter2D", game.Kiwis[0].GetComponent<CircleCollider2D>());
		Assert.Equal(2, alerts());
		Vector3 at = body.position;
		Host.Frames(10);
		Assert.Equal(at, body.position);
	}

	/// <summary>
	/// A stalker whose only company is a lezard finds nothing to hunt and stays where it is.
	/// </summary>
	[Fact]
	public async System.Threading.Tasks.Task StalkerWithNothingToHuntStaysPut() {
		Scenes.Reset();
		GameControllerScript game = Level(2, 0, 0, 0, 1, 1);
		Place(game, 0, -3, -2);
		Transform body = game.Kiwis[0].transform;
		Vector3 at = body.position;
		await System.Threading.Tasks.Task.Run(() => Host.Frames(90)).WaitAsync(System.TimeSpan.FromSeconds(10));
		Assert.Equal(at, body.position);
	}

	/// <summary>
	/// A lezard met for the first time waits in its egg until its presentation is touched, then
	/// hatches 34 seconds on and moves.
	/// </summary>
	[Fact]
	public void LezardEggWaitsForItsPresentationThenHatches() {
		Scenes.Reset();
		Start();
		UserData.instance.PlayingLevel = 2;
		UserData.instance.KIWI_LAST_LEVEL = new[] { 1, 0, 0, 0, 1 };
		UserData.instance.HappyKnown = true;
		Scenes.Load("Level3");
		Host.Frame();
		GameControllerScript game = Object.FindObjectOfType<GameControllerScript>();
		PresentKiwiScript present = Object.FindObjectOfType<PresentKiwiScript>();
		Assert.True(present.george.activeSelf);
		KiwiScript lezard = K(game, 1);
		Assert.False(lezard.lezardTimerOn);
		present.PresentationTouched();
		Assert.True(lezard.lezardTimerOn);
		float hatch = Time.time + 34f;
		Transform body = game.Kiwis[1].transform;
		Vector3 at = body.position;
		Assert.True(Host.RunUntil(() => Clone("Eggsplode") != null, 34 * 30 + 10));
		Assert.InRange(Time.time, hatch - 0.05f, hatch + 0.1f);
		Assert.Equal(at, body.position);
		Assert.Equal("egg3", lezard.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(3, lezard.GetComponent<Animation>().played.Count(p => p == "EggShake"));
		Host.Frame();
		Assert.NotEqual(at, body.position);
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// A new best score at a congratulated score opens Congrats, whose button goes on; otherwise
	/// the next level loads.
	/// </summary>
	[Theory]
	[InlineData(7, 0, "congrats_1")]
	[InlineData(11, 0, "congrats_2")]
	[InlineData(7, 28, null)]
	public void WinAtACongratulatedScoreShowsCongrats(int level, int best, string message) {
		Scenes.Reset();
		GameControllerScript game = Level(level, level, 0, 0, 0, 0);
		UserData.instance.HighScore = best;
		game.AreaRemoved(80f);
		Assert.True(Host.RunUntil(() => Clone("BalloonWin") != null, 90));
		Host.Frame();
		Object.FindObjectOfType<WinScreen>().SendMessage("KiwisPuff");
		Host.Frames(100);
		GameObject congrats = GameObject.Find("Congrats");
		Assert.Equal(message == null ? level + 1 : level, UserData.instance.PlayingLevel);
		Assert.Equal(message != null, congrats != null);
		if (congrats != null) {
			Assert.Equal(Common.splitString(message.__(), 27), GameObject.Find("Congrats_msg").GetComponent<TextMesh>().text);
			congrats.GetComponent<CongratsScript>().ValidPressed();
			Assert.Equal(level + 1, UserData.instance.PlayingLevel);
		}
	}
}
