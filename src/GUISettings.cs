/*
 * Drives a settings screen whose button handlers toggle music and sound on the UserData singleton,
 * open store, invite and mail links, and ask for confirmation before a full progress reset. Start
 * subscribes to the static ConfirmScript events and OnDestroy removes the same handlers, so the
 * dialog's buttons reach CancelPressed or ConfirmPressed only while this object lives. Scrolling
 * on the shared homeScript is turned off while the dialog is open and back on when it closes.
 * Update slides the main camera along x while shifting is set.
 */
using UnityEngine;

public class GUISettings : MonoBehaviour {
	
	[HideInInspector]
	public bool shifting = false;
	private float velocity = 0;
	private Vector3 targetPosition;
	
	public HomeScript homeScript;
	
	public GameObject confirmPrefab;
	
	private enum LANG_STATE{fra, ger, jap, rus, spa, eng, usa};
	private LANG_STATE _currentLanguage {
		get;
		set;
	}
	
	void Start () {
		// These events are static and outlive this component, which is why OnDestroy must
		// unsubscribe; otherwise a destroyed screen would still be called.
		ConfirmScript.didCancel+=CancelPressed;
		ConfirmScript.didConfirmed+=ConfirmPressed;
	
		if(UserData.instance) {
			// The saved preference defaults to 1, so on a fresh install the toggle shows music as
			// on.
			bool toggle = PlayerPrefs.GetInt(Constant.KEY_PREF_MUSIC, 1)==1 ? true : false;
			GameObject musicBtn = GameObject.Find("MUSIC_BTN");
			tk2dUIToggleButton toggleBtn = musicBtn.GetComponent<tk2dUIToggleButton>();
			toggleBtn.IsOn = toggle;
		}
	}
	
	void OnDestroy() {
		ConfirmScript.didCancel-=CancelPressed;
		ConfirmScript.didConfirmed-=ConfirmPressed;
	}
	
	public void BackToHome() {
		homeScript.shifting = true;
	}
	
	public void Music() {
		if(UserData.instance) {
			UserData.instance.MusicON = !UserData.instance.MusicON;
			// Sound effects follow the music flag here, so this one button switches both together.
			UserData.instance.SoundFXON = UserData.instance.MusicON;
			SoundManagerScript.instance.SetMusicOnFromStartWithFade(UserData.instance.MusicON, false, true);
		}
	}
	
	public void Sound() {
		UserData.instance.SoundFXON = !UserData.instance.SoundFXON;
	}
	
	public void InitGame() {
		GameObject confirmPrefabInstance = (GameObject) Object.Instantiate (confirmPrefab, new Vector3(Camera.main.transform.position.x, 0, -30), Quaternion.identity);
		confirmPrefabInstance.GetComponent<ConfirmScript>().InitWithKeyAndLineCount("confirm_reset", 2);
		// Scrolling stays off until CancelPressed or ConfirmPressed turns it back on, even when the
		// press that opened the dialog was over the scroll view.
		homeScript.ScrollEnabled = false;
		homeScript.scrollViewPressed = false;
	}
	
	public void Note() {
		Application.OpenURL(Constant.URL_APP_ANDROID);
	}
	
	public void Invite() {
		FacebookHelper.InviteFriends();
	}
	
	public void Contact() {
		// Address and subject are escaped before they go into the mailto link; the " ANDROID"
		// suffix is appended after escaping, so its space is not encoded.
		string toEmailEncoded = MyEscapeURL(i18n.I18n.__("contact_email"));
		string subjectEncoded = MyEscapeURL(i18n.I18n.__("contact_subject"));
		subjectEncoded += " ANDROID";
		
		// The body holds the app version, language, OS and device model, one per line, each after
		// a one-letter prefix.
		string bodyText = "\n";
		bodyText += Common.AppVersion() + "\n";
		bodyText += string.Format("l:{0}\n", UserData.instance.Language);
		bodyText += string.Format("s:{0}\n", SystemInfo.operatingSystem);
		bodyText += string.Format("m:{0}\n", SystemInfo.deviceModel);
		
		string bodyEncoded = MyEscapeURL (bodyText);
		
		Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", toEmailEncoded, subjectEncoded, bodyEncoded));
	}
	
	private string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	public void BtnPressed(tk2dUIItem sender) {
		// Every tk2dSprite under the pressed item is tinted grey; BtnReleased sets them back to
		// white.
		tk2dSprite[] sprites = sender.GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites) {
			sprite.color = Color.gray;
		}
	}
	
	public void BtnReleased(tk2dUIItem sender) {
		tk2dSprite[] sprites = sender.GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites) {
			sprite.color = Color.white;
		}
		homeScript.ScrollEnabled = true;
	}
	
	public void CancelPressed(tk2dUIItem sender) {
		// The dialog is looked up by the name Unity gives a prefab instance, and Find returns one
		// match, so one open dialog is removed per call.
		GameObject confirmPrefabInstance = GameObject.Find("ConfirmPrefab(Clone)");
		Destroy(confirmPrefabInstance);
		homeScript.ScrollEnabled = true;
	}
	
	public void ConfirmPressed(tk2dUIItem sender) {
		if(UserData.instance) {
			// HardReset runs before ReloadData so the home screen reloads from the reset values.
			UserData.instance.HardReset();
		}
		homeScript.ReloadData();
		homeScript.ScrollEnabled = true;
		GameObject confirmPrefabInstance = GameObject.Find("ConfirmPrefab(Clone)");
		Destroy(confirmPrefabInstance);
	}
	
	public void PlayInterfaceClicSound() {
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
	}
	
	void Update() {
		if(shifting) {
			// Within 0.05 of x = 0 the slide ends and x is snapped to exactly 0.
			if(Camera.main.transform.position.x >= -0.05f) {
				shifting = false;
				Camera.main.transform.position = new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z);
				return;
			}
			// SmoothDamp eases x toward targetPosition.x, keeping its speed in velocity between
			// frames; the smooth time is 0.1*59*deltaTime, about 0.098 s at 60 fps.
			float newPosX = Mathf.SmoothDamp(Camera.main.transform.position.x, targetPosition.x, ref velocity, 0.1f*59*Time.deltaTime);
			Camera.main.transform.position = new Vector3(newPosX, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
	}
}
