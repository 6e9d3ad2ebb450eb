/*
 * Runs one level: it picks how many kiwis of each of five kinds to spawn from the level number,
 * stores that mix in UserData.KIWI_LAST_LEVEL and places the kiwis at points from the slicer. Each
 * AreaRemoved call adds the cut share of the slicer's original area to progress. When progress
 * passes targetPercent the level ends, in success, or in a game over if a lezard kiwi is still
 * alive. GameOver pauses every GameObject by message, shows a hole prefab and three seconds later
 * loads the GameSaver scene additively, which reads kiwiToSave and kiwiCrushedCount from this
 * object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameControllerScript : MonoBehaviour {

    /// <summary>
    /// Slot indexes into UserData.instance.KIWI_LAST_LEVEL; the spawn loops and intro checks go
    /// through the kinds in this order.
    /// </summary>
    private const int KIWI_HAPPY_ID = 0;
    private const int KIWI_CRAZY_ID = 1;
    private const int KIWI_SLEEPY_ID = 2;
    private const int KIWI_STALKER_ID = 3;
    private const int KIWI_LEZARD_ID = 4;

    public GameObject prefabHappy;
    public GameObject prefabCrazy;
    public GameObject prefabSleepy;
    public GameObject prefabStalker;
    public GameObject prefabLezard;

    /// <summary>
    /// Share of the starting area, in percent, that must be cut away to end the level.
    /// </summary>
    public int targetPercent = 65;
    public int kiwiCrushedCount = 0;

    public KiwiSlicer slicer;
    
    [HideInInspector]
    public bool gameOver = false;
    [HideInInspector]
    public bool paused = false;
    [HideInInspector]
	public bool win = false;
    
    public GameObject BirdiePrefab;
    
    [HideInInspector]
    public GameObject[] Kiwis;
    
    [HideInInspector]
    public float progress = 0; // 0 --> 1
    [HideInInspector]
    public float originalArea;
    
    [HideInInspector]
    public KiwiScript.KIWI_TYPE kiwiToSave;
    
    /// <summary>
    /// Used in this class only to reseed UnityEngine.Random in RandomEnum.
    /// </summary>
    private CryptoRandom rng;
	

	void Awake() {
		rng = new CryptoRandom();
	}

	// Use this for initialization
	void Start () {
        createKiwis();
        
        progress = 0;
        
        SoundManagerScript.instance.SetMusicOnFromStartWithFade(false, false,true);
        SoundManagerScript.instance.SetAmbiantOn(UserData.instance.SoundFXON);
        SoundManagerScript.instance.sourdineON=false;
        
        MoPubHelper.hideBanner();
        
        // A new interstitial is requested at level start only when MoPubManager reports that one
        // can be loaded.
        if(MoPubManager.canLoadInterstitial()) {
            MoPubHelper.requestInterstitial(null);
        }
	}
	
	private void createKiwis() {
        // The level number is also the kiwi count, so level 5 spawns five kiwis.
        int totalKiwis = UserData.instance.PlayingLevel;
        int happy = UserData.instance.KIWI_LAST_LEVEL[KIWI_HAPPY_ID];
        int crazy = UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID];
        int sleepy = UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID];
        int stalker = UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID];
        int lezard = UserData.instance.KIWI_LAST_LEVEL[KIWI_LEZARD_ID];
        
        // The stored mix is reused when its five counts add up to the level, so a restarted level
        // keeps the same kinds. After NextLevel raises the level the sum no longer matches and a
        // new mix is drawn.
        if(totalKiwis!=happy+crazy+sleepy+stalker+lezard) {
            happy = 0;
            crazy = 0;
            sleepy = 0;
            stalker = 0;
            lezard = 0;
            
            int typeRotation = 0;
            
            // New kinds come in with the level: only happy below 3, sleepy from 3, a first stalker
            // at 6, crazy at 9 and lezard at 12.
            if(totalKiwis<3) {
                happy = totalKiwis;
            
            }else if(totalKiwis==3) {
                happy = 2;
                sleepy = 1;
            
            }else if(totalKiwis<6) {
                // Int Range excludes the top, so at level 4 sleepy is 1 to 4 and happy takes the
                // rest, possibly 0.
                sleepy = UnityEngine.Random.Range(1,totalKiwis+1);
                happy = totalKiwis-sleepy;
                
            }else if(totalKiwis==6) {
                stalker = 1;
                // At level 6 sleepy is 1 to 4, so with the one stalker, happy is also 1 to 4.
                sleepy = UnityEngine.Random.Range(1,totalKiwis-1);
                happy = totalKiwis - stalker - sleepy;
            
            }else if(totalKiwis<9) {
                
                // Happy is 0 to 5 and sleepy 0 to whatever is left; stalker gets the remainder,
                // e.g. level 7 with happy 5 and sleepy 0 gives stalker 2.
                happy = UnityEngine.Random.Range(0,6);
                sleepy = UnityEngine.Random.Range(0,totalKiwis+1-happy);
                stalker = totalKiwis - happy - sleepy;
            
            }else if(totalKiwis==9) {
                crazy = 1;
                happy = UnityEngine.Random.Range(0,6);
                sleepy = UnityEngine.Random.Range(1,totalKiwis-happy);
                stalker = totalKiwis - happy - crazy - sleepy;
            
            }else if(totalKiwis<12) {
                happy = UnityEngine.Random.Range(0,6);
                sleepy = UnityEngine.Random.Range(1,totalKiwis-happy-1);
                stalker = UnityEngine.Random.Range(1,totalKiwis+1-happy-sleepy);
                crazy = totalKiwis-happy-stalker-sleepy;
            
            }else if(totalKiwis==12) {
                lezard = 1;
                happy = UnityEngine.Random.Range(0,6);
                sleepy = UnityEngine.Random.Range(1,totalKiwis-happy-1);
                stalker = UnityEngine.Random.Range(1,totalKiwis+1-lezard-happy-sleepy);
                crazy = totalKiwis-happy-stalker-sleepy-lezard;
            
            }else if(totalKiwis<17) {
                // Lezard is 0 to totalKiwis/6 - 1, so at level 13 it is 0 or 1.
                lezard = UnityEngine.Random.Range(0,totalKiwis/6);
                happy = UnityEngine.Random.Range(0,13-lezard);
                sleepy = UnityEngine.Random.Range(0,totalKiwis-2-lezard-happy);
                stalker = UnityEngine.Random.Range(0,totalKiwis+1-lezard-happy-sleepy);
                crazy = totalKiwis-lezard-happy-sleepy-stalker;
            
            }else {
                // From level 17 happy has a floor of totalKiwis/7 to totalKiwis/2 - 1; at level 20
                // that floor is 2 to 9.
                int minHappy = UnityEngine.Random.Range(totalKiwis/7, totalKiwis/2);
                lezard = UnityEngine.Random.Range(0,totalKiwis/6);
                happy = UnityEngine.Random.Range(minHappy,totalKiwis+1-lezard);
                sleepy = UnityEngine.Random.Range(0,totalKiwis+1-lezard-happy);
                stalker = UnityEngine.Random.Range(0,totalKiwis+1-lezard-happy-sleepy);
                crazy = totalKiwis-lezard-happy-sleepy-stalker;
                typeRotation = UnityEngine.Random.Range(0,3);
            }
            
            // typeRotation is non-zero only in the branch above; it rotates the crazy, sleepy
            // and stalker counts among those three types so no type always gets the same share.
            if(typeRotation==0) {
                UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID] = crazy;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID] = sleepy;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID] = stalker;
            }else if(typeRotation==1) {
                UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID] = stalker;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID] = crazy;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID] = sleepy;
            }else if(typeRotation==2) {
                UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID] = sleepy;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID] = stalker;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID] = crazy;
            }
            
            // A level drawn as only stalkers becomes a level of only sleepy kiwis, e.g. level 7
            // with happy 0 and sleepy 0.
            if(UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID]==totalKiwis) {
                UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID] = 0;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID] = totalKiwis;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID] = 0;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_HAPPY_ID] = 0;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_LEZARD_ID] = 0;
            
            }else {
                // Happy and lezard are written only here; crazy, sleepy and stalker were written
                // above.
                UserData.instance.KIWI_LAST_LEVEL[KIWI_HAPPY_ID] = happy;
                UserData.instance.KIWI_LAST_LEVEL[KIWI_LEZARD_ID] = lezard;
            }
            
        }
        
        // Counts are read back from UserData so the reused and the freshly drawn mix spawn through
        // the same path.
        happy = UserData.instance.KIWI_LAST_LEVEL[KIWI_HAPPY_ID];
        crazy = UserData.instance.KIWI_LAST_LEVEL[KIWI_CRAZY_ID];
        sleepy = UserData.instance.KIWI_LAST_LEVEL[KIWI_SLEEPY_ID];
        stalker = UserData.instance.KIWI_LAST_LEVEL[KIWI_STALKER_ID];
        lezard = UserData.instance.KIWI_LAST_LEVEL[KIWI_LEZARD_ID];
        
        // One slot per kiwi; the five loops fill it in slot order through tablePos, happy first
        // and lezard last.
        Kiwis = new GameObject[totalKiwis];

        int tablePos = 0;
        
        for(int i=0;i<happy;i++) {
            Kiwis[tablePos] = AddKiwi(prefabHappy);
            tablePos++;
        }
        
        for(int i=0;i<crazy;i++) {
            Kiwis[tablePos] = AddKiwi(prefabCrazy);
            tablePos++;
        }
        
        for(int i=0;i<sleepy;i++) {
            Kiwis[tablePos] = AddKiwi(prefabSleepy);
            tablePos++;
        }
        
        for(int i=0;i<stalker;i++) {
            Kiwis[tablePos] = AddKiwi(prefabStalker);
            tablePos++;
        }
        
        for(int i=0;i<lezard;i++) {
            Kiwis[tablePos] = AddLezard(prefabLezard);
            tablePos++;
        }
        
        // At most one new kind is introduced per level, checked in slot order, and its Known flag
        // is set so its intro shows only once.
        if(happy>0 && !UserData.instance.HappyKnown) {
            PresentKiwi("happy");
            UserData.instance.HappyKnown=true;
        }else if(crazy>0 && !UserData.instance.CrazyKnown) {
            PresentKiwi("crazy");
            UserData.instance.CrazyKnown=true;
        }else if(sleepy>0 && !UserData.instance.SleepyKnown) {
            PresentKiwi("sleepy");
            UserData.instance.SleepyKnown=true;
        }else if(stalker>0 && !UserData.instance.StalkerKnown) {
            PresentKiwi("stalker");
            UserData.instance.StalkerKnown=true;
        }else if(lezard>0 && !UserData.instance.LezardKnown) {
            PresentKiwi("george");
            UserData.instance.LezardKnown=true;
        }
	}
	
    private void PresentKiwi(String kiwiType) {
        GameObject presentKiwiPrefab = (GameObject) Instantiate(Resources.Load("KiwiPresPrefab"), new Vector3(0,0,-20), Quaternion.identity);
        presentKiwiPrefab.GetComponentInChildren<PresentKiwiScript>().InitWithName(kiwiType);
    }
    
    private GameObject AddKiwi(GameObject prefab) {
        GameObject kiwiClone = (GameObject) Instantiate(prefab);
        Vector2 kiwiPos = slicer.getPointInsidePolygon();
        kiwiClone.transform.position = new Vector3(kiwiPos.x,kiwiPos.y,-5.5f);
        return kiwiClone;
    }
    
    private GameObject AddLezard(GameObject prefab) {
        GameObject kiwiClone = (GameObject) Instantiate(prefab);
        // Lezards are placed by the slicer with a 0.5 minimum ratio from the centre. createKiwis
        // spawns kiwis before it sets LezardKnown, so on the level that introduces lezards their
        // timers start off until AwakeLezards runs.
        Vector2 kiwiPos = slicer.getPointInsidePolygonWithMinRatioFromCenter(0.5f);
        kiwiClone.transform.position = new Vector3(kiwiPos.x,kiwiPos.y,-5.5f);
        if(!UserData.instance.LezardKnown) {
        	kiwiClone.GetComponentInChildren<KiwiScript>().lezardTimerOn=false;
        }
        return kiwiClone;
    }
    
    /// <summary>
    /// Turns on the timer of every lezard in Kiwis, undoing the switch-off in AddLezard.
    /// </summary>
    public void AwakeLezards() {
        for(int i=0;i<Kiwis.Length;i++) {
            KiwiScript currentKiwi = Kiwis[i].GetComponentInChildren<KiwiScript>();
            if(currentKiwi.kType == KiwiScript.KIWI_TYPE.Lezard) {
                currentKiwi.lezardTimerOn = true;
            }
        }
    }
    
    private void removeAllKiwis() {
        for(int i=0;i<Kiwis.Length;i++) {
            GameObject kiwi = Kiwis[i];
            Destroy(kiwi);
        }
        Kiwis = new GameObject[0];
    }
    
    /// <summary>
    /// The kiwi is destroyed and Kiwis is rebuilt without it, so every later index moves down by
    /// one.
    /// </summary>
    public void removeKiwiAt(int index) {
        GameObject deletedKiwi = Kiwis[index];
        List<GameObject> updatedKiwis = new List<GameObject>(Kiwis);
        Destroy(deletedKiwi);
        updatedKiwis.Remove(deletedKiwi);
        Kiwis = updatedKiwis.ToArray();
        updatedKiwis.Clear();
    }
    
    public T RandomEnum<T>() {
        // This sets the global UnityEngine.Random seed, which also affects every later Random call
        // in the game.
        UnityEngine.Random.seed = rng.Next();
        T[] values = (T[]) Enum.GetValues(typeof(T));
        // Range with ints is exclusive at the top, so any enum value may be returned.
        return values[UnityEngine.Random.Range(0,values.Length)];
    }
    
    public void GameOver(Vector2 kiwiPosition, KiwiScript.KIWI_TYPE kType, int crushedCount) {
        gameOver = true;
        kiwiCrushedCount = crushedCount;
        SoundManagerScript.instance.PlayCrushed();
        SoundManagerScript.instance.StopInGameRandomSounds();
        kiwiToSave = kType;
        // Every GameObject gets OnPauseGame; those without the method are skipped because of
        // DontRequireReceiver.
        object[] objects = FindObjectsOfType(typeof(GameObject));
        foreach(GameObject go in objects)
        {
            go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
        }
        showHole(kiwiPosition, kType);    
    }
    
    private void showHole(Vector2 holePosition, KiwiScript.KIWI_TYPE type) {
        GameObject failPrefab = (GameObject) Instantiate(Resources.Load("FailPrefab"));
        HoleScript hScript = failPrefab.GetComponentInChildren<HoleScript>();
        GameObject crushedLabel = hScript.crushedText;
        if(crushedLabel!=null) {
            i18nScript currentScript = crushedLabel.GetComponent<i18nScript>();
            // The label key depends on whether the kiwi to save is a lezard.
            currentScript.key = (type==KiwiScript.KIWI_TYPE.Lezard ? "lezard_alive" : "crushed");
            print ("fail label wrap at : " + currentScript.wrapLenght);
            currentScript.UpdateLabel();
        }
        
        hScript.ShowHoleAtLocationWithDelay(holePosition, 0.5f);
        
        // Invoke calls showGameSaver by name after 3 seconds.
        Invoke("showGameSaver", 3.0f);
    }
    
    public void showGameSaver() {
        StartCoroutine("loadSaverAdditive");
    }
    
    private IEnumerator loadSaverAdditive() {
				GameObject hole = GameObject.Find("FailPrefab(Clone)");
				// Additive loading keeps this scene, so GameSaver can still find GameController;
				// the hole is destroyed one frame later.
				Application.LoadLevelAdditive("GameSaver");
				yield return null;
				Destroy(hole);
	}
    
    private void showSuccess() {
        SoundManagerScript.instance.StopInGameRandomSounds();
        win = true;
        GUIScript gui = GameObject.Find("GUI").GetComponent<GUIScript>();
        // Ending with a GUIScript.SlashCount below the level number adds a birdie and a 2.5 s
        // wait; otherwise the win screen comes after 0.05 s.
        if(gui.SlashCount<UserData.instance.PlayingLevel) {
            Instantiate (BirdiePrefab);
            Invoke("LoadWinScreen", 2.5f);
        }else{
            Invoke("LoadWinScreen", 0.05f);
        }
    }
    
    private void LoadWinScreen() {
        GameObject prefab = Resources.Load("BalloonWin") as GameObject;
        Instantiate(prefab);
    }
    
    public void AreaRemoved(float areaRemoved) {
        // The sign is dropped, so a cut reported as negative still adds progress.
        areaRemoved = Mathf.Abs(areaRemoved);
        // With originalArea 100, cuts of 30 then 40 give progress 0.3 then 0.7; with targetPercent
        // 65 the second cut ends the level.
        progress += (areaRemoved / slicer.originalArea);
        float targetRatio = targetPercent/100.0f;
        // gameOver and win make only the first crossing end the level; any other cut, including
        // those after the end, shakes the camera.
        if(progress>targetRatio && !gameOver && !win) {
            gameOver = true;
            GameObject timerText = GameObject.Find("TimerText");
            if(timerText) {
                timerText.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
            }
            // Trigger level end
            bool noLezard = true;
            Vector2 lezardPosition = Vector2.zero;
            int crushedCount = 0;
            for(int i=0;i<Kiwis.Length;i++) {
                // KiwiScript may sit on the root or on a child, so both are tried.
                KiwiScript kScript = Kiwis[i].GetComponent<KiwiScript>();
                if(!kScript) kScript=Kiwis[i].GetComponentInChildren<KiwiScript>();
                KiwiScript.KIWI_TYPE aType = kScript.kType;
                // Each lezard not Dead adds one to crushedCount, which GameSaver reads as the
                // number of lives to spend.
                if(aType==KiwiScript.KIWI_TYPE.Lezard && kScript.KiwiState!=KiwiScript.KIWI_STATES.Dead) {
                    noLezard=false;
                    kiwiToSave = aType;
                    lezardPosition = kScript.gameObject.transform.position;
                    crushedCount++;
                }
            }
            if(!noLezard) {
                for(int i=0;i<Kiwis.Length;i++) {
                    KiwiScript kScript = Kiwis[i].GetComponent<KiwiScript>();
                    if(!kScript) kScript=Kiwis[i].GetComponentInChildren<KiwiScript>();
                    // Every kiwi's animator is stopped before GameOver runs.
                    kScript.stopAnimator();
                }
                GameOver(lezardPosition, KiwiScript.KIWI_TYPE.Lezard, crushedCount);    
            }else{
                showSuccess();
            }
        }else{
            Camera.main.GetComponent<CamShake>().ShakeCamera();
        }
	}
}
