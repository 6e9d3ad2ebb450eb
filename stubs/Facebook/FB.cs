// Stand-in for the Facebook SDK for Unity: the FB entry points; no network, every call succeeds
// at once and is recorded in Requests.
using System.Collections.Generic;

public static class FB {
	// What was asked, in order: "Init", "Login:scope", "Feed:link|linkName", "API:METHOD path",
	// "AppRequest:title", "ActivateApp", "Logout".
	public static List<string> Requests = new List<string>();
	// Form data of the last API call, or null.
	public static Dictionary<string, string> LastFormData;

	public static bool IsLoggedIn { get; set; }

	public static void Reset() {
		Requests.Clear();
		LastFormData = null;
		IsLoggedIn = false;
	}

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null) {
		Requests.Add("Init");
		if (onInitComplete != null) {
			onInitComplete();
		}
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null) {
		Requests.Add("Login:" + scope);
		IsLoggedIn = true;
		Answer(callback, "{\"logged_in\":true}");
	}

	public static void Logout() {
		Requests.Add("Logout");
		IsLoggedIn = false;
	}

	public static void ActivateApp() {
		Requests.Add("ActivateApp");
	}

	public static void Feed(
		string toId = "",
		string link = "",
		string linkName = "",
		string linkCaption = "",
		string linkDescription = "",
		string picture = "",
		string actionName = "",
		string actionLink = "",
		string reference = "",
		Dictionary<string, string[]> properties = null,
		Facebook.FacebookDelegate callback = null) {
		Requests.Add("Feed:" + link + "|" + linkName);
		Answer(callback, "{\"id\":\"post_1\"}");
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null) {
		Requests.Add("API:" + method + " " + query);
		LastFormData = formData;
		Answer(callback, "{\"success\":true}");
	}

	public static void AppRequest(
		string message,
		string[] to = null,
		string filters = "",
		string[] excludeIds = null,
		string data = "",
		string title = "",
		Facebook.FacebookDelegate callback = null) {
		Requests.Add("AppRequest:" + title);
		Answer(callback, "{\"request\":\"request_1\"}");
	}

	private static void Answer(Facebook.FacebookDelegate callback, string text) {
		if (callback != null) {
			callback(new FBResult(text));
		}
	}
}
