/*
 * Turns two taps on the play field into a wall. The first tap drops a marker and starts a
 * two-second timeout, and the second tap sets the other end. On release, a long enough line is
 * passed to KiwiSlicer to find its crossing points, and two trenches are dug from those points
 * toward their midpoint. The static trenchDidFinish event then hands control to TrenchDidFinish,
 * which slices the field and spawns a WallBuilder. buildingWall blocks new taps from Update until
 * that happens.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(GUIScript))]
public class TwoTouchesScript : MonoBehaviour {

	public KiwiSlicer slicer;
	public GameControllerScript gameController;
	public TutoControllerScript tutoController;
	public GameObject newTrench;
	public GUIScript gui;


	/// <summary>
	/// Set by a successful action() and cleared by the first TrenchDidFinish; while it is true,
	/// Update takes no new wall points.
	/// </summary>
	bool buildingWall;

	// Pause Collider
	public tk2dUIItem PauseButton;
	private bool touchingGUI = false;


	//current flag building
	GameObject currentFlag;
	tk2dSprite currentFlagSprite;

	public bool tutorialMode;
	float touchDelay = 2f;

	private void CheckGUITouch() {
		if(tutorialMode == false && gameController.paused == false) {
			if (Input.GetMouseButtonDown(0)) {
				Vector3 pTouch = getTouchPos();
				// Update runs this before its own input checks, so flagging a pause-button or
				// sleeper tap stops Update from taking that same press as a wall point.
				if (pauseCollider2D.OverlapPoint(pTouch)) {
					touchingGUI = true;
				}else{
					//check clics sur les sleepers endormis
					if(gameController.Kiwis != null){
						foreach(GameObject k in gameController.Kiwis){
							if(k != null){
								try{
									CircleCollider2D collider = k.GetComponent<CircleCollider2D>();
									KiwiScript kScript = k.GetComponentInChildren<KiwiScript>();

									// Only a Sleepy kiwi that is still sleeping and under the tap
									// is woken; the press is then marked so Update won't also use
									// it as a wall point.
									if(kScript.kType == KiwiScript.KIWI_TYPE.Sleepy && collider.OverlapPoint(pTouch) && kScript.SleeperState == KiwiScript.SLEEPER_STATES.Sleeping){
										sleeperTouch = true;
										kScript.AwakeKiwi();
									}

								}catch(NullReferenceException){
									// A kiwi missing either component ends up here and is only
									// logged; the loop goes on with the next kiwi.
									Debug.Log("Does a kiwi has made a backpack ? ///");
								}
							}
						}
					}
				}
			}
		}

		// Both flags clear on any release, even in tutorial mode or while paused.
		if (Input.GetMouseButtonUp(0))
		{
			touchingGUI = false;
			sleeperTouch = false;
		}
	}
	bool sleeperTouch;
	void Update () {
		CheckGUITouch();
		if(tutorialMode == false || (tutorialMode == true && tutoController.touchEnabled == true)){
			if(buildingWall == false) {
				if(tutorialMode || (tutorialMode == false && gameController.gameOver == false && gameController.paused == false)) {
					//check first touch
					if (Input.GetMouseButtonDown(0) && touchingGUI == false && sleeperTouch == false) {
						Vector3 pTouch = getTouchPos();

						// Vector2.zero marks an unset point, so the first press fills p1 and drops
						// the marker, and a later press sets p2.
						if (p1 == Vector2.zero) {
							p1 = new Vector2(pTouch.x, pTouch.y);
							addTouchAtPoint(p1);
						}else{
							p2 = new Vector2(pTouch.x, pTouch.y);
						}
					}

					//check touching
					if (Input.GetMouseButtonUp(0) && p1 != Vector2.zero && p2 != Vector2.zero) {
						float touchDistance = Vector2.Distance(p1, p2);
						// Ends under half a world unit apart count as a mistap and clear both
						// points and the marker.
						if (touchDistance > .5f) {
							action();
						}else{
							ResetTouch();
						}
					}

				}
			}
		}

		//check two touch disparition
		if(tutorialMode == false && timer != 0f) {
			// Only a lone first point times out; once p2 is set, the marker just keeps fading.
			// Mathf.Lerp clamps its t, so with the 2 s delay alpha stays 1 for the first second,
			// then falls, e.g. 0.5 with half a second left.
			if (Time.time >= timer && p1 != Vector2.zero && p2 == Vector2.zero) {
				ResetTouch();
			}else{
				ClapasFade();
			}
		}

	}

	void ResetTouch() {
		p1 = Vector2.zero;
		p2 = Vector2.zero;
		timer = 0f;

		if (currentFlag) {
			Destroy(currentFlag);
			currentFlagSprite = null;
		}
	}

	/// <summary>
	/// Extends the p1–p2 segment 100 units past both ends and reports whether that line crosses any
	/// collider on the Kiwis layer.
	/// </summary>
	bool TutorialKiwiCheck()
	{
		Vector2 originPoint = Vector2.MoveTowards(p1, p2, -100);
		Vector2 targetPoint = Vector2.MoveTowards(p2, p1, -100);
		int layerMask = 1 << LayerMask.NameToLayer("Kiwis"); 

		RaycastHit2D hit = Physics2D.Linecast(originPoint,targetPoint,layerMask);
		if(hit.collider != null)
		{
			return true;
		}

		return false;
	}

	public void addTouchAtPoint(Vector2 point) {

		// When the tutorial feeds points itself, the first call stores p1 and still drops the
		// marker below; the second stores p2 and fires action() at once, with no marker.
		if (tutorialMode && !tutoController.touchEnabled)
		{
			if (p1 == Vector2.zero) {
				p1 = new Vector2(point.x, point.y);
			}else{
				p2 = new Vector2(point.x, point.y);

				action();
				return;
			}
		}

		// timer is the moment a lone first point expires; zero means no timer is running.
		timer = Time.time + touchDelay;
		currentFlag = (GameObject)Instantiate(ic_clapas, new Vector3(p1.x, p1.y, -7.0f), Quaternion.identity);
		currentFlagSprite = currentFlag.GetComponent<tk2dSprite>();
		SoundManagerScript.instance.PlayInterfaceClicInGame ();
		
		currentFlagSprite.color = Color.white;
	}

	Vector3 getTouchPos() {
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	void ClapasFade(){
		Color color = currentFlagSprite.color;
		color.a = Mathf.Lerp(0.0f, 1.0f, timer - Time.time);
		currentFlagSprite.color = color;
	}

	void action() {
		// Pushing each point 100 units away from the other turns the tapped pair into a long line,
		// so the crossings depend on the line's position and direction, not on how far apart the
		// taps were.
		Vector2 originPoint = Vector2.MoveTowards(p1, p2, -100);
		Vector2 targetPoint = Vector2.MoveTowards(p2, p1, -100);
		Vector2[] limitsPoints = KiwiSlicer.getOverlapPointsFromPoints(originPoint, targetPoint);

		// A null result, or crossings 3 units apart or less, builds nothing, but the touch state
		// is still reset below. Example: crossings 10 apart are pulled in by 1.2 each to 7.6
		// apart, and each trench digs 3.8 to the midpoint.
		if (limitsPoints != null && Vector2.Distance(limitsPoints[0], limitsPoints[1]) > 3f)
		{
			buildingWall = true;

			//rapprocher les deux points d'intersection pour raccourcir le mur
			limitsPoints[0] = Vector2.MoveTowards(limitsPoints[0], limitsPoints[1], 1.2f);
			limitsPoints[1] = Vector2.MoveTowards(limitsPoints[1], limitsPoints[0], 1.2f);

			/*Trois aires pour la construction chaque direction du mur, d'une intersection
			 *  au ponit de contact au milieu, chacun des point d'intersection est attribué
			 *  à un mur*/
			Vector2 contactPoint = Vector2.Lerp(limitsPoints[0], limitsPoints[1], 0.5f);

			// Both trenches carry the whole shortened line, so whichever finishes first can pass
			// the full wall to TrenchDidFinish.
			GameObject instance = (GameObject)Instantiate(newTrench);
			TrenchScript trench = instance.GetComponent<TrenchScript>();
			trench.completeLine = new Vector2[] {limitsPoints[0], limitsPoints[1]};
			
			GameObject instance2 = (GameObject)Instantiate(newTrench);
			TrenchScript trench2 = instance2.GetComponent<TrenchScript>();
			trench2.completeLine = new Vector2[] {limitsPoints[0], limitsPoints[1]};
		
			trench.BuildTrenchFromTo(limitsPoints[0], contactPoint);
			trench2.BuildTrenchFromTo(limitsPoints[1], contactPoint);


			if(tutorialMode == false){
				gui.SlashCount ++;
				UserData.instance.CurrentGameSlashCount++;
			}
		}

		originPoint = Vector2.zero;
		targetPoint = Vector2.zero;
		limitsPoints = null;


		ResetTouch();
	}

	void Awake() {
		// The event is static, so OnDestroy removes the handler; otherwise it would keep firing
		// into a destroyed component.
		TrenchScript.trenchDidFinish += TrenchDidFinish;
		p1 = Vector2.zero;
		p2 = Vector2.zero;

		ic_clapas = (GameObject)Resources.Load("ic_clapas");

		// pause button collider
		if (tutorialMode == false) {
			// The pause collider only exists outside tutorial; CheckGUITouch reads it only then too.
			pauseCollider2D = PauseButton.GetComponent<BoxCollider2D>().collider2D;
		}
	}
	private Collider2D pauseCollider2D;

	void OnDestroy() {
		TrenchScript.trenchDidFinish -= TrenchDidFinish;
	}

	protected Vector2 p1, p2;
	float timer;
	GameObject ic_clapas;

	public void TrenchDidFinish(TrenchScript aTrench) {
		
		// Both trenches raise this event; clearing buildingWall below makes the second call do
		// nothing unless a new wall has started.
		if(buildingWall) {
			p1 = Vector2.zero;
			p2 = Vector2.zero;
			
			Vector2 originPoint = aTrench.completeLine[0] ;
			Vector2 targetPoint = aTrench.completeLine[1];
			
			// The slice uses the line extended 50 units each way, while the wall spans only the
			// trench line itself.
			Vector2 p1Fake = Vector2.MoveTowards(originPoint, targetPoint,-50);
			Vector2 p2Fake = Vector2.MoveTowards(targetPoint, originPoint, -50);

			slicer.sliceFromP1ToP2(p1Fake, p2Fake);

			GameObject wall = new GameObject("Wall");
			wall.transform.position = Vector3.zero;
			wall.tag = "Obstacle";
			WallBuilder builder = wall.AddComponent<WallBuilder>();
				builder.tutorialMode = this.tutorialMode;
				// Disabled right after AddComponent; initWithPoints enables it again once its
				// points are set.
				builder.enabled = false;

			builder.initWithPoints(originPoint, targetPoint);
			buildingWall = false;
		}
	}
}
