/*
 * Shows a pause overlay: on creation it freezes game time, marks the game controller paused,
 * localizes the share label, syncs the sound toggle and subscribes to the confirm dialog's static
 * events. Home and restart open a confirm prefab and set a pending flag, and while either flag is
 * set the other guarded buttons do nothing. Confirm runs a high-score check, then goes home or
 * restarts; cancel only closes the dialog. Destroying the overlay unsubscribes, restores time to 1
 * and hides the banner.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour
{
	GameControllerScript gcScript;

	public tk2dSprite fbSprite;
	Color FacebookColor;

	/// <summary>
	/// At most one of these is set at a time, because each is only set when both are false;
	/// DestroyConfirmView clears both.
	/// </summary>
	bool 		needConfirmToRestart;
	bool 		needConfirmToQuit;

	GameManager manager;
	GameObject confirmView;

	void Awake()
	{
		// Time stays frozen until OnDestroy sets it back to 1.
		Time.timeScale = 0;
		gcScript = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		gcScript.paused = true;
		manager = GameObject.Find("GameManager").GetComponent<GameManager>();

		TextMesh lbl_fb = GameObject.Find("lbl_FB").GetComponent<TextMesh>();
		lbl_fb.text = i18n.I18n.__("share_app");

        if (UserData.instance) { 
			GameObject soundButton = GameObject.Find("MUSIC_TOGGLE");
			tk2dUIToggleButton tb = soundButton.GetComponent<tk2dUIToggleButton>();
			// MusicTogglePressed copies MusicON into SoundFXON, so showing SoundFXON also reflects
			// music.
			tb.IsOn =  UserData.instance.SoundFXON;
			tk2dCameraAnchor tca = soundButton.GetComponent<tk2dCameraAnchor>();
			tca.AnchorCamera = Camera.main;
			tca.AnchorOffsetPixels = new Vector2(0, 470);
        }

		// These events are static, so OnDestroy must remove the handlers or a destroyed overlay
		// would still be called.
		ConfirmScript.didCancel += CancelPressed;
		ConfirmScript.didConfirmed += ConfirmPressed;
    }

	void OnDestroy()
	{
		ConfirmScript.didCancel -= CancelPressed;
		ConfirmScript.didConfirmed -= ConfirmPressed;
		
		Time.timeScale = 1;
		MoPubHelper.hideBanner();
	}

	// Use this for initialization
	void Start()
	{
		FacebookColor = fbSprite.color;

		// GUI layer at order 4 draws the overlay's renderers above other sprites on that layer
		// with lower order.
		foreach (SpriteRenderer rend in gameObject.GetComponentsInChildren<SpriteRenderer>())
		{
			rend.sortingLayerName = "GUI";
			rend.sortingOrder = 4;
		}

		foreach (MeshRenderer rend in gameObject.GetComponentsInChildren<MeshRenderer>())
		{
			rend.sortingLayerName = "GUI";
			rend.sortingOrder = 4;
		}
	}
	
	public void FacebookShareButtonPressed()
	{
		if (!needConfirmToRestart && !needConfirmToQuit)
		{
			FacebookHelper.ShareApp();
		}
	}
	
	public void HomeButtonPressed()
	{
		if (!needConfirmToRestart && !needConfirmToQuit)
		{
			needConfirmToQuit = true;
			ShowConfirmView();
		}
	}
	
	public void ContinueButtonPressed()
	{
		if (!needConfirmToRestart && !needConfirmToQuit)
		{
			gcScript.paused = false;
			// Destroying the overlay runs OnDestroy, which resumes time.
			Destroy(gameObject);
			SoundManagerScript.instance.ToggleTrenchSound();
		}
	}
	
	public void RestartButtonPressed()
	{
		if (!needConfirmToRestart && !needConfirmToQuit)
		{
			needConfirmToRestart = true;
			ShowConfirmView();
		}
	}
	
	public void MusicTogglePressed()
	{
		if (!needConfirmToRestart && !needConfirmToQuit && UserData.instance)
		{
			UserData.instance.MusicON = !UserData.instance.MusicON;
			UserData.instance.SoundFXON = UserData.instance.MusicON;
			SoundManagerScript.instance.SetAmbiantOn(UserData.instance.SoundFXON);
		}
	}
	
	public void SoundTogglePressed()
	{
		// Unlike the music toggle, this runs even while a confirmation is pending.
		UserData.instance.SoundFXON = !UserData.instance.SoundFXON;
		SoundManagerScript.instance.SetAmbiantOn(UserData.instance.SoundFXON);
	}
	
	public void CancelPressed(tk2dUIItem sender)
	{
		DestroyConfirmView();
	}
	
	public void ConfirmPressed(tk2dUIItem sender)
	{
		// Quit is checked before restart.
		if (needConfirmToQuit)
		{
			UserData.instance.HighScoreCheck();
			manager.Home(true);
		}
		else if (needConfirmToRestart)
		{
			UserData.instance.HighScoreCheck();
			manager.RestartGame(true);
		}
		DestroyConfirmView();
	}
	
	void ShowConfirmView()
	{
		confirmView = (GameObject)Instantiate(Resources.Load("ConfirmPrefab"), new Vector3(Camera.main.transform.position.x, 0, -30), Quaternion.identity);
		confirmView.GetComponent<ConfirmScript>().InitWithKeyAndLineCount("confirm", 1);	
	}

	void DestroyConfirmView()
	{
		if (confirmView != null)
		{
			Destroy(confirmView);
		}
		else
		{
			// Falls back to the default clone name when no reference is held.
			GameObject existingConfirmView = GameObject.Find("ConfirmPrefab(Clone)");
			Destroy(existingConfirmView);
		}

		needConfirmToRestart = false;
		needConfirmToQuit = false;
	}
	
	public void BtnPressed (tk2dUIItem sender)
	{
		tk2dSprite[] sprites = sender.GetComponentsInChildren<tk2dSprite>();
		// Darkens fbSprite's current color by 0.2 per channel, e.g. (1, 1, 1) becomes (0.8, 0.8,
		// 0.8); alpha is 1.
		Color c = new Color(fbSprite.color.r - 0.2f, fbSprite.color.g - 0.2f, fbSprite.color.b - 0.2f);
		
		foreach (tk2dSprite sprite in sprites)
		{
			sprite.color = c;
		}
	}
	
	public void BtnReleased (tk2dUIItem sender)
	{
		tk2dSprite[] sprites = sender.GetComponentsInChildren<tk2dSprite>();
		
		foreach (tk2dSprite sprite in sprites)
		{
			// Restores the color captured from fbSprite in Start, for every released button.
			sprite.color = FacebookColor;
		}
	}
	
	public void PlayInterfaceClicSound()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
	}
}
