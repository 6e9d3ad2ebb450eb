/*
 * On Start, picks a congratulation message by the score reached at the playing level, wraps it at
 * 27 characters and shows it. ValidPressed advances to the next level.
 */
using UnityEngine;

public class CongratsScript : MonoBehaviour {
	TextMesh msgLabel;

	int maxCharCount = 27;

	// Use this for initialization
	void Start () {
   		msgLabel = GameObject.Find("Congrats_msg").GetComponent<TextMesh>();

		int playingLevel = UserData.instance.PlayingLevel;
		// The score is the triangular number of the level; for example, level 4 gives 4 × 5 / 2 =
		// 10.
		int score = playingLevel * (playingLevel + 1) / 2;

		initWithScore(score);
	}

	public void initWithScore(int score) {
		string msg = string.Empty;

		switch (score) {
			case Constant.rewardMsg1:
				msg = i18n.I18n.__("congrats_1");
				break;
			case Constant.rewardMsg2:
				msg = i18n.I18n.__("congrats_2");
				break;
			case Constant.rewardMsg3:
				msg = i18n.I18n.__("congrats_3");
				break;
			case Constant.rewardMsg4:
				msg = i18n.I18n.__("congrats_4");
				break;
			case Constant.rewardMsg5:
				msg = i18n.I18n.__("congrats_5");
				break;
			case Constant.rewardMsg6:
				msg = i18n.I18n.__("congrats_6");
				break;
			// A score that matches no reward constant leaves the message, and so the label, empty.
			default:
				break;
		}

		msg = Common.splitString(msg, maxCharCount);

		msgLabel.text = msg;
	}

	public void ValidPressed() {
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		gManager.NextLevel();
	}
}
