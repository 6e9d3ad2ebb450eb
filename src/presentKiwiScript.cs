/*
 * Shows a character introduction panel and pauses the game controller on Start. InitWithName
 * activates one of five character and schema object pairs and sets localized title and tagline
 * text in that character's colors. The first touch wakes the lezards, unpauses the game and plays
 * the parent's "KiwiPres" animation backward, and the parent object is destroyed one second later.
 */
using UnityEngine;

public class PresentKiwiScript : MonoBehaviour {
	public TextMesh title;
	public TextMesh tagline;

	public GameObject happy;
	public GameObject crazy;
	public GameObject sleepy;
	public GameObject stalker;
	public GameObject george;

	public GameObject schema_happy;
	public GameObject schema_crazy;
	public GameObject schema_sleepy;
	public GameObject schema_stalker;
	public GameObject schema_george;

	private GameControllerScript gcs;

	/// <summary>
	/// Each value indexes titleColors and tagColors, so the enum order must match the array order.
	/// </summary>
	enum TextPresColor : int {
		HappyTextColor = 0,
		CrazyTextColor = 1,
		SleepyTextColor = 2,
		StalkerTextColor = 3,
		GeorgesTextColor = 4
	};

	Color[] titleColors = new Color[5];
	Color[] tagColors = new Color[5];
	
	bool didTouch = false;

	void Awake () {
		// Channel values from 0 to 255 are divided by 255 into Unity's 0 to 1 color range.
		titleColors[0] = new Color(162.0f/255.0f, 201.0f/255.0f, 0.0f/255.0f);
		titleColors[1] = new Color(242.0f/255.0f, 125.0f/255.0f, 0.0f/255.0f);
		titleColors[2] = new Color(126.0f/255.0f, 96.0f/255.0f, 165.0f/255.0f);
		titleColors[3] = new Color(80.0f/255.0f, 199.0f/255.0f, 169.0f/255.0f);
		titleColors[4] = new Color(134.0f/255.0f, 174.0f/255.0f, 24.0f/255.0f);

		tagColors[0] = new Color(203.0f/255.0f, 227.0f/255.0f, 0.0f/255.0f);
		tagColors[1] = new Color(255.0f/255.0f, 153.0f/255.0f, 0.0f/255.0f);
		tagColors[2] = new Color(172.0f/255.0f, 135.0f/255.0f, 201f/255.0f);
		tagColors[3] = new Color(146.0f/255.0f, 226.0f/255.0f, 207f/255.0f);
		tagColors[4] = new Color(171.0f/255.0f, 222.0f/255.0f, 31.0f/255.0f);

		// The scene must contain an object named "GameController" that carries a
		// GameControllerScript by the time this panel wakes.
		gcs = GameObject.Find ("GameController").GetComponent<GameControllerScript>();
	}

	// Use this for initialization
	void Start () {
		gcs.paused = true;
	}
	
	public void AnimationPlayedForward() {
		// Setting time to 0.6 and speed to -1 runs the clip backward from 0.6 seconds toward its
		// start.
		transform.parent.animation ["KiwiPres"].time = 0.6f;
		transform.parent.animation ["KiwiPres"].speed = -1;
		gcs.paused = false;
		Destroy (transform.parent.gameObject, 1);
	}
	
	public void InitWithName(string kiwiName) {
		string titleText = null;
		string tagText = null;
		TextPresColor textColor;
		
		// Any name other than the four listed, null included, falls to the happy variant.
		switch(kiwiName) {
		case "crazy":
			titleText = i18n.I18n.__("present_crazy_title");
			tagText = i18n.I18n.__("present_crazy_tag");
			crazy.SetActive(true);
			schema_crazy.SetActive(true);
			textColor = TextPresColor.CrazyTextColor;
			break;
		case "sleepy":
			titleText = i18n.I18n.__("present_sleepy_title");
			tagText = i18n.I18n.__("present_sleepy_tag");
			sleepy.SetActive(true);
			schema_sleepy.SetActive(true);
			textColor = TextPresColor.SleepyTextColor;
			break;
		case "stalker":
			titleText = i18n.I18n.__("present_stalker_title");
			tagText = i18n.I18n.__("present_stalker_tag");
			stalker.SetActive(true);
			schema_stalker.SetActive(true);
			textColor = TextPresColor.StalkerTextColor;
			break;
		case "george":
			titleText = i18n.I18n.__("present_lezard_title");
			tagText = i18n.I18n.__("present_lezard_tag");
			george.SetActive(true);
			schema_george.SetActive(true);
			textColor = TextPresColor.GeorgesTextColor;
			break;
		default:
			titleText = i18n.I18n.__("present_happy_title");
			tagText = i18n.I18n.__("present_happy_tag");
			happy.SetActive(true);
			schema_happy.SetActive(true);
			textColor = TextPresColor.HappyTextColor;
			break;
		}
		if(titleText != null && tagText != null) {
			title.color = titleColors[(int)textColor];
			title.text = titleText;
			
			tagline.color = tagColors[(int)textColor];
			// Only the tagline goes through Common.splitString, with 28 as its argument.
			tagText = Common.splitString(tagText, 28);
			tagline.text = tagText;
		}
	}

	public void PresentationTouched() {
		// didTouch makes repeat touches do nothing, so the lezards are woken and the destroy is
		// scheduled only once.
		if(!didTouch) {
			didTouch = true;
			gcs.AwakeLezards ();
			AnimationPlayedForward();
		}
	}
}
