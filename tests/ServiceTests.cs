/*
 * Exercises the game's store, incentives, Facebook actions, saving, localisation and random helper
 * end to end, by running scenes frame by frame and checking scene objects, saved files, recorded
 * requests and logged exceptions. Each test starts with Scenes.Reset, then either boots the whole
 * game with Scenes.Boot or starts only the managers with Scenes.Managers. Tests that touch
 * incentives call RemoteConfigHelper.setLocalPath before the cache is loaded or saved. The
 * builders P, CloudIncentive, Lang and Make produce the dictionaries and Incentive objects that
 * the cloud and cache code read. Store, Row and Buy walk a lost level into the Buy scene and tap
 * its rows. Shared static state such as RemoteConfigHelper.Incentives, UserData.instance and the
 * FacebookHelper flags is set directly, so the order of setup calls inside a test matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using i18n;
using OnePF;
using Parse;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests {
	const string Pack1 = "com.evdevex.kiwiclapas.products.life.pack_1";
	const string Pack2 = "com.evdevex.kiwiclapas.products.life.pack_2";
	const string Pack5 = "com.evdevex.kiwiclapas.products.life.pack_5";
	const string Site = "http://www.game-site.example";

	/// <summary>
	/// Builds a dictionary from alternating key and value arguments, so P("u", Site) gives { u:
	/// Site } and P() gives an empty reply. Keys must be strings, an odd argument count throws on
	/// the missing last value, and a repeated key keeps the later value.
	/// </summary>
	static Dictionary<string, object> P(params object[] pairs) {
		Dictionary<string, object> d = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) {
			d[(string)pairs[i]] = pairs[i + 1];
		}
		return d;
	}

	/// <summary>
	/// Builds one incentive entry in the short-key form the cloud reply uses. The description is
	/// always id + " desc" and the run count starts at 0L. The extra pairs are added or override
	/// keys; the cloud update test passes "o", "a" and "sc" this way and reads them back as order,
	/// accessibility and showCase.
	/// </summary>
	static Dictionary<string, object> CloudIncentive(string id, long type, long reward, long lifetime, Dictionary<string, object> param, params object[] extra) {
		Dictionary<string, object> e = P("i", id, "d", id + " desc", "t", type, "r", reward, "c", 0L, "l", lifetime, "p", param);
		foreach (KeyValuePair<string, object> pair in P(extra)) {
			e[pair.Key] = pair.Value;
		}
		return e;
	}

	/// <summary>
	/// Wraps the incentives as a list of objects under "a". The caller keys each such payload by a
	/// language id such as "2" or "1".
	/// </summary>
	static Dictionary<string, object> Lang(params Dictionary<string, object>[] incentives) {
		return P("a", incentives.Cast<object>().ToList());
	}

	/// <summary>
	/// Builds the same incentive shape as a local object, with an empty execCountByVersion list
	/// ready to record runs.
	/// </summary>
	static Incentive Make(string id, int type, int reward, int lifetime, Dictionary<string, object> param) {
		return new Incentive { id = id, description = id + " desc", type = type, reward = reward, lifetime = lifetime, param = param,
			execCountByVersion = new List<KeyValuePair<string, int>>() };
	}

	/// <summary>
	/// Incentives is cleared first, so after the load it holds only what the cache file yields;
	/// with no cache file it stays null and a cloud request is made.
	/// </summary>
	static void Reload() {
		RemoteConfigHelper.Incentives = null;
		RemoteConfigHelper.LoadFromLocalFile();
	}

	/// <summary>
	/// Throws if no object with that name exists in the current scene.
	/// </summary>
	static string Label(string name) {
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// The mesh is added before the i18nScript so the script has a component to fill; the text
	/// appears only after the next Host.Frame.
	/// </summary>
	static T Labelled<T>(string key) where T : Component {
		GameObject go = Scenes.Obj(key);
		T mesh = go.AddComponent<T>();
		go.AddComponent<i18nScript>().key = key;
		return mesh;
	}

	/// <summary>
	/// A level lost with no lives left: the game saver is tapped and the Buy scene loads on top.
	/// </summary>
	static BuyScript Store() {
		// Each of the three SKUs gets the price its row displays, for example Pack2 shows "$2.99".
		OpenIAB.Catalogue = new Dictionary<string, string> { { Pack1, "$0.99" }, { Pack2, "$2.99" }, { Pack5, "$19.99" } };
		Scenes.Boot();
		Host.Frame();
		Scenes.Load("Level1");
		// One crushed kiwi and zero lives are set before the GameSaver loads, which puts the
		// player in the lost-with-no-lives state.
		Object.FindObjectOfType<GameControllerScript>().kiwiCrushedCount = 1;
		UserData.instance.LifeCount = 0;
		Application.LoadLevelAdditive("GameSaver");
		// Two frames let the GameSaver start before it is tapped at (0, 7).
		Host.Frames(2);
		Scenes.Tap(new Vector2(0, 7));
		// Returns null if the tap did not open the Buy scene; the first test checks this.
		return Object.FindObjectOfType<BuyScript>();
	}

	static StoreItem Row(string sku) {
		// Single throws unless exactly one row carries that PackId, so each SKU must be listed
		// once.
		return Object.FindObjectsOfType<StoreItem>().Single(r => r.PackId == sku);
	}

	static void Buy(string sku) {
		Scenes.Tap(Row(sku).transform.Find("BuyButton").position);
	}

	[Fact]
	public void StoreListsPacksAndPaidPurchaseAddsLivesThanksAndRestarts() {
		Scenes.Reset();
		Assert.NotNull(Store());
		Assert.Null(GameObject.Find("GameSaver"));
		// One row per catalogue entry.
		Assert.Equal(3, Object.FindObjectsOfType<StoreItem>().Length);
		StoreItem row = Row(Pack2);
		Assert.Equal("40 lives", row.transform.Find("Label").GetComponent<TextMesh>().text);
		Assert.Equal("$2.99", row.transform.Find("BuyButton").Find("Label").GetComponent<TextMesh>().text);
		// Pack2 shows a -25% discount, while Pack1 has an empty discount label.
		Assert.Equal("-25%", row.transform.Find("Discount").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("", Row(Pack1).transform.Find("Discount").GetComponent<tk2dTextMesh>().text);
		GameObject level = GameObject.Find("GameController");

		// MarkPaid must come before Buy; without it the purchase stays unpaid, as in the next
		// test, and no lives are granted.
		OpenIAB.MarkPaid(Pack2);
		Buy(Pack2);
		// The 40 lives replace the zero set in Store.
		Assert.Equal(40, UserData.instance.LifeCount);
		Assert.True(UserData.instance.hasPurchased);
		Assert.NotEmpty(GameObject.Find("Store").GetComponent<Animation>().played);
		MessageScript thanks = GameObject.Find("ThanksMessage").GetComponent<MessageScript>();
		Assert.Equal(I18n.__("thank_for_purchase"), thanks.label.text);

		// Confirming the thanks message restarts Level1, which spends one life (40 to 39), saves
		// that to User.xml and builds a new GameController.
		thanks.ValidPressed(null);
		Host.Frame();
		Assert.Equal(39, UserData.instance.LifeCount);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotSame(level, GameObject.Find("GameController"));
		Assert.Null(GameObject.Find("Buy"));
		Assert.Contains("<lifeCount>39</lifeCount>", File.ReadAllText(Application.persistentDataPath + "/User.xml"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void StoreUnpaidPurchaseGrantsNothingAndCancelGoesToGameOver() {
		Scenes.Reset();
		Store();
		// An unpaid purchase is requested but never consumed, so lives stay at 0 and no thanks
		// message appears.
		Buy(Pack1);
		Assert.Contains("purchase:" + Pack1, OpenIAB.Requests);
		Assert.DoesNotContain("consume:" + Pack1, OpenIAB.Requests);
		Assert.Equal(0, UserData.instance.LifeCount);
		Assert.Null(GameObject.Find("ThanksMessage"));

		// Escape is held for one frame and released on the next, and that backs out of the store
		// to GameOver.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Host.Frame();
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void StoreWithoutNetworkShowsMessageAndListsPacksOnResume() {
		Scenes.Reset();
		// With no network when the store opens, no rows are built and a message is shown instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		Store();
		Assert.Empty(Object.FindObjectsOfType<StoreItem>());
		MessageScript message = Object.FindObjectOfType<MessageScript>();
		Assert.Equal("Network connexion is required to do in app purchases.", message.label.text);
		message.ValidPressed(null);
		Host.Frame();
		Assert.Null(Object.FindObjectOfType<MessageScript>());

		// Once the network is back, one pause and resume cycle lists the three packs. A second
		// cycle checks that rows are not duplicated and the message does not come back.
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.Equal(3, Object.FindObjectsOfType<StoreItem>().Length);
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.Null(Object.FindObjectOfType<MessageScript>());
		Assert.Equal(3, Object.FindObjectsOfType<StoreItem>().Length);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void IncentivesFromTheCloudAreCachedShownOneAtATimeAndRewarded() {
		Scenes.Reset();
		// The English ("2") reply holds a site incentive with lifetime 1 and reward 3, and a tweet
		// incentive with lifetime -2.
		ParseCloud.Register("getSetting", p => P("2", Lang(
			CloudIncentive("site", 1, 3, 1, P("u", Site)),
			CloudIncentive("tweet", 5, 2, -2, P("a", "@kiwiclapas")))));
		Scenes.Boot();
		Scenes.WaitForCloud();
		Host.Frame();
		Assert.Equal("site desc", Label("LabelAction"));
		// The life count label shows the reward of the incentive on display, 3 for the site.
		Assert.Equal("3", GameObject.Find("LabelLifeCount").GetComponent<tk2dTextMesh>().text);

		// Tapping the action opens the site and adds 3 to the starting 5 lives, giving 8, which is
		// saved at once.
		Scenes.Tap(Vector2.zero);
		Assert.Contains(Site, Application.OpenedURLs);
		Assert.Equal(8, UserData.instance.LifeCount);
		Assert.Contains("<lifeCount>8</lifeCount>", File.ReadAllText(Application.persistentDataPath + "/User.xml"));
		// Only one incentive is shown at a time; after a pause and resume the home screen moves on
		// to the tweet.
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.Equal("tweet desc", Label("LabelAction"));
		GameObject home = GameObject.Find("LabelAction");
		// Confirming the thanks message reloads HomeScreen, so LabelAction becomes a new object.
		GameObject.Find("ThanksMessage").GetComponent<MessageScript>().ValidPressed(null);
		Host.Frame();
		Assert.Equal("HomeScreen", Application.loadedLevelName);
		Assert.NotSame(home, GameObject.Find("LabelAction"));

		// Read back from the cache, the site's single allowed run is spent, so it is dead, while
		// the tweet with lifetime -2 stays alive.
		Reload();
		Assert.Equal(new[] { false, true }, RemoteConfigHelper.Incentives.Select(i => i.isAlive()));
		Assert.Empty(Debug.Exceptions);
	}

	// The cache keeps remoteParam (rp) and execCountByVersion (exV).
	[Fact]
	public void CachedIncentivesKeepParametersAndRunsByVersion() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		// The site has lifetime -1 and reward 2. One run records ("1.1", 1), kills it and raises
		// lives from 5 to 7, and its "u" param survives the cache.
		Incentive site = Make("site", 1, 2, -1, P("u", Site));
		RemoteConfigHelper.Incentives = new List<Incentive> { site, Make("tweet", 5, 3, -2, P("a", "@kiwiclapas")) };
		site.exec();
		Reload();
		Incentive cached = RemoteConfigHelper.getIncentiveById("site");
		Assert.Equal(new KeyValuePair<string, int>("1.1", 1), Assert.Single(cached.execCountByVersion));
		Assert.False(cached.isAlive());
		Assert.Equal(Site, cached.param["u"]);

		// The home screen skips the dead site and shows the tweet. Tapping it opens a URL built
		// from the "@kiwiclapas" handle and adds 3, giving 10.
		Scenes.Load("HomeScreen");
		Assert.Equal("tweet desc", Label("LabelAction"));
		Scenes.Tap(Vector2.zero);
		Assert.Contains("https://twitter.com/kiwiclapas", Application.OpenedURLs);
		Assert.Equal(10, UserData.instance.LifeCount);
		Assert.Empty(Debug.Exceptions);
	}

	// The cached execCount is read back as it is.
	[Fact]
	public void CachedIncentiveRunTwiceKeepsItsCountAndDiesAtItsLifetime() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		// With lifetime 2, two runs before the reload read back as execCount 2, and the incentive
		// is dead.
		Incentive site = Make("site", 1, 1, 2, P("u", Site));
		RemoteConfigHelper.Incentives = new List<Incentive> { site };
		site.exec();
		site.exec();
		Reload();
		Incentive cached = RemoteConfigHelper.getIncentiveById("site");
		Assert.Equal(2, cached.execCount);
		Assert.False(cached.isAlive());
	}

	// An invite incentive is credited through the callback it hands FB.AppRequest,
	// also when it waits for init and login first.
	[Fact]
	public void InviteIncentiveAddsItsRewardLoggedInOrAfterLogin() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		// Type 6 with reward 4. When already logged in, one tap sends a single AppRequest and
		// lives go from 5 to 9.
		Incentive invite = Make("invite", 6, 4, -2, P("s", 2L));
		RemoteConfigHelper.Incentives = new List<Incentive> { invite };
		FacebookHelper.init = FacebookHelper.logguedIn = true;
		FB.IsLoggedIn = true;
		Scenes.Load("HomeScreen");
		Scenes.Tap(Vector2.zero);
		Assert.Equal(new[] { "AppRequest:invite title" }, FB.Requests);
		Assert.Equal(9, UserData.instance.LifeCount);
		Assert.Equal(1, invite.execCount);

		// Logged out, the same tap first records Init and Login, then the AppRequest, and only
		// then credits 4 more, giving 13.
		FacebookHelper.init = FacebookHelper.logguedIn = FB.IsLoggedIn = false;
		FB.Requests.Clear();
		Scenes.Tap(Vector2.zero);
		Assert.Equal(new[] { "Init", "Login:public_profile, publish_actions", "AppRequest:invite title" }, FB.Requests);
		Assert.Equal(13, UserData.instance.LifeCount);
		Assert.Equal(2, invite.execCount);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AppIncentiveOpensItsAppUrl() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		// Type 2 opens its "u" URL once and adds its reward of 2 to 5, giving 7.
		Incentive app = Make("app", 2, 2, -2, P("u", "market://details?id=com.example.app", "a", "com.example.app"));
		RemoteConfigHelper.Incentives = new List<Incentive> { app };
		app.exec();
		Assert.Equal(new[] { "market://details?id=com.example.app" }, Application.OpenedURLs);
		Assert.Equal(7, UserData.instance.LifeCount);
	}

	/// <summary>
	/// Cases traced: lifetime -2 stays alive after 3 runs; lifetime -1 stays alive with 2 runs
	/// under "1.0" but dies after 1 run under the current version; lifetime 2 survives 1 total run
	/// and dies at 2; a deletedAtVersion kills even lifetime -2.
	/// </summary>
	[Theory]
	[InlineData(-2, 0, 3, false, true)]
	[InlineData(-1, 2, 0, false, true)]
	[InlineData(-1, 0, 1, false, false)]
	[InlineData(2, 0, 1, false, true)]
	[InlineData(2, 1, 1, false, false)]
	[InlineData(-2, 0, 0, true, false)]
	public void IncentiveLivesByLifetimeRunsAndDeletion(int lifetime, int earlierRuns, int runs, bool deleted, bool alive) {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		Incentive inc = new Incentive();
		inc.FromIncentiveFormat(new IncentiveFormat { id = "site", type = 1, reward = 1, lifetime = lifetime,
			remoteParam = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("u", Site) },
			execCount = earlierRuns, execCountByVersion = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("1.0", earlierRuns) },
			deletedAtVersion = deleted ? "1.1" : null });
		RemoteConfigHelper.Incentives = new List<Incentive> { inc };
		for (int i = 0; i < runs; i++) {
			inc.exec();
		}
		// New runs are added on top of the earlier count.
		Assert.Equal(earlierRuns + runs, inc.execCount);
		Assert.Equal(alive, inc.isAlive());
	}

	[Fact]
	public void CloudUpdateReusesKnownIncentivesAndMarksMissingOnesDeleted() {
		Scenes.Reset();
		// French selects the cloud key "1", as the language theory below shows.
		Application.systemLanguage = SystemLanguage.French;
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		Incentive kept = Make("kept", 1, 2, 3, P("u", Site));
		Incentive gone = Make("gone", 1, 2, -2, P("u", Site));
		List<Incentive> known = new List<Incentive> { kept, gone };
		RemoteConfigHelper.Incentives = known;
		kept.exec();
		// With no getSetting reply registered, the request leaves the same list instance in place.
		RemoteConfigHelper.requestSettingOnParseCloudCode();
		Scenes.WaitForCloud();
		Assert.Same(known, RemoteConfigHelper.Incentives);

		// The English "2" entry is ignored for French. "kept" comes back with reward 5, and "new"
		// brings order 2, "LOCK" and showCase.
		ParseCloud.Register("getSetting", p => P(
			"2", Lang(CloudIncentive("english", 1, 1, -2, P("u", Site))),
			"1", Lang(CloudIncentive("kept", 1, 5, 3, P("u", Site)),
				CloudIncentive("new", 5, 1, -2, P("a", "@kiwi"), "o", 2L, "a", "LOCK", "sc", true))));
		RemoteConfigHelper.requestSettingOnParseCloudCode();
		Scenes.WaitForCloud();
		// kept is the same object with its reward updated to 5 and its run count of 1 kept. gone
		// is dropped from the list and marked deleted at "1.1". The cache is written under the
		// language id, as rIncentive_1.xml.
		Assert.Equal(new[] { "kept", "new" }, RemoteConfigHelper.Incentives.Select(i => i.id));
		Assert.Same(kept, RemoteConfigHelper.Incentives[0]);
		Assert.Equal(5, kept.reward);
		Assert.Equal(1, kept.execCount);
		Assert.True(kept.isAlive());
		Assert.Equal("1.1", gone.deletedAtVersion);
		Assert.False(gone.isAlive());
		Incentive added = RemoteConfigHelper.Incentives[1];
		Assert.Equal(2, added.order);
		Assert.Equal("LOCK", added.accessibility);
		Assert.True(added.showCase);
		Assert.True(File.Exists(Application.persistentDataPath + "/rIncentive_1.xml"));
	}

	[Fact]
	public void BrokenCacheGivesNoIncentivesAndMissingCacheAsksTheCloud() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		int calls = 0;
		// The reply counts calls and returns an empty dictionary.
		ParseCloud.Register("getSetting", p => { calls++; return P(); });
		string cache = Application.persistentDataPath + "/rIncentive_2.xml";
		// A truncated English cache file loads as an empty list and makes no cloud call.
		File.WriteAllText(cache, "<Incentives><items><Incentive><i>broken");
		RemoteConfigHelper.LoadFromLocalFile();
		Assert.Empty(RemoteConfigHelper.Incentives);
		Assert.Equal(0, calls);

		// With no cache file, one cloud request is made, and the empty reply leaves Incentives
		// null.
		File.Delete(cache);
		Reload();
		Scenes.WaitForCloud();
		Assert.Equal(1, calls);
		Assert.Null(RemoteConfigHelper.Incentives);
	}

	[Fact]
	public void FacebookShareWaitsForInitAndLoginThenRunsOnce() {
		Scenes.Reset();
		Scenes.Boot();
		Scenes.WaitForCloud();
		// Share on a fresh boot records Init, then Login, then a single Feed post. execMethod is
		// cleared afterwards, so the queued share cannot run a second time.
		Object.FindObjectOfType<HomeScript>().Share();
		Assert.Equal(new[] { "Init", "Login:public_profile, publish_actions", "Feed:" + Site + "|" + "share_app_name".__() }, FB.Requests);
		Assert.True(FacebookHelper.logguedIn);
		Assert.Null(FacebookHelper.execMethod);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void FacebookActionsOfALoggedInUserRunAtOnce() {
		Scenes.Reset();
		Scenes.Managers();
		RemoteConfigHelper.setLocalPath();
		// Already logged in, the three calls between them post one feed with the score text and
		// one og.likes API call, open the page URL once, and credit only the like reward, giving 5
		// + 2 = 7.
		FacebookHelper.init = FacebookHelper.logguedIn = true;
		FB.IsLoggedIn = true;
		Incentive like = Make("like", 6, 2, -2, P("s", 1L, "p", "https://www.facebook.com/kiwiclapas"));
		RemoteConfigHelper.Incentives = new List<Incentive> { like };
		FacebookHelper.ShareScore(42);
		like.exec();
		Assert.Equal("https://www.facebook.com/kiwiclapas", FB.LastFormData["object"]);
		FacebookHelper.LikePage("kiwiclapas");
		Assert.Equal(new[] { "Feed:" + Site + "|I captured 42 kiwis! Think you can do better?", "API:POST /v2.0/me/og.likes" }, FB.Requests);
		Assert.Equal(new[] { "https://www.facebook.com/kiwiclapas" }, Application.OpenedURLs);
		Assert.Equal(7, UserData.instance.LifeCount);
		Assert.Equal(1, like.execCount);
	}

	[Fact]
	public void ProgressIsSavedToFilePrefsAndOneCloudRow() {
		Scenes.Reset();
		Scenes.Managers();
		UserData user = UserData.instance;
		// A fresh user starts on first run with 5 lives and one CustomUserData cloud row.
		Assert.True(user.firstRun);
		Assert.Equal(5, user.LifeCount);
		string id = Assert.Single(ParseObject.Table["CustomUserData"]).Key;
		user.LifeCount = 12;
		user.HighScore = 21;
		user.nbGamePlayed = 3;
		user.MusicON = false;
		user.Save();

		string dir = Application.persistentDataPath;
		// The host is rebuilt on the same data path with the instance cleared, so the values must
		// come back from storage rather than memory.
		Host.Reset();
		Application.persistentDataPath = dir;
		UserData.instance = null;
		Host.Build(() => Scenes.Add<UserData>("UserData"));
		user = UserData.instance;
		Assert.False(user.firstRun);
		Assert.Equal(new object[] { 12, 21, 3, false }, new object[] { user.LifeCount, user.HighScore, user.nbGamePlayed, user.MusicON });
		user.LifeCount = 11;
		user.Save();
		// Saving again updates the same cloud row id rather than adding a new one.
		KeyValuePair<string, Dictionary<string, object>> row = Assert.Single(ParseObject.Table["CustomUserData"]);
		Assert.Equal(id, row.Key);
		Assert.Equal(11, row.Value["life"]);

		Host.Reset();
		Application.persistentDataPath = dir;
		UserData.instance = null;
		// The rebuild runs while another handle holds User.xml with FileShare.None. It logs no
		// exceptions, firstRun stays false, and the file still holds 11.
		using (File.Open(dir + "/User.xml", FileMode.Open, FileAccess.Read, FileShare.None)) {
			Host.Build(() => Scenes.Add<UserData>("UserData"));
		}
		Assert.False(UserData.instance.firstRun);
		Assert.Contains("<lifeCount>11</lifeCount>", File.ReadAllText(dir + "/User.xml"));
		Assert.Empty(Debug.Exceptions);
	}

	[Theory]
	[InlineData(7, 0, true, true, true)]
	[InlineData(6, 0, true, false, false)]
	[InlineData(4, 3, true, true, true)]
	[InlineData(7, 0, false, false, true)]
	public void HighScoreCheckSavesAndPostsNewHighScores(int level, int high, bool loggedIn, bool posted, bool best) {
		Scenes.Reset();
		Scenes.Managers();
		UserData user = UserData.instance;
		user.HighScore = high;
		user.PlayingLevel = level;
		FacebookHelper.init = FacebookHelper.logguedIn = loggedIn;
		user.HighScoreCheck();
		// The expected score is level*(level+1)/2 - level: level 7 gives 28 - 7 = 21, level 6
		// gives 15 and level 4 gives 6. Level 6 is saved but neither posted nor marked best, and
		// level 7 logged out is best but not posted.
		int score = level * (level + 1) / 2 - level;
		Assert.Equal(score, user.HighScore);
		Assert.Equal(best, user.bestScoreAchieved);
		Assert.Contains("<highScore>" + score + "</highScore>", File.ReadAllText(Application.persistentDataPath + "/User.xml"));
		Assert.Equal(posted ? new[] { "API:POST /v2.0/me/scores" } : new string[0], FB.Requests);
		if (posted) {
			Assert.Equal(score.ToString(), FB.LastFormData["score"]);
		}

		// A later, lower level 2 leaves the high score unchanged.
		user.PlayingLevel = 2;
		user.HighScoreCheck();
		Assert.Equal(score, user.HighScore);
	}

	[Fact]
	public void PlayingLevelFreezesAtZeroOrLess() {
		Scenes.Reset();
		Scenes.Managers();
		UserData user = UserData.instance;
		// After setting 0, a later 4 and then Reset, the level reads 0.
		user.PlayingLevel = 3;
		Assert.Equal(3, user.PlayingLevel);
		user.PlayingLevel = 0;
		user.PlayingLevel = 4;
		user.Reset();
		Assert.Equal(0, user.PlayingLevel);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "2", "Music")]
	[InlineData(SystemLanguage.French, "1", "Musique")]
	[InlineData(SystemLanguage.Japanese, "3", "音楽")]
	[InlineData(SystemLanguage.German, "4", "Musik")]
	[InlineData(SystemLanguage.Portuguese, "5", "Música")]
	[InlineData(SystemLanguage.Spanish, "6", "Música")]
	[InlineData(SystemLanguage.Russian, "2", "Music")]
	public void LabelsShowTheSystemLanguage(SystemLanguage language, string languageId, string text) {
		Scenes.Reset();
		Application.systemLanguage = language;
		Scenes.Managers();
		TextMesh label = Labelled<TextMesh>("music");
		Host.Frame();
		Assert.Equal(text, label.text);
		Assert.Equal(languageId, UserData.instance.languageId);
	}

	[Fact]
	public void JapaneseLabelsTakeTheJapaneseFonts() {
		Scenes.Reset();
		Application.systemLanguage = SystemLanguage.Japanese;
		Scenes.Managers();
		// A registered "Jap data" prefab supplies the bitmap font for Japanese tk2dTextMesh
		// labels.
		GameObject japData = Host.Prefab("Jap data");
		tk2dFontData font = japData.AddComponent<tk2dFontData>();
		Host.RegisterPrefab("Jap data", japData);
		tk2dTextMesh bitmap = Labelled<tk2dTextMesh>("tuto_3");
		bitmap.GetComponent<i18nScript>().scaleFactorJap = 0.5f;
		TextMesh mesh = Labelled<TextMesh>("music");
		mesh.GetComponent<i18nScript>().scaleFactorJap = 0.8f;
		Host.Frame();
		Assert.Equal(I18n.__("tuto_3"), bitmap.text);
		// The bitmap label takes that font, is scaled by its scaleFactorJap of 0.5 and is
		// committed once. The TextMesh gets a named font whose material is also put on its
		// renderer, and its characterSize is set to 0.8.
		Assert.Same(font, bitmap.font);
		Assert.Equal(Vector3.one * 0.5f, bitmap.scale);
		Assert.Equal(1, bitmap.CommitCount);
		Assert.Equal("音楽", mesh.text);
		Assert.Equal("rounded-x-mplus-1p-bold", mesh.font.name);
		Assert.Same(mesh.font.material, mesh.renderer.sharedMaterial);
		Assert.Equal(0.8f, mesh.characterSize);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void I18nPicksPluralFormsAndMarksMissingKeys() {
		Scenes.Reset();
		Scenes.Managers();
		// With a count, the key picks its singular or plural form; a plural key with no count, or
		// an unknown key, returns "#" + key.
		Assert.Equal("Score: 12", I18n.__("score_int", 12));
		Assert.Equal("1 life", I18n.__("life", 1));
		Assert.Equal("3 lives", I18n.__("life", 3));
		Assert.Equal("#life", I18n.__("life"));
		Assert.Equal("#scroe", I18n.__("scroe"));
		// Changing Language takes effect on the next lookup, and Spanish uses the singular form
		// for 0.
		UserData.instance.Language = SystemLanguage.Spanish;
		Assert.Equal("0 vida", I18n.__("life", 0));
		Assert.Equal("3 vidas", I18n.__("life", 3));
	}

	[Theory]
	[InlineData(SystemLanguage.English, 30, "Share with your friends")]
	[InlineData(SystemLanguage.English, 20, "Share with your|friends")]
	[InlineData(SystemLanguage.Japanese, 20, "Share with|your friends")]
	[InlineData(SystemLanguage.English, 15, "Build walls|until the kiwi is|captured.")]
	public void SplitStringWrapsAtWordBreaks(SystemLanguage language, int limit, string wrapped) {
		Scenes.Reset();
		Application.systemLanguage = language;
		Scenes.Managers();
		// The "|" marks in the expected text become NewLine, and the input is the same text joined
		// with spaces. "Share with your friends" fits on one line at 30 but breaks before
		// "friends" at 20 in English, and earlier in Japanese.
		Assert.Equal(wrapped.Replace("|", Environment.NewLine), Common.splitString(wrapped.Replace("|", " "), limit));
	}

	[Fact]
	public void CryptoRandomNextCoversItsRangeWithoutTheTopEvenly() {
		Scenes.Reset();
		CryptoRandom rng = new CryptoRandom();
		// 10000 draws from Next(0, 10) must hit exactly 0 through 9, never 10. Each value's count
		// must fall within 800 to 1200 of the expected 1000.
		int[] draws = Enumerable.Range(0, 10000).Select(i => rng.Next(0, 10)).ToArray();
		Assert.Equal(Enumerable.Range(0, 10), draws.Distinct().OrderBy(v => v));
		Assert.All(draws.GroupBy(v => v), g => Assert.InRange(g.Count(), 800, 1200));
	}
}
