/*
 * Static wrapper around the Facebook SDK. Actions needing initialization or login call
 * isInitialized, which stores the action in execMethod and starts Init or Login, then returns
 * false. SetInit and LoginCallback invoke any stored action and clear it. Parameterless ShareScore
 * and LikePage replay the arguments saved in _shareScore and _pageToLike. Incentive ids are
 * reported to RemoteConfigHelper and then cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookHelper {
	private static string URL_PICTURE_FEED = "http://www.game-site.example/images/apps/app_preview.png";
	private static string URL_LINK_FEED = "http://www.game-site.example";
	private static string scope = "public_profile, publish_actions";
	
	public static bool init;
	public static bool logguedIn;
	public static LoginAction execMethod;
	private static bool loading;
	
	private static int _shareScore;
	
	public static string friendInviteIncentiveId = string.Empty;
	public static int friendInviteCount = 0;
	public static int friendInviteMinCount = 0;
	
	public static string likePageIncentiveId = string.Empty;
	private static string _pageToLike;

	public static void Load() {
		// loading blocks a second FB.Init while one is pending; SetInit clears it.
		if (!loading) {
			loading = true;
			FB.Init(SetInit, OnHideUnity);
		}
	}
	
	public static void LoadAndActivateApp () {
		if (!loading) {
			loading = true;
			FB.Init(SetInitNActivateApp, OnHideUnity);
		}
	}
	
	static void SetInit() {
		init = true;
		loading = false;
		if (FB.IsLoggedIn) {
			logguedIn = true;
		}
	
		if (execMethod != null) {
			execMethod();
			execMethod = null;
		}
	}

	
	static void SetInitNActivateApp() {
		SetInit();
		FB.ActivateApp();
		UserData.instance.FbAppActivated = true;
		UserData.instance.Save();
	}
		
	static void OnHideUnity(bool isGameShown) {
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	/// <summary>
	/// When not initialized, only the first pending action is kept. When login is required, the
	/// pending action is replaced. Returns true only when the caller may proceed now.
	/// </summary>
	private static bool isInitialized(LoginAction action, bool requireLoggedUser = false) {
		if (!init) {
			if (execMethod == null) {
				execMethod = action;
			}
			Load();
			return false;
		}

		if(requireLoggedUser && !logguedIn) {
			execMethod = action;
			Login();
			return false;
		}
		return true;
	}
	
	private static void Login() {
		// Login passes itself as the pending action, so an uninitialized call resumes after Init.
		if(isInitialized(Login)) {
			if (FB.IsLoggedIn) {
				if (execMethod != null) {
					execMethod();
					execMethod = null;
				}
			} else {
				FB.Login(scope, LoginCallback);
			}
		}
	}

	/// <summary>
	/// A failed login resets init, so the next guarded call runs FB.Init again through Load.
	/// </summary>
	static void LoginCallback(FBResult result) {
		logguedIn = FB.IsLoggedIn;
		if (!logguedIn) {
			// force un-logged setup
			init = false;
		} else if (execMethod != null) {
			execMethod();
			execMethod = null;
		}
	}
	
	public static void ShareApp() {
		if (isInitialized(ShareApp, true)) {
			string title = i18n.I18n.__("share_app_name");
			FB.Feed(
				toId: "",
				link: URL_LINK_FEED,
				linkName: title,
				linkCaption: i18n.I18n.__("share_app_caption"),
				linkDescription: i18n.I18n.__("share_app_description"),
				picture: URL_PICTURE_FEED,
				actionName: "",
				actionLink: "",
				reference: "",
				properties: null,
				callback: Callback
			);
		}
	}

	public static void Callback(FBResult result) {
		if (string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Success Response:\n" + result.Text);
		}else{
			Debug.Log("Error Response:\n" + result.Error);
		}
	}
	
	/// <summary>
	/// The score is saved so the parameterless overload can replay it after Init or login.
	/// </summary>
	public static void ShareScore(int score) {
		_shareScore = score;
		if (isInitialized(ShareScore, true)) {
			string title = i18n.I18n.__("share_score_name", score);
			FB.Feed(
				toId: "",
				link: URL_LINK_FEED,
				linkName: title,
				linkCaption: i18n.I18n.__("share_app_caption"),
				linkDescription: i18n.I18n.__("share_score_description"),
				picture: URL_PICTURE_FEED,
				actionName: "",
				actionLink: "",
				reference: "",
				properties: null,
				callback: Callback
				);
		}
	}
	/// <summary>
	/// A saved score of zero or less is not replayed.
	/// </summary>
	static void ShareScore() {
		if (_shareScore > 0) {
			ShareScore(_shareScore);
		}
	}

	/// <summary>
	/// Bypasses isInitialized and posts the stored high score only when already logged in.
	/// </summary>
	public static void postHighScore() {
		if (logguedIn) {
			string apiPath = "/v2.0/me/scores";

		    var postParams = new Dictionary<string, string>();
		    postParams.Add("score", UserData.instance.HighScore.ToString());
		    
			FB.API(apiPath, Facebook.HttpMethod.POST, postHighScoreCallback, postParams);
			Debug.Log("POST SCORE : DONE");
		}
	}
	
	static void postHighScoreCallback(FBResult result) {
	}
	
	/// <summary>
	/// An error drops the incentive. Otherwise success is reported once the running count reaches
	/// the minimum, so a minimum of 0 reports on the first success; below it, another invite dialog
	/// opens with this same callback.
	/// </summary>
	public static void InviteNFriendCallback(FBResult result) {
		if (!string.IsNullOrEmpty(result.Error)) {
			friendInviteIncentiveId = string.Empty;
			return;
		} else {
			int inviteCount = 0;
			friendInviteCount += inviteCount;
			if (friendInviteCount >= friendInviteMinCount) {
				RemoteConfigHelper.SetIncentiveSuccess(friendInviteIncentiveId);
				friendInviteIncentiveId = string.Empty;
			} else {
				FacebookHelper.InviteFriends(InviteNFriendCallback);
			}
		}
	}

	public static void InviteFriends() {
		InviteFriends(Callback);
	}
	
	public static void InviteFriends(Facebook.FacebookDelegate callback){
		// The lambda captures callback, so a replay after Init or login keeps the caller's
		// callback.
		if (isInitialized(() => InviteFriends(callback), true)) {
			string excludedIds = "[\"app_non_users\"]";
			string title = "invite title";
			string msg = "invite message";

			string data = "{}";
			string to = string.Empty;
			// An empty list gives null suggestions rather than an array holding one empty id.
			string[] suggestedFriends = (to == string.Empty) ? null : to.Split(',');
			FB.AppRequest(msg, null, excludedIds, suggestedFriends, data, title, callback);
		}
	}
	
	public static void LikePageCallback(FBResult result) {
		if (!string.IsNullOrEmpty(result.Error)) {
			if (result.Error.IndexOf("3501") != -1 && !string.IsNullOrEmpty(likePageIncentiveId)) {
				//already certified
				RemoteConfigHelper.SetIncentiveSuccess(likePageIncentiveId);
				Debug.Log("already like page");
			}
			// The incentive id is cleared on every outcome, so each one is reported at most once.
			likePageIncentiveId = string.Empty;
			return;
		} else {
			if (!string.IsNullOrEmpty(likePageIncentiveId)) {
				RemoteConfigHelper.SetIncentiveSuccess(likePageIncentiveId);
				Debug.Log("new like on page");
			}
			likePageIncentiveId = string.Empty;
		}
	}
	
	static void LikePage() {
		if (!string.IsNullOrEmpty(_pageToLike)) {
			LikePage(_pageToLike);
			_pageToLike = string.Empty;
		}
	}
	
	public static void LikePage(string page) {
		_pageToLike = page;
		if (isInitialized(LikePage, true)) {
			// A value without "http" is treated as a page name. It is opened in the browser and
			// the incentive is granted at once. Full links instead go to the likes API, with the
			// result handled by LikePageCallback.
			if (page.IndexOf("http") == -1) {
				page = string.Format("https://www.facebook.com/{0}", page);
				Application.OpenURL(page);
				//like page on the fly, because web dialog does not respond
				if (!string.IsNullOrEmpty(likePageIncentiveId)) {
					RemoteConfigHelper.SetIncentiveSuccess(likePageIncentiveId);
				}
				return;
			}

			string apiPath = "/v2.0/me/og.likes";
			
			var postParams = new Dictionary<string, string>();
			postParams.Add("object", page);
			
			FB.API(apiPath, Facebook.HttpMethod.POST, LikePageCallback, postParams);
		}
	}

	/// <summary>
	/// Does nothing before initialization, and leaves init set after logging out.
	/// </summary>
	public static void Logout() {
		if (init) {
			FB.Logout();
			logguedIn = false;
		}
	}
}
