/*
 * Runs the tutorial as a counter. ProgressStep increments tutostep and applies that step's text,
 * buttons and flags. Steps advance in four ways: the Next button; the hand animation reaching its
 * target in steps 2 and 3; both tutorial clapas being pressed in step 4; and the removed area
 * passing 65% in AreaRemoved. Step 9 leaves the tutorial, going home if a game has been played and
 * restarting the game otherwise.
 */
using UnityEngine;
using i18n;

public class TutoControllerScript : MonoBehaviour
{
	public KiwiSlicer 	slicer;
	public TwoTouchesScript	touchScript;
	private GameObject	nextBtn;
	public GameObject	kiwi;
	public tk2dSprite	hand;
	public GameObject	touchPos1;
	public GameObject	touchPos2;
	public GameObject	touchPos3;
	public GameObject	touchPos4;
	
	private GameObject	tutorialRoller;
	private TextMesh	tutorialText;
	
	[HideInInspector]
	public	bool		touchEnabled = false;
	
	private	Vector3		pos1;
	private	Vector3		pos2;
	
	private	bool		MoveHand = false;
	/// <summary>
	/// Expressed in units per unscaled second, so the hand moves even when timeScale is 0.
	/// </summary>
	private	const float	HAND_SPEED = 18.0f;
	
	private	const float	BUILD_WALL_SPEED = 1.0f;
	
	private	int			tutostep;
	private	int			clapasPressedCount;
	
	private	float		progress;
	private float		originalArea;
	
	void Awake ()
	{
		nextBtn = GameObject.Find("NextBtn");
		tutorialRoller = GameObject.Find("TUTORIAL_ROLLER");
		// GameObject.Find returns only active objects, so NextBtn and TUTORIAL_ROLLER must be
		// active when Awake runs.
		tutorialText = tutorialRoller.GetComponentInChildren<TextMesh>();
	}
	
	// Use this for initialization
	void Start () 
	{
		SoundManagerScript.instance.SetMusicOnFromStartWithFade(false, false, true);
		SoundManagerScript.instance.SetAmbiantOn(UserData.instance.MusicON);
		
		pos1 = touchPos1.transform.position;
		pos2 = touchPos2.transform.position;

		touchEnabled = false;
		tutostep = 0;
		
		ProgressStep();
	}
	
	private void ProgressStep ()
	{
		// Incremented before the switch; any step past 9 does nothing.
		tutostep++;
		switch ( tutostep )
		{
		case 1:
			setText ("tuto_1".__());
			break;
		case 2:
			setText ("tuto_2".__());
			nextBtn.SetActive(false);
			// Update moves the hand to pos1. On arrival, MoveHandTo makes a touch and schedules
			// step 3, which does the same toward pos2 and then schedules step 4.
			MoveHand = true;
			break;
		case 3:
			MoveHand = true;
			break;
		case 4:
			Destroy(hand);
			setText ("tuto_3".__());
			clapasPressedCount = 0;
			putTutoClapas();
			break;
		case 5:
			setText ("tuto_4".__());
			nextBtn.SetActive(true);
			break;
		case 6:
			setText ("tuto_5".__());
			break;
		case 7:
			setText ("tuto_6".__());
			tutorialRoller.SetActive(false);
			touchEnabled = true;
			break;
		case 8:
			touchEnabled = false;
			tutorialRoller.SetActive(true);
			break;
		case 9:
			if ( UserData.instance.nbGamePlayed != 0 )
				HomeBtnPressed(null);
			else
				GameObject.Find("GameManager").GetComponent<GameManager>().RestartGame(false);
			break;
		}
	}
	
	private void	setText( string txt )
	{
		// Splits the text at a width of 24 characters.
		tutorialText.text = Common.splitString(txt, 24);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( MoveHand )
		{
			if ( tutostep == 2 )
				MoveHandTo (pos1);
			else if ( tutostep == 3 )
				MoveHandTo (pos2);
		}
	}
	
	private	void	MoveHandTo ( Vector3 position )
	{
		hand.transform.position = Vector3.MoveTowards(hand.transform.position, position, HAND_SPEED * Time.unscaledDeltaTime);
		// Compares only x and y, so a z difference cannot keep the hand from arriving.
		if ( (Vector2)hand.transform.position == (Vector2)position )
		{
			MoveHand = false;
			hand.gameObject.GetComponent<Animation>().Play("HandClic");
			touchScript.addTouchAtPoint((Vector2)position);
			Invoke("ProgressStep", 1.0f);
		}
	}
	
	public void NextBtnPressed()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
		ProgressStep();
	}
	
	public void ClapasBtnPressed( tk2dUIItem sender)
	{
		// Each clapas destroys itself when pressed, so a single clapas cannot be counted twice;
		// the second press schedules the next step after 1 s.
		touchScript.addTouchAtPoint((Vector2)sender.gameObject.transform.position);
		Destroy(sender.gameObject);
		clapasPressedCount++;
		if (clapasPressedCount == 2)
			Invoke("ProgressStep", 1.0f);
	}
	
	public void HomeBtnPressed(tk2dUIItem sender)
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu(0);
		GameObject.Find("GameManager").GetComponent<GameManager>().Home (false);
	}
	
	private void putTutoClapas ()
	{
		addClapasTutoAtPoint ( (Vector2)touchPos3.transform.position );
		addClapasTutoAtPoint ( (Vector2)touchPos4.transform.position );
	}
	
	private void	addClapasTutoAtPoint ( Vector2 position )
	{
		// Both prefabs are loaded by name and must exist in a Resources folder.
		GameObject clapas = (GameObject)Resources.Load("ClapasTuto");
		GameObject handSprite = (GameObject)Resources.Load("Hand");
		
		GameObject	newClapas =  (GameObject)Instantiate (clapas, new Vector3 (position.x, position.y, -20), Quaternion.identity);
		// Pressing down on the clapas calls back ClapasBtnPressed on this object through
		// SendMessage.
		newClapas.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
		newClapas.GetComponent<tk2dUIItem>().SendMessageOnDownMethodName = "ClapasBtnPressed";
		GameObject	newHand = (GameObject)Instantiate (handSprite);
		newHand.transform.parent = newClapas.transform;
		newHand.transform.localPosition = Vector2.zero;
		newHand.transform.localScale = Vector2.one * 0.3f;
		newHand.GetComponent<Animation>().Play("HandLoop");
	}
	
	public void AreaRemoved ( float areaRemoved )
	{	
		// The sign of the removed area is ignored. Example: with slicer.originalArea 10, removals
		// of 4 and then 3 give progress 0.4 and then 0.7, which passes 0.65 and advances a step.
		// progress is not reset here, so each later call above 0.65 advances another step.
		areaRemoved = Mathf.Abs ( areaRemoved );
		progress += areaRemoved / slicer.originalArea;
		float	percent = 0.65f;
		
		if ( progress > percent)
		{
			ProgressStep();
		}
	
	}
}
