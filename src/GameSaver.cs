/*
 * Runs the continue prompt loaded on top of a failed level: a bar shrinks over decisionDuration
 * seconds of unscaled time, and a tap before it runs out calls SaveGame. SaveGame spends
 * kiwiCrushedCount lives and restarts the level, or loads the Buy scene additively when lives fall
 * short; if the bar runs out, game over loads. Awake finds GameController and GameManager by name
 * and marks the controller paused.
 */
using UnityEngine;


public class GameSaver : MonoBehaviour {
    private float elapsedTime = 0f;
    public float decisionDuration = 5f;
    /// <summary>
    /// Full bar width in local units; the mask starts at half of it and moves left by the elapsed
    /// share.
    /// </summary>
    private float barMaxSize = 8.41f;
    public GameObject DepthMask;
    public GameObject cryHappy;
    public GameObject cryCrazy;
    public GameObject crySleeper;
    public GameObject cryStalker;
    public GameObject cryLezard;
    
    public tk2dUIMask maskBox;
    public tk2dTextMesh numLifeNeeded;
    
    private bool timesUp = false;
    private bool savedGame = false;
    private int kiwisToSaveCount = 1;
    
    private GameControllerScript gameController;
    private GameManager manager;
    
	void Awake ()
	{
	    gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        gameController.paused = true;
        manager = GameObject.Find("GameManager").GetComponent<GameManager> ();
	}
    
    void OnDestroy() {
        // Time scale is back to 1 after teardown; the bar counts unscaled time, so it runs
        // whatever timeScale is.
        Time.timeScale = 1;
    }
    
    void Start() {
        SpriteRenderer[] layers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach(SpriteRenderer layer in layers) {
            // Every sprite and mesh renderer under this object goes to the GUI sorting layer at
            // order 4.
            layer.sortingOrder = 4;
            layer.sortingLayerName = "GUI";
        }

        MeshRenderer[] layers2 = gameObject.GetComponentsInChildren<MeshRenderer>();

        foreach(MeshRenderer layer in layers2) {
            layer.sortingOrder = 4;
            layer.sortingLayerName = "GUI";            
        }
        showKiwi(gameController.kiwiToSave);
        
        maskBox.transform.localPosition = new Vector3((barMaxSize*0.5f), 0, maskBox.transform.localPosition.z);
        // Lives asked for equal the lezard count from GameControllerScript, shown as "x2" for two.
        kiwisToSaveCount = gameController.kiwiCrushedCount;
        numLifeNeeded.text = string.Format("x{0}", kiwisToSaveCount);
        
        // The plural key is used only above 1.
        string key = kiwisToSaveCount>1 ?"save_kiwi_test_many" : "save_kiwi_test_one" ;
        GameObject labelKiwi = GameObject.Find("SaveLabel");
        tk2dTextMesh mesh = labelKiwi.GetComponent<tk2dTextMesh>();
        mesh.text = i18n.I18n.__(key);
        
        SoundManagerScript.instance.PlayGameSaverJauge();
    }
    
    void OnApplicationPause (bool pause) {
        Debug.Log ("OnApplicationPause");
        
        if(pause && !savedGame && !timesUp) {
            // Leaving the app counts as a tap on continue, so the player is not sent to game over
            // while away; once continued or timed out, it changes nothing.
            SaveGame();
        }
    }
    
	void Update () {
        if(!savedGame && !timesUp) {
            if(Input.GetMouseButtonDown(0)) {
                SaveGame();
            }else{
                // With decisionDuration 5, after 2.5 s the ratio is 0.5 and the mask x is 4.205 -
                // 4.205 = 0; at 5 s it reaches -4.205.
                elapsedTime+=Time.unscaledDeltaTime;
                float ratio = elapsedTime/decisionDuration;
                float sizeNormalized = (barMaxSize)*ratio;
                
                maskBox.transform.localPosition = new Vector3((barMaxSize*0.5f) - sizeNormalized, 0, maskBox.transform.localPosition.z);
                if(elapsedTime >= decisionDuration){
                    // timesUp stops input and timing, so game over loads only once.
                    timesUp=true;
                    SoundManagerScript.instance.StopGameSaverJauge();
                    manager.LoadGameOverScreen();
                }
            }
        }
        
	}
    
    public void SaveGame() {
        // savedGame is set first so Update and OnApplicationPause ignore later calls.
        savedGame = true;
        SoundManagerScript.instance.StopGameSaverJauge();
        // With 3 lives and 2 needed, 1 life is left, saved, and the level restarts.
        if(UserData.instance.LifeCount >= kiwisToSaveCount) {
            UserData.instance.LifeCount-=kiwisToSaveCount;
            UserData.instance.Save();
            manager.RestartLevel();
        }else{
            Application.LoadLevelAdditive("Buy");
        }
    }
    
    
    public void showKiwi(KiwiScript.KIWI_TYPE kType) {
        switch(kType) {
            // Happy and any type without its own case share this branch.
            case KiwiScript.KIWI_TYPE.Happy:
            default:
                cryHappy.SetActive(true);
                break;
            case KiwiScript.KIWI_TYPE.Crazy:
                cryCrazy.SetActive(true);
                break;
            case KiwiScript.KIWI_TYPE.Sleepy:
                crySleeper.SetActive(true);
                break;
            case KiwiScript.KIWI_TYPE.Stalker:
                cryStalker.SetActive(true);
                break;
            case KiwiScript.KIWI_TYPE.Lezard:
                cryLezard.SetActive(true);
                break;
        }
    }
    
    
    
    
    
}
