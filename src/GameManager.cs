/*
 * Keeps one GameManager across scene loads and moves between scenes: home, a random stage, game
 * over or best score, a restart of the current level, or a new game. A second copy that wakes
 * while one exists destroys its own GameObject.
 */
using UnityEngine;
using System;
	
public class GameManager : MonoBehaviour {
	public static GameManager instance        = null;
	
	private CryptoRandom rng;
	
	void Awake () {
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
			rng = new CryptoRandom();
		}else if(instance != this){
			Destroy(gameObject);    
		}
	}
	
	public void Home(bool withAds = true) {
		SoundManagerScript.instance.SetAmbiantOn(false);
		Application.LoadLevel("HomeScreen");
		if(withAds) {
			MoPubManager.showInterstitial();
		}
	}
	
	private void LoadRandomStage() {
		UnityEngine.Random.seed = rng.Next();
		// Int Range(1,4) gives 1 to 3, so Level1 to Level3 load and PrepareAmbiantSound gets index
		// 0 to 2.
		int valueToLoad = UnityEngine.Random.Range(1,4);
		string sceneToLoad = String.Format("Level{0}", valueToLoad);
		SoundManagerScript.instance.PrepareAmbiantSound(valueToLoad-1);
		Application.LoadLevel(sceneToLoad);
	}
	
	public void LoadGameOverScreen() {
		UserData.instance.HighScoreCheck();
		string sceneToLoad;
		// bestScoreAchieved is read after HighScoreCheck and chooses BestScore over GameOver.
		if(UserData.instance.bestScoreAchieved) {
			sceneToLoad = "BestScore";
		}else{
			sceneToLoad = "GameOver";
		}
		Application.LoadLevel(sceneToLoad);
	}
	
	public void NextLevel() {
		// The level number is also the kiwi count of the next stage.
		UserData.instance.PlayingLevel++;
		LoadRandomStage();
	}
	
	public void RestartLevel() {
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void RestartGame(bool withAds = true) {
		if(withAds) {
			MoPubManager.showInterstitial();
		}
		// A new game resets UserData, counts the game and saves before the stage loads.
		UserData.instance.Reset();
		UserData.instance.nbGamePlayed++;
		UserData.instance.Save();
		LoadRandomStage();
	}
}
