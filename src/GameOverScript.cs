/*
 * Game over screen: Awake switches the audio, shows the high score and a score derived from the
 * level reached, and starts a coroutine that releases one balloon per cleared level. From Start,
 * AddCloud copies a random tracked cloud every three seconds, and Update moves each tracked cloud
 * along x, dropping clouds once x passes 10. Home, Restart and Share are button handlers that pass
 * on to GameManager or FacebookHelper.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;




public class GameOverScript : MonoBehaviour {
	public tk2dTextMesh recordText;
	public tk2dTextMesh KiwisNumText;
	public tk2dTextMesh KiwisSavedText;
    public float[] cloudSpeeds;
    public List<GameObject> clouds = new List<GameObject>();
    public GameObject ParentCloud;


	private int currentScore;
	
    private CryptoRandom rng;

	void Awake() {
		SoundManagerScript.instance.SetMusicOnFromStartWithFade(false, true, true);
		SoundManagerScript.instance.SetAmbiantOn(false);
		SoundManagerScript.instance.PlayGameOver();

        rng = new CryptoRandom();
        
		int lvl = 0;
		if(UserData.instance) {
			lvl =UserData.instance.PlayingLevel;
			recordText.text = i18n.I18n.__("best_int",UserData.instance.HighScore);
		}
		
		// level*(level+1)/2 - level is the sum 1 + ... + (level-1); level 5 gives 15 - 5 = 10,
		// levels 0 and 1 give 0.
		currentScore = (lvl*(lvl+1)/2)-lvl;
    	KiwisNumText.text = currentScore.ToString("0");
    	
		// The plural text is used only above 1, so scores of 0 and 1 get the singular text.
		if(currentScore>1) {
			KiwisSavedText.text = i18n.I18n.__("kiwi_captured_many");
		}else{
			KiwisSavedText.text = i18n.I18n.__("kiwi_captured_one");
		}
        StartCoroutine(AddBalloons());
        
        ParentCloud=GameObject.Find ("Clouds");
	}
	
	void OnDestroy() {
		SoundManagerScript.instance.StopEndScreenTheme();
	}
	
    private IEnumerator AddBalloons() {
        int levelsCleared =0;
        if(UserData.instance) {
            levelsCleared = UserData.instance.PlayingLevel-1;
        }else{
            // Without UserData, 12 balloons are released.
            levelsCleared = 12;
        }
        GameObject prefab = (GameObject) Resources.Load("BalloonGameOver");
        for(int i=0;i<levelsCleared;i++) {
            GameObject newBalloon = (GameObject) Instantiate(prefab);
            // Each balloon keeps the prefab's x and z, takes a y from 3 to 15, then the next waits
            // 3 to 6 seconds.
            newBalloon.transform.position = new Vector3(newBalloon.transform.position.x,9+UnityEngine.Random.Range(-6f,6f),newBalloon.transform.position.z);
            yield return new WaitForSeconds(UnityEngine.Random.Range(3f,6f));
        }
    }
    
    void Start(){
           InvokeRepeating ("AddCloud", 1, 3);
        
    }

	public void Home() {
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
		// GameManager is looked up by name on each press.
		GameObject manager = GameObject.Find("GameManager"); 
		GameManager gameManager = manager.GetComponent<GameManager>();
		gameManager.Home();
	}

	public void Restart() {
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
		GameObject manager = GameObject.Find("GameManager"); 
		GameManager gameManager = manager.GetComponent<GameManager>();
		gameManager.RestartGame();
	}

	public void Share() {
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
		FacebookHelper.ShareScore(currentScore);
	}
	
	void Update() {
		MoveClouds();
	}
	
    void MoveClouds() {
      for (int i = 0; i < clouds.Count; i++) {
      GameObject cloud = clouds[i];
      // Speed is picked by index mod 4, so once four clouds are tracked cloudSpeeds needs at least
      // four entries.
      cloud.transform.position = new Vector3 (cloud.transform.position.x-cloudSpeeds[i%4]*Time.deltaTime, cloud.transform.position.y, cloud.transform.position.z);
      if (cloud.transform.position.x>10f){
        clouds.Remove(cloud);
       Destroy(cloud);
      }
    }
    }
    void AddCloud()
    {        UnityEngine.Random.seed = rng.Next();
  
        GameObject sourceCloud =  clouds [UnityEngine.Random.Range (0,clouds.Count)];
        float maxAlt = Screen.height * 0.6f;
        // The height is a random pixel row in the lower 60% of the screen, turned into world y;
        // new clouds start at x = -20, z = 5.
        int randomAlt = UnityEngine.Random.Range(0, (int)maxAlt);
        float alt = Camera.main.ScreenToWorldPoint(new Vector3(0,randomAlt,0)).y;
        
        Vector3 pos = new Vector3(-20, alt, 5);
        GameObject newCloud = (GameObject) Instantiate(sourceCloud, pos, Quaternion.identity);
        
        // Scale is 0.5 to 1 and the sorting order is 0 or 2 with equal odds.
        newCloud.transform.localScale = Vector2.one * UnityEngine.Random.Range(0.5f, 1f);
        newCloud.transform.parent = ParentCloud.transform;
        tk2dSprite spr = newCloud.GetComponent<tk2dSprite>();
        spr.SortingOrder = UnityEngine.Random.Range(0,2)==0 ? 0 : 2;
        
        clouds.Add (newCloud);

		
	}

}
