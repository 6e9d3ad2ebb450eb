/*
 * Drives the home screen: a camera that slides horizontally between the home view at x 0 and the
 * settings view at x -15.36, plus play, help, share and button-tint handlers. OnGUI turns mouse
 * presses into touch states, and a press over any 2D collider under Scrollview turns dragging off
 * so that list can scroll instead. While dragging, Update moves the camera with the pointer; on
 * release, ResetCamera picks the view to settle on and sets shifting. Update then smooth-damps
 * toward targetPosition until one end is reached, where the CamState setter snaps the camera, aims
 * targetPosition at the other view and clears the flags.
 */
using UnityEngine;
using i18n;

/*
	Controls all the interactions on the home screen
*/

public class HomeScript : MonoBehaviour
{
	public GUISettings settings;
	public tk2dTextMesh ScoreLabel;

	[HideInInspector]
	public bool shifting;
	[HideInInspector]
	public bool sliding;
	[HideInInspector]
	public bool ScrollEnabled = true;
	private GameObject gmo;
	private Vector2 touchPoint = Vector2.zero;
	private Vector2 currentPoint = Vector2.zero;
	private float swipeTimer;
	private bool didSwap;
	/// <summary>
	/// World-space distance between the two camera views; the settings view sits at its negative.
	/// </summary>
	private float CameraShiftValue = 15.36f;
	private float velocity;
	private Vector3 targetPosition;

	/// <summary>
	/// Set on the first Play call and not cleared here, so repeated taps start only one game.
	/// </summary>
	private bool lockPlay;

	private enum CameraState
	{
		HomeState,
		SettingsState
	}

	private enum TouchState
	{
		pressed,
		move,
		release,
		idle
	}

	private CameraState _camState { get; set;}

	private void Awake ()
	{
		gmo = GameObject.Find ("GameManager");
	}


	// Use this for initialization
	void Start ()
	{
		ScrollEnabled = true;
		// Starting from the home view, the first Settings slide heads to the settings view.
		targetPosition = new Vector3 (-CameraShiftValue, Camera.main.transform.position.y, Camera.main.transform.position.z);	
		ScoreLabel.text = I18n.__ ("best_int", new object[] { UserData.instance.HighScore });	

		SoundManagerScript.instance.PrepareMainTheme ();
		SoundManagerScript.instance.PrepareInterfaceClicMenu ();
		SoundManagerScript.instance.SetMusicOnFromStartWithFade (UserData.instance.MusicON, true, false);
		// The locker incentive is checked right away; Facebook is loaded three seconds later.
		checkShowCaseIncentive ();
		checkSettings ();
		Invoke ("CheckFbApp", 3);
	}

	void OnApplicationPause(bool paused) {
		if (!paused) {
			// Resuming the app turns dragging back on, since a press on the scroll list may have
			// left it off.
			ScrollEnabled = true;
		}
	}

	void CheckFbApp ()
	{
		if (!UserData.instance.FbAppActivated) {
			FacebookHelper.LoadAndActivateApp ();
		} else {
			FacebookHelper.Load ();
		}
	}
	
	public void checkShowCaseIncentive ()
	{
		Incentive incentive = RemoteConfigHelper.getIncentiveById (Constant.INCENTIVE_LOCKER_ID);		
		// A locker incentive hides the home GUI and loads the incentive popup scene on top of this
		// one.
		if (incentive != null) {			
			GameObject.Find ("GUI_HOME").SetActive (false);
			Application.LoadLevelAdditive ("PopupIncentive");
		}
	}

	public void checkSettings ()
	{	
	
	}

	public void Play ()
	{
		if (!lockPlay) {
			lockPlay = true;
			// A player with no games played yet is sent to the tutorial instead of a game.
			if (UserData.instance.nbGamePlayed != 0) {
				SoundManagerScript.instance.PrepareInGameSounds ();
				GameManager gm = gmo.GetComponent<GameManager> ();
				gm.RestartGame (false);
			} else {
				Help ();
			}
		}
	}

	public void Share ()
	{
		FacebookHelper.ShareApp ();
	}
    
	public void Help ()
	{
		SoundManagerScript.instance.PrepareInGameSounds ();
		SoundManagerScript.instance.PrepareAmbiantSound (0);
		Application.LoadLevelAsync ("Tutorial");
	}

	private void checkForScroll ()
	{
		// The colliders are looked up once and cached in listBoxCollider.
		if (listBoxCollider == null) {
			listBoxCollider = GameObject.Find ("Scrollview").GetComponentsInChildren<BoxCollider2D> ();
		}		
		foreach (BoxCollider2D bc in listBoxCollider) {
			// Only the pointer position at the moment of the call is tested; a hit on any one
			// collider turns dragging off.
			if (bc.OverlapPoint ((Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition))) {					
				ScrollEnabled = false;
				return;
			}
		}
		ScrollEnabled = true;
		return;
	}	

	private CameraState CamState {
		get {
			return _camState;
		}
		set {
			_camState = value;
			
			// Snaps the camera to the exact end of the view it reached and aims targetPosition at
			// the other view, so a later Settings call slides the opposite way.
			switch (_camState) {
				
			case CameraState.HomeState:
				Camera.main.transform.position = new Vector3 (0, Camera.main.transform.position.y, Camera.main.transform.position.z);
				targetPosition = new Vector3 (-CameraShiftValue, Camera.main.transform.position.y, Camera.main.transform.position.z);	
				break;
			case CameraState.SettingsState:
				Camera.main.transform.position = new Vector3 (-CameraShiftValue, Camera.main.transform.position.y, Camera.main.transform.position.z);
				targetPosition = new Vector3 (0, Camera.main.transform.position.y, Camera.main.transform.position.z);
				break;
			}
			shifting = false;
			didSwap = false;
			ScrollEnabled = true;
		}

	}

	public void PlayInterfaceClicSound ()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu (0);
	}
	
	public void PlayInterfaceClicSoundPLAYBtn ()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu (1);
	}

	public void BtnPressed (tk2dUIItem sender)
	{
		tk2dSprite[] tks = sender.GetComponentsInChildren<tk2dSprite> ();
		foreach (tk2dSprite tk in tks) {	
			tk.color = Color.gray;
		}
	}
	
	public void BtnReleased (tk2dUIItem sender)
	{
		tk2dSprite[] tks = sender.GetComponentsInChildren<tk2dSprite> ();
		
		foreach (tk2dSprite tk in tks) {			
			tk.color = Color.white;
		}
	}

	public void Settings ()
	{		
		shifting = true;					
	}

	public void ReloadData ()
	{
		if (UserData.instance) {
			ScoreLabel.text = I18n.__ ("best_int", new object[] { UserData.instance.HighScore });
		}
	}

	private float GetWorldDistance (Vector2 pointA, Vector2 pointB)
	{
		Vector2 xA = (Vector2)Camera.main.ScreenToWorldPoint (pointA);
		Vector2 xB = (Vector2)Camera.main.ScreenToWorldPoint (pointB);
		return Vector2.Distance (xA, xB);
	}

	void Update ()
	{
		if (shifting) {
			// With didSwap false, a camera still at the end of its current view falls through to
			// SmoothDamp instead of snapping back, which lets a shift leave its starting view.
			// After ResetCamera sets didSwap, either end may finish the shift, including a return
			// to the starting view. An end counts as reached within 0.05 units.
			if (Camera.main.transform.position.x <= -CameraShiftValue + 0.05f && (CamState != CameraState.SettingsState || didSwap)) {				
				CamState = CameraState.SettingsState;
			} else if (Camera.main.transform.position.x >= -0.05f && (CamState != CameraState.HomeState || didSwap)) {
				CamState = CameraState.HomeState;
			} else {
				// The smooth time follows frame time, about 0.21 seconds at 30 frames per second.
				float newX = Mathf.SmoothDamp (Camera.main.transform.position.x, targetPosition.x, ref velocity, 6.2f * Time.deltaTime);
				Camera.main.transform.position = new Vector3 (newX, Camera.main.transform.position.y, Camera.main.transform.position.z);
			}
		} else if (this.ScrollEnabled) {
			if (touchState == TouchState.move) {
				currentPoint = (Vector2)Input.mousePosition;				
				swipeTimer += Time.deltaTime;					
				
				Vector2 _touchPoint = (Vector2)Camera.main.ScreenToWorldPoint (touchPoint);
				Vector2 _currentPoint = (Vector2)Camera.main.ScreenToWorldPoint (currentPoint);
				// Positive when the pointer has moved left since the press.
				float worldDistance = _touchPoint.x - _currentPoint.x;
				
				// Example: in the home view a drag 4 units right gives -4, moving the camera 4
				// units toward settings; in the settings view a drag 4 units left gives 4 - 15.36
				// = -11.36. The clamp keeps the camera between the two views.
				float pos = Mathf.Clamp (worldDistance + ((CamState == CameraState.HomeState) ? 0 : -(CameraShiftValue)), -CameraShiftValue, 0);
				Camera.main.transform.position = new Vector3 (pos, Camera.main.transform.position.y, Camera.main.transform.position.z);
			} else if (touchState == TouchState.release) {	
				// The touchState setter already handled the release when OnGUI set it; here the
				// state only goes back to idle.
				touchState = TouchState.idle;
			}
		
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is also what the Android back button sends in Unity, so back quits the app.
			Application.Quit ();
		}		
	}

	/// <summary>
	/// Mouse input is sampled in OnGUI; a press over a scroll collider stops the touch state from
	/// changing; the next press is checked again.
	/// </summary>
	void OnGUI ()
	{
		// Without the second condition, once checkForScroll turned dragging off no later press
		// could turn it back on.
		if (ScrollEnabled || (scrollViewPressed && Input.GetMouseButtonDown (0))) {
			if (Input.GetMouseButtonDown (0)) {
				checkForScroll ();
				scrollViewPressed = !ScrollEnabled;
				if (ScrollEnabled) {
					touchState = TouchState.pressed;
				}
			}
			if (Input.GetMouseButton (0)) {
				if (this.ScrollEnabled) {
					touchState = TouchState.move;
				}
			}
	
			if (Input.GetMouseButtonUp (0)) {
				if (this.ScrollEnabled) {
					touchState = TouchState.release;				
				}
			}
		}
	}
	
	void ResetCamera ()
	{	
		if (CamState == CameraState.HomeState) {
			// From home, a drag past 10% of the distance (x below -1.536) settles on settings;
			// anything less returns home.
			if (Camera.main.transform.position.x < -CameraShiftValue * 0.1f) {
				targetPosition = new Vector3 (-CameraShiftValue, Camera.main.transform.position.y, Camera.main.transform.position.z);
				shifting = true;
				didSwap = true;
			} else {
				targetPosition = new Vector3 (0, Camera.main.transform.position.y, Camera.main.transform.position.z);
				shifting = true;
				didSwap = true;
			}
		} else if (CamState == CameraState.SettingsState) {
			// From settings, the camera goes home once it is more than 10% of the way back (x
			// above -13.824); otherwise it stays.
			if (Camera.main.transform.position.x > -CameraShiftValue * 0.9f) {
				targetPosition = new Vector3 (0, Camera.main.transform.position.y, Camera.main.transform.position.z);
				shifting = true;
				didSwap = true;
			} else {
				targetPosition = new Vector3 (-CameraShiftValue, Camera.main.transform.position.y, Camera.main.transform.position.z);
				shifting = true;
				didSwap = true;
			}
		}
	}

	private TouchState _touchState { get; set;}

	private TouchState touchState {
		get {
			return _touchState;
		}
		set {
			_touchState = value;
			
			switch (_touchState) {
			case TouchState.pressed:
				// The press point anchors the drag distance that Update computes.
				touchPoint = (Vector2)Input.mousePosition;
				break;
			
			case TouchState.release:
				currentPoint = Vector2.zero;
				swipeTimer = 0;	
				// Each release at once chooses the view to settle on.
				ResetCamera ();
				break;
			}
		}
	}

	private BoxCollider2D[] listBoxCollider;
	[HideInInspector]
	public bool scrollViewPressed;
}
