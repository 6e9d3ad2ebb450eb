// What runs a job in the tests: it builds in code the objects that the game's scenes and prefabs
// would hold, with the components and field values the scripts read, and resets the game between
// tests.
using System;
using System.IO;
using System.Reflection;
using OnePF;
using Parse;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Reset has to run first in each test. It installs Build as Host.SceneLoaded and registers the
/// prefabs the scripts load by name. Every builder below then adds fresh objects, so a scene holds
/// only what its builder makes.
/// </summary>
public static class Scenes {
	/// <summary>
	/// A fresh engine, plug-ins and game state, with an empty persistent data folder.
	/// </summary>
	public static void Reset() {
		// Engine and plug-in doubles are reset before the game's own statics. Objects, saved
		// preferences and request lists such as FB.Requests and MoPubManager.Requests from an
		// earlier test then do not carry into this one.
		Host.Reset();
		FB.Reset();
		ParseObject.Reset();
		ParseCloud.Reset();
		ParseAnalytics.Reset();
		OpenIAB.Reset();
		MoPubManager.Reset();
		// Each Reset makes a new temporary folder, so a User.xml written by an earlier test is
		// never read by the next. The old folders are left in place.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("kiwi").FullName;
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// A 1080 by 1920 portrait screen. The swipe tests press at y 960, the middle of this
		// height, and at x values inside the 1080 width.
		Screen.width = 1080;
		Screen.height = 1920;
		// The game's singletons and static flags go back to their start values. Otherwise they
		// would keep objects and results from the previous test's scenes, which are gone after
		// Host.Reset.
		UserData.instance = null;
		GameManager.instance = null;
		SoundManagerScript.instance = null;
		StoreOpenIAB.instance = null;
		FacebookHelper.init = FacebookHelper.logguedIn = false;
		FacebookHelper.execMethod = null;
		FacebookHelper.friendInviteIncentiveId = FacebookHelper.likePageIncentiveId = string.Empty;
		// Private statics have no setter from outside, so SetStatic writes them by reflection. The
		// names here must match the fields exactly.
		SetStatic(typeof(FacebookHelper), "loading", false);
		RemoteConfigHelper.Incentives = null;
		SetStatic(typeof(RemoteConfigHelper), "requestingSettingOnParse", false);
		SetStatic(typeof(KiwiSlicer), "instance", null);
		SetStatic(typeof(MessageScript), "didValid", null);
		SetStatic(typeof(i18n.I18n), "_rsx", null);
		// Installed after every static is cleared, so any scene load from here on builds its
		// objects through Build. Tests that want a bare scene change set it to null afterwards.
		Host.SceneLoaded = Build;
		RegisterPrefabs();
	}

	/// <summary>
	/// Looks the field up among public and private statics. For an unknown name GetField returns
	/// null, so the SetValue call throws NullReferenceException instead of doing nothing.
	/// </summary>
	public static void SetStatic(Type type, string field, object value) {
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	/// <summary>
	/// Loads the boot scene and runs frames until Init has loaded HomeScreen.
	/// </summary>
	public static void Boot() {
		Application.LoadLevel("Init");
		// Runs up to 20 frames for Init to switch to HomeScreen. The bool RunUntil returns is not
		// checked here, so a boot that stalls shows up only in the caller's later asserts.
		Host.RunUntil(() => Application.loadedLevelName == "HomeScreen", 20);
		// The wait comes after HomeScreen is loaded, so the remote settings request that the boot
		// started has finished before any test reads incentives or settings.
		WaitForCloud();
	}

	/// <summary>
	/// The cloud's answer comes back on another thread, as on a device: waits for it.
	/// </summary>
	public static void WaitForCloud() {
		// Reads the same private flag that Reset clears to false.
		FieldInfo busy = typeof(RemoteConfigHelper).GetField("requestingSettingOnParse", BindingFlags.Static | BindingFlags.NonPublic);
		// SpinUntil returns false once 5000 ms pass without the flag clearing, which fails the
		// assert instead of hanging the test run.
		Xunit.Assert.True(System.Threading.SpinWait.SpinUntil(() => !(bool)busy.GetValue(null), 5000));
	}

	/// <summary>
	/// The boot scene's objects alone, as kept across every later scene.
	/// </summary>
	public static void Managers() {
		// The five managers, built without Init. Tests that skip the boot call this directly, and
		// Load calls it when no UserData exists yet.
		Host.Build(() => {
			Add<MoPubManager>("MoPubManager");
			Add<GameManager>("GameManager");
			Add<UserData>("UserData");
			Add<SoundManagerScript>("SoundManager");
			Add<StoreOpenIAB>("StoreOpenIAB");
		});
	}

	/// <summary>
	/// Loads a scene on top of the kept managers and runs its first frame.
	/// </summary>
	public static void Load(string level) {
		// UserData.instance is used as the sign that the managers exist. Reset sets it to null, so
		// the first Load after a Reset builds them and later Loads do not add a second set.
		if (UserData.instance == null) {
			Managers();
		}
		Application.LoadLevel(level);
		Host.Frames(2);
	}

	/// <summary>
	/// Each call makes its own GameObject, so two components asked for under one name end up on two
	/// separate objects.
	/// </summary>
	public static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Without a parent the object sits at the scene root. Setting transform.parent keeps the
	/// child's world position, so positions set later are world positions too.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	/// <summary>
	/// The prefab is registered under the same path the scripts load it by, as Home does with
	/// Resources.Load("ConfirmPrefab").
	/// </summary>
	static GameObject Prefab(string path) {
		GameObject go = Host.Prefab(path);
		Host.RegisterPrefab(path, go);
		return go;
	}

	/// <summary>
	/// A child of a prefab, made with Host.Prefab but not registered, so it can only be reached
	/// through its parent.
	/// </summary>
	static GameObject Part(GameObject prefab, string name) {
		GameObject go = Host.Prefab(name);
		go.transform.parent = prefab.transform;
		return go;
	}

	/// <summary>
	/// Taps a world point: the button goes down for one frame and up the next.
	/// </summary>
	public static void Tap(Vector2 world) {
		// WorldToScreenPoint goes through Camera.main, which finds the camera tagged MainCamera,
		// so a scene built with MainCamera must be loaded first. The button is down for one frame
		// and up the next, which scripts read as a press and then a release.
		Input.mousePosition = Camera.main.WorldToScreenPoint(world);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Frame();
	}

	/// <summary>
	/// The camera sits at z -10, in front of the field at z 0, and x sets where it starts sideways.
	/// The MainCamera tag is what Camera.main looks for.
	/// </summary>
	public static GameObject MainCamera(float x = 0f) {
		GameObject cam = new GameObject("MainCamera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(x, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CamShake>();
		return cam;
	}

	static tk2dTextMesh Text(string name, GameObject parent = null) { return Add<tk2dTextMesh>(name, parent); }

	static T PrefabWith<T>(string path) where T : Component { return Prefab(path).AddComponent<T>(); }

	/// <summary>
	/// Builds the prefabs the scripts load by name. Each gets only the components and fields those
	/// scripts read, and all of them are rebuilt on every Reset.
	/// </summary>
	static void RegisterPrefabs() {
		PrefabWith<tk2dSprite>("Smoke");
		PrefabWith<SpriteRenderer>("ClapasPrefab");
		PrefabWith<tk2dSprite>("ic_clapas");
		PrefabWith<tk2dSprite>("Eggsplode");
		PrefabWith<Animation>("Hand");
		// Eight prefabs in all: each of the four kiwi names, plus the same name ending in 2.
		foreach (string kiwi in new[] { "KiwiHappy", "KiwiCrazy", "KiwiSleepy", "KiwiStalker" }) {
			PrefabWith<tk2dSprite>(kiwi);
			PrefabWith<tk2dSprite>(kiwi + "2");
		}
		GameObject clapasTuto = Prefab("ClapasTuto");
		clapasTuto.AddComponent<BoxCollider2D>();
		clapasTuto.AddComponent<tk2dUIItem>();
		GameObject balloon = Prefab("BalloonGameOver");
		balloon.AddComponent<tk2dSprite>();
		balloon.AddComponent<BalloonColorScript>();
		GameObject best = Prefab("BalloonBestScore");
		Part(best, "Balloon").AddComponent<tk2dSprite>();
		Part(best, "Kiwis").AddComponent<tk2dSprite>();

		// The confirm dialog's label and banner are assigned straight to its script fields. The
		// label is the TextMesh the settings test finds with GetComponentInChildren to read the
		// dialog's message.
		ConfirmScript confirm = PrefabWith<ConfirmScript>("ConfirmPrefab");
		confirm.label = Part(confirm.gameObject, "Label").AddComponent<TextMesh>();
		GameObject banner = Part(confirm.gameObject, "Banner");
		banner.AddComponent<MeshFilter>();
		confirm.BannerMesh = banner.AddComponent<BannerMesh>();

		MessageScript message = PrefabWith<MessageScript>("MessagePrefab");
		message.label = Part(message.gameObject, "Label").AddComponent<TextMesh>();

		HoleScript hole = PrefabWith<HoleScript>("FailPrefab");
		hole.gameObject.AddComponent<MeshRenderer>();
		// A mesh of 40 vertices, each at zero, since a new Vector3 array starts zeroed.
		hole.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[40] };
		hole.crushedText = Part(hole.gameObject, "CrushedLabel");
		hole.crushedText.AddComponent<TextMesh>();
		hole.crushedText.AddComponent<i18nScript>();
		hole.crushedText.SetActive(false);

		GameObject pres = Prefab("KiwiPresPrefab");
		pres.AddComponent<Animation>();
		PresentKiwiScript present = Part(pres, "Panel").AddComponent<PresentKiwiScript>();
		present.title = Part(pres, "Title").AddComponent<TextMesh>();
		present.tagline = Part(pres, "Tag").AddComponent<TextMesh>();
		// For each of the five kinds, an inactive icon and an inactive schema_ child are stored by
		// reflection into the public fields with the same names. A name that does not match a
		// field makes GetField return null, and SetValue then throws.
		foreach (string kind in new[] { "happy", "crazy", "sleepy", "stalker", "george" }) {
			GameObject icon = Part(pres, kind);
			icon.SetActive(false);
			typeof(PresentKiwiScript).GetField(kind).SetValue(present, icon);
			GameObject schema = Part(pres, "schema_" + kind);
			schema.SetActive(false);
			typeof(PresentKiwiScript).GetField("schema_" + kind).SetValue(present, schema);
		}

		WinScreen win = PrefabWith<WinScreen>("BalloonWin");
		win.gameObject.AddComponent<Animation>();
		win.kiwisNumLabel = Part(win.gameObject, "KiwisNum").AddComponent<tk2dTextMesh>();
		win.kiwisLabel = Part(win.gameObject, "Kiwis").AddComponent<tk2dTextMesh>();
		win.slashLabel = Part(win.gameObject, "Slash").AddComponent<tk2dTextMesh>();
		win.slashLabel.gameObject.SetActive(false);
		win.lifeLabel = Part(win.gameObject, "Life").AddComponent<TextMesh>();
		win.PuffParticles = Part(win.gameObject, "Puff").AddComponent<ParticleSystem>();
		win.PuffParticles.gameObject.SetActive(false);
		// Five empty children, Place1 to Place5, with no components beyond their transforms.
		for (int i = 1; i <= 5; i++) {
			Part(win.gameObject, "Place" + i);
		}
	}

	/// <summary>
	/// The scene hook: builds the named scene.
	/// </summary>
	public static void Build(string level) {
		// Level names not listed here, such as Level4, fall through without building anything, so
		// that scene loads empty.
		switch (level) {
		case "Init":
			Managers();
			Add<Init>("Init");
			break;
		case "HomeScreen":
			Home();
			break;
		case "Tutorial":
			Tutorial();
			break;
		// All three level scenes share one layout, so tests tell them apart only by name and by
		// their ambience clip.
		case "Level1":
		case "Level2":
		case "Level3":
			Level();
			break;
		case "GameSaver":
			GameSaver();
			break;
		case "Buy":
			Buy();
			break;
		case "Pause":
			Pause();
			break;
		case "Congrats":
			Add<CongratsScript>("Congrats");
			Add<TextMesh>("Congrats_msg");
			break;
		case "GameOver":
			GameOver();
			break;
		case "BestScore":
			BestScore();
			break;
		case "PopupIncentive":
			Incentive(true);
			break;
		}
	}

	static void Home() {
		MainCamera();
		Obj("GUI_HOME");
		// The scroll item is placed at y -100, far from the field around the origin, so presses
		// miss it unless a test moves it, as the scroll view tests do.
		Add<BoxCollider2D>("ScrollItem", Obj("Scrollview")).transform.position = new Vector3(0, -100, 0);
		HomeScript home = Add<HomeScript>("Home");
		home.ScoreLabel = Text("ScoreLabel");
		home.settings = Add<GUISettings>("Settings");
		home.settings.homeScript = home;
		// This load relies on ConfirmPrefab having been registered by RegisterPrefabs in the same
		// Reset.
		home.settings.confirmPrefab = (GameObject)Resources.Load("ConfirmPrefab");
		Add<tk2dUIToggleButton>("MUSIC_BTN");
		Incentive(false);
	}

	/// <summary>
	/// Home passes false and the PopupIncentive scene passes true. Both also get the store objects
	/// through Buy.
	/// </summary>
	static void Incentive(bool showCase) {
		Add<TextMesh>("LabelAction");
		Text("LabelLifeCount");
		GameObject button = Obj("Incentive");
		// The button's tap area is a 4 by 1 unit collider.
		button.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
		button.AddComponent<tk2dUIItem>();
		button.AddComponent<IncentiveScript>().ShowCase = showCase;
		Buy();
	}

	/// <summary>
	/// The field of the Tutorial and Level scenes: 10 by 8 units, area 80, around the origin.
	/// </summary>
	static KiwiSlicer Field() {
		KiwiSlicer slicer = Add<KiwiSlicer>("Field");
		slicer.polygonPoints = new[] { new Vector2(-5, -4), new Vector2(5, -4), new Vector2(5, 4), new Vector2(-5, 4) };
		Add<SmokeGenerator>("SmokeGenerator");
		return slicer;
	}

	static GameObject Trench() {
		GameObject trench = Host.Prefab("Trench");
		TrenchScript script = trench.AddComponent<TrenchScript>();
		// All seven sprite fields point at one object, so a change made through any of them shows
		// through all of them. Only that object gets a tk2dSprite.
		script.startSprite = script.endSprite = script.midSprite1 = script.midSprite2 = script.midSprite3
			= script.midSprite4 = script.midSprite5 = Host.Prefab("TrenchSprite");
		script.startSprite.AddComponent<tk2dSprite>();
		script.emitter = Part(trench, "Emitter").AddComponent<ParticleSystem>();
		return trench;
	}

	static TwoTouchesScript Touches(KiwiSlicer slicer, bool tutorial) {
		GameObject gui = Obj("GUI");
		TwoTouchesScript touches = gui.AddComponent<TwoTouchesScript>();
		touches.tutorialMode = tutorial;
		touches.slicer = slicer;
		touches.newTrench = Trench();
		touches.gui = gui.GetComponent<GUIScript>();
		touches.gui.SlashCounter = Text("SlashCounter", gui);
		touches.gui.ScoreCounter = Text("ScoreCounter", gui);
		touches.gui.RecordCounter = Text("RecordCounter", gui);
		touches.gui.LifeCounter = Text("LifeCounter", gui);
		touches.gui.pauseBtn = Obj("PauseBtn", gui);
		touches.PauseButton = touches.gui.pauseBtn.AddComponent<tk2dUIItem>();
		touches.gui.pauseBtn.AddComponent<BoxCollider2D>();
		touches.gui.pauseBtn.transform.position = new Vector3(4.5f, 8.5f, 0);
		return touches;
	}

	static void Tutorial() {
		MainCamera();
		KiwiSlicer slicer = Field();
		TutoControllerScript tuto = Add<TutoControllerScript>("GameController");
		tuto.slicer = slicer;
		tuto.touchScript = Touches(slicer, true);
		tuto.touchScript.tutoController = tuto;
		Obj("NextBtn");
		Add<TextMesh>("Text", Obj("TUTORIAL_ROLLER"));
		tuto.hand = Add<tk2dSprite>("Hand");
		tuto.hand.gameObject.AddComponent<Animation>();
		tuto.hand.transform.position = new Vector3(0, -6, 0);
		// One touch spot near each corner, one unit in from the 10 by 8 field's edges. TouchPos1
		// to TouchPos4 take them in this order and are stored by reflection into the fields
		// touchPos1 to touchPos4.
		Vector2[] spots = { new Vector2(-4, -3), new Vector2(-4, 3), new Vector2(4, -3), new Vector2(4, 3) };
		for (int i = 0; i < 4; i++) {
			GameObject spot = Obj("TouchPos" + (i + 1));
			spot.transform.position = spots[i];
			typeof(TutoControllerScript).GetField("touchPos" + (i + 1)).SetValue(tuto, spot);
		}
		tuto.kiwi = Kiwi(false, KiwiScript.KIWI_TYPE.Happy, true);
	}

	/// <summary>
	/// A kiwi as its prefab holds it; a stalker's or lezard's script sits on a child of the body.
	/// </summary>
	public static GameObject Kiwi(bool prefab, KiwiScript.KIWI_TYPE type, bool tutorial = false) {
		// With prefab true the parts come from Host.Prefab, as for the kinds a level copies.
		// Otherwise they are plain scene objects, as for the one tutorial kiwi.
		Func<string, GameObject> make = n => prefab ? Host.Prefab(n) : new GameObject(n);
		GameObject body = make("Kiwi" + type);
		body.AddComponent<CircleCollider2D>();
		body.AddComponent<Rigidbody2D>();
		GameObject holder = body;
		// For Stalker and Lezard the script, sprites and children go on a child named Kiwi. The
		// collider and rigidbody stay on the body, which is the object returned.
		if (type == KiwiScript.KIWI_TYPE.Stalker || type == KiwiScript.KIWI_TYPE.Lezard) {
			holder = make("Kiwi");
			holder.transform.parent = body.transform;
		}
		// The starting sprite is named egg0, like the first of eggSprites below, but it is a
		// separate object.
		holder.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "egg0" };
		holder.AddComponent<Animation>();
		KiwiScript kiwi = holder.AddComponent<KiwiScript>();
		kiwi.kType = type;
		kiwi.tutorialMode = tutorial;
		kiwi.shadowRenderer = make("Kiwi_shadow").AddComponent<SpriteRenderer>();
		kiwi.shadowRenderer.transform.parent = holder.transform;
		// puff and puffPrefab are the same object.
		kiwi.puffPrefab = kiwi.puff = Host.Prefab("Puff");
		kiwi.puff.AddComponent<ParticleSystem>();
		kiwi.bubble = make("Bubble");
		kiwi.bubble.AddComponent<Animator>();
		kiwi.bubble.transform.parent = holder.transform;
		kiwi.trailRenderer = holder.AddComponent<TrailRenderer>();
		kiwi.eggSprites = new[] { new Sprite { name = "egg0" }, new Sprite { name = "egg1" }, new Sprite { name = "egg2" }, new Sprite { name = "egg3" } };
		return body;
	}

	static void Level() {
		MainCamera();
		KiwiSlicer slicer = Field();
		GameControllerScript game = Add<GameControllerScript>("GameController");
		game.slicer = slicer;
		// The five kinds as prefabs. Stalker and Lezard come back as bodies whose KiwiScript sits
		// on a child.
		game.prefabHappy = Kiwi(true, KiwiScript.KIWI_TYPE.Happy);
		game.prefabCrazy = Kiwi(true, KiwiScript.KIWI_TYPE.Crazy);
		game.prefabSleepy = Kiwi(true, KiwiScript.KIWI_TYPE.Sleepy);
		game.prefabStalker = Kiwi(true, KiwiScript.KIWI_TYPE.Stalker);
		game.prefabLezard = Kiwi(true, KiwiScript.KIWI_TYPE.Lezard);
		game.BirdiePrefab = Host.Prefab("Birdie");
		game.BirdiePrefab.AddComponent<ParticleSystem>();
		BirdieScript birdie = game.BirdiePrefab.AddComponent<BirdieScript>();
		birdie.lifeText = Part(game.BirdiePrefab, "Life").AddComponent<TextMesh>();
		birdie.slashText = Part(game.BirdiePrefab, "Slash").AddComponent<tk2dTextMesh>();
		TwoTouchesScript touches = Touches(slicer, false);
		touches.gameController = game;
		GameObject timer = Obj("TimerText");
		timer.AddComponent<tk2dTextMesh>();
		timer.AddComponent<TimerScript>();
	}

	/// <summary>
	/// Five inactive cry icons, each stored by reflection into the public field with the same name.
	/// </summary>
	static void GameSaver() {
		GameSaver saver = Add<GameSaver>("GameSaver");
		foreach (string cry in new[] { "cryHappy", "cryCrazy", "crySleeper", "cryStalker", "cryLezard" }) {
			GameObject icon = Obj(cry, saver.gameObject);
			icon.SetActive(false);
			typeof(GameSaver).GetField(cry).SetValue(saver, icon);
		}
		saver.maskBox = Add<tk2dUIMask>("Mask", saver.gameObject);
		saver.numLifeNeeded = Text("NumLife", saver.gameObject);
		Text("SaveLabel", saver.gameObject);
	}

	/// <summary>
	/// Shared by the Buy scene and by Incentive, so HomeScreen and PopupIncentive also hold a
	/// store, a Buy script and an InAppPurchase template.
	/// </summary>
	static void Buy() {
		Add<Animation>("Store");
		Obj("inAppList");
		GameObject item = Host.Prefab("InAppPurchase");
		item.AddComponent<StoreItem>();
		Part(item, "Label").AddComponent<TextMesh>();
		GameObject button = Part(item, "BuyButton");
		button.AddComponent<BoxCollider2D>();
		button.AddComponent<tk2dUIItem>();
		Part(button, "Label").AddComponent<TextMesh>();
		Part(item, "Discount").AddComponent<tk2dTextMesh>();
		Add<BuyScript>("Buy").InAppPurchase = item;
	}

	static void Pause() {
		PauseScript pause = Obj("Pause").AddComponent<PauseScript>();
		pause.fbSprite = Add<tk2dSprite>("FB", pause.gameObject);
		Add<TextMesh>("lbl_FB", pause.gameObject);
		GameObject toggle = Obj("MUSIC_TOGGLE", pause.gameObject);
		toggle.AddComponent<tk2dUIToggleButton>();
		toggle.AddComponent<tk2dCameraAnchor>();
	}

	static void GameOver() {
		MainCamera();
		GameOverScript over = Obj("GameOverScreen").AddComponent<GameOverScript>();
		over.recordText = Text("Record");
		over.KiwisNumText = Text("KiwisNum");
		over.KiwisSavedText = Text("KiwisSaved");
		over.cloudSpeeds = new[] { -1f, -2f, -3f, -4f };
		// clouds is not assigned here, so it must already hold a list when the script is added. It
		// starts with one cloud, a child of Clouds, which the game over test later expects to be
		// destroyed.
		over.clouds.Add(Add<tk2dSprite>("Cloud", Obj("Clouds")).gameObject);
	}

	static void BestScore() {
		MainCamera();
		BestScoreScript best = Obj("BestScoreScreen").AddComponent<BestScoreScript>();
		best.KiwiNumLabel = Text("KiwiNum");
		best.KiwiNumLabel.gameObject.AddComponent<Animation>();
		best.kiwiLabel = Text("KiwiLabel");
		best.StartPoint = Obj("Start").transform;
		best.EndPoint = Obj("End").transform;
		// Only EndPoint is moved, to (-3, 5, 0); StartPoint stays at the origin. The best score
		// test checks that the first balloon ends within 1.5 of this x and 1 of this y.
		best.EndPoint.position = new Vector3(-3, 5, 0);
	}
}
