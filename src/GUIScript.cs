/*
 * Heads-up display whose properties update both a backing field and a label. Awake seeds the
 * counters from UserData. Escape, the pause button and the app being backgrounded load the Pause
 * scene additively, unless the game is already paused or over. Backgrounding and quitting also run
 * the high score check.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {
	public tk2dTextMesh SlashCounter;
	public tk2dTextMesh ScoreCounter;
	public tk2dTextMesh RecordCounter;
	public tk2dTextMesh LifeCounter;

	int playingLevel;

	Animation anim;
	GameControllerScript gcScript;
    public GameObject pauseBtn;

	/// <summary>
	/// The label reads "count / level", so playingLevel must be set before this is assigned, as
	/// Awake does.
	/// </summary>
	public int SlashCount {
		get{ 
			return _slashCount;
		}
		set { 
			SlashCounter.text = string.Format("{0} / {1}", value, playingLevel);
			_slashCount = value;
		}
	} 
	public int Score {
		get{ 
			return _score;
		}
		set { 
			ScoreCounter.text = i18n.I18n.__("score_int", value);
			_score = value;
		}
	} 
	public int Record {
		get{ 
			return _record;
		}
		set { 
			RecordCounter.text = i18n.I18n.__("best_int", value);
			_record = value;
		}
	} 
	public int Life {
		get{ 
			return _life;
		}
		set { 
			LifeCounter.text = value.ToString("0");
			_life = value;
		}
	} 

	int _slashCount;
	int _score;
	int _record;
	int _life;

	void Awake () {
		// Without UserData the counters stay unset and anim stays null, which the anim null checks
		// cover.
		if(UserData.instance) {
			playingLevel = UserData.instance.PlayingLevel;
			// The score starts one level short of its target: level 4 gives 10 − 4 = 6. After four
			// AnimateScoreCounter calls it reaches 10, the value ScoreAnimationDidFinish snaps to.
			Score = playingLevel * (playingLevel + 1) / 2 - playingLevel;
			Record = UserData.instance.HighScore;
			Life = UserData.instance.LifeCount;
			SlashCount = 0;
			
			anim = ScoreCounter.GetComponent<Animation>();
		}
		gcScript = GameObject.Find("GameController").GetComponent<GameControllerScript>();
    }

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){ 
			PauseGame();
		}
	}
	
	public void AnimateScoreCounter() {
		if(anim != null) {
			anim.Play();
		}
		Score++;
	}

	public void ScoreAnimationDidFinish() {
		int EXPECT_NEW_SCORE = (playingLevel * (playingLevel+1) / 2);
		if (Score != EXPECT_NEW_SCORE) {
			if(anim != null) {
				anim.Play();
			}
			Score = EXPECT_NEW_SCORE;
		}
	}
	
	public void PauseButtonPressed() {
		PauseGame();
	}

	void PauseGame() {
		// This guard keeps the Pause scene from being loaded twice.
		if(!gcScript.paused && !gcScript.gameOver) {
			SoundManagerScript.instance.ToggleTrenchSound();
			Application.LoadLevelAdditive("Pause");
		}
	}
	
	void OnApplicationPause(bool isPaused) {
		if (isPaused) {
			UserData.instance.HighScoreCheck();
			PauseGame();
		}
	}
	void OnApplicationQuit() {
		UserData.instance.HighScoreCheck();
	}

	public void PlayInterfaceClicSound() {
		SoundManagerScript.instance.PlayInterfaceClicMenu();
	}
}
