/*
 * Runs the level-won screen. Start hides the pause button, shows the number of kiwis caught, which
 * equals the level number, and grants a saved bonus life when fewer slashes than kiwis were used,
 * then plays the screen's animation. KiwisPuff puts a copy of each kiwi on the screen's places and
 * starts the animated score counter. When counting ends, the next level loads after two seconds,
 * or the Congrats scene is added when a new best hits one of the reward scores.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour {
	
	public tk2dTextMesh kiwisNumLabel;
	public tk2dTextMesh kiwisLabel;
	public tk2dTextMesh slashLabel;

	public TextMesh lifeLabel;
	private GUIScript guiScript;

	private int KiwisInLevel;

	public Transform[] kiwiPlaces;
	public GameObject lifeIcon;
	public ParticleSystem PuffParticles;

	private AnimatedCounterScript counterScript;
	
	void Awake(){
		// The counter is added at runtime and pointed back at this component so it can report its
		// progress.
		counterScript = gameObject.AddComponent<AnimatedCounterScript>();
		counterScript.Receiver = this;
		
		guiScript = GameObject.Find("GUI").GetComponent<GUIScript>();
	}
	void Start () {
		if(guiScript.pauseBtn.activeSelf){
			guiScript.pauseBtn.SetActive(false);
		}

		KiwisInLevel = UserData.instance.PlayingLevel;
		if(KiwisInLevel > 1){
			// A plus sign is shown only when there is more than one kiwi.
			kiwisNumLabel.text = string.Format("+{0}", KiwisInLevel);
		}else{
			kiwisNumLabel.text = string.Format("{0}", KiwisInLevel);
		}
		SoundManagerScript.instance.sourdineON = true;

		if(KiwisInLevel > 1){
			kiwisLabel.text = i18n.I18n.__("kiwi_captured_many");
		}else{
			kiwisLabel.text = i18n.I18n.__("kiwi_captured_one");
		}

		int slashCount = guiScript.SlashCount;
		// Example: 4 kiwis caught with 3 slashes earns one life, stored both in the GUI and in the
		// save; 4 slashes earn none.
		if(slashCount < KiwisInLevel){
			slashLabel.gameObject.SetActive(true);
			slashLabel.text = i18n.I18n.__("captured_within_n_hit", KiwisInLevel);
			
			guiScript.Life ++;
			UserData.instance.LifeCount ++;
			UserData.instance.Save();
		}

		gameObject.GetComponent<Animation>().Play();
		SoundManagerScript.instance.PlayJingleWin(0);
	}

	void KiwisPuff(){
		GameControllerScript gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		// The loop walks a shallow copy of the controller's array.
		GameObject[] kiwis = gameController.Kiwis.Clone() as GameObject[];
		PuffParticles.gameObject.SetActive(true);
		for(int i = 0; i < kiwis.Length; i ++){
			KiwiScript kiwi = kiwis[i].GetComponentInChildren<KiwiScript>();
			
			// Places cycle through five slots, so the sixth kiwi goes back to Place1 and draws
			// above the first through its larger sort order.
			PuffThisKiwi(kiwi, i % 5, i);
			kiwi.Puff();
		}


		SoundManagerScript.instance.PlayTeleportation();
		// Counting lasts 0.3 s plus 0.1 s per kiwi, e.g. 0.8 s for five.
		AnimateScoreCounterFromTo(0, KiwisInLevel, .3f + (KiwisInLevel * .1f));
	}
	public void AnimateScoreCounterFromTo(int startScore, int endScore, float duration){
		counterScript.StartCountingFromToIn(startScore, endScore, duration);
	}
	
	void AnimatedCounterScriptCurrentString(int outputValue){
		guiScript.AnimateScoreCounter();
	}
	
	void AnimatedCounterScriptDidFinish(int outputValue){
		guiScript.ScoreAnimationDidFinish();

		if (guiScript.Score > UserData.instance.HighScore) {
			// The Congrats scene loads instead of the timed next level, so only the other two
			// paths schedule LoadNextLevel here.
			if(guiScript.Score == Constant.rewardMsg1 || guiScript.Score == Constant.rewardMsg2 || guiScript.Score == Constant.rewardMsg3 || guiScript.Score == Constant.rewardMsg4 || guiScript.Score == Constant.rewardMsg5 || guiScript.Score == Constant.rewardMsg6){
				Application.LoadLevelAdditive("Congrats");
			}else{
				Invoke("LoadNextLevel", 2f);
			}
		}else{
			Invoke("LoadNextLevel", 2f);
		}
	}

	private void LoadNextLevel(){
		GameManager manager = GameObject.Find("GameManager").GetComponent<GameManager>();
		manager.NextLevel();
	}

	void PuffThisKiwi(KiwiScript kiwi, int place, int zOrder){
		string prefabName = string.Empty;
		switch(kiwi.kType){
			case KiwiScript.KIWI_TYPE.Happy:
				// Each kind picks one of two prefab variants with even odds, since Range(0, 2) on
				// ints returns 0 or 1. Any other kind leaves the name empty and spawns nothing,
				// though KiwisPuff still puffs the original.
				prefabName = Random.Range(0, 2) == 0 ? "KiwiHappy" : "KiwiHappy2";
				break;
			case KiwiScript.KIWI_TYPE.Crazy:
				prefabName = Random.Range(0, 2) == 0 ? "KiwiCrazy" : "KiwiCrazy2";
				break;
			case KiwiScript.KIWI_TYPE.Sleepy:
				prefabName = Random.Range(0, 2) == 0 ? "KiwiSleepy" : "KiwiSleepy2";
				break;
			case KiwiScript.KIWI_TYPE.Stalker:
				prefabName = Random.Range(0, 2) == 0 ? "KiwiStalker" : "KiwiStalker2";
				break;
		}
		
		if(!string.IsNullOrEmpty(prefabName)){
			// Places are found by name: Place1 to Place5 for place 0 to 4.
			string placeName = string.Format("Place{0}", place+1);
			GameObject kiwiPlace = GameObject.Find(placeName);

			GameObject kiwiPrefab = (GameObject)Resources.Load(prefabName);
			GameObject kiwiInstance = (Instantiate(kiwiPrefab, kiwiPlace.transform.position, Quaternion.identity)) as GameObject;
			kiwiInstance.transform.parent = kiwiPlace.transform;
			// Put on the GUI sorting layer at order 2 plus the kiwi's index, so later kiwis draw
			// above earlier ones.
			kiwiInstance.GetComponent<tk2dSprite>().renderer.sortingLayerName = "GUI";
			kiwiInstance.GetComponent<tk2dSprite>().SortingOrder = 2+zOrder;
		}
	}
}
