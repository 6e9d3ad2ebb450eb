/*
 * Draws a trench from one point to another over time. BuildTrenchFromTo rotates the object toward
 * the target, places it at the start and plays the trench sound. A coroutine then adds one sprite
 * piece every lineSpeed seconds, each lineShift further along the local x axis. The end cap and
 * the particle emitter follow the newest piece. Near the target, TrenchDidFinish stops the sound
 * and raises the static trenchDidFinish event.
 */
using UnityEngine;
using System.Collections;

public class TrenchScript : MonoBehaviour {
	
	public	delegate	void	TrenchEventHandler ( TrenchScript aTrench );
	/// <summary>
	/// The event is static, so each subscriber hears every trench finish, and the finishing trench
	/// is passed in.
	/// </summary>
	public	static event	TrenchEventHandler	trenchDidFinish;
	
	public GameObject	startSprite;
	public GameObject	midSprite1;
	public GameObject	midSprite2;
	public GameObject	midSprite3;
	public GameObject	midSprite4;
	public GameObject	midSprite5;
	public GameObject	endSprite;
	public ParticleSystem	emitter;
	/// <summary>
	/// Worked example: with distance 4, the loop runs while progression &lt; 3.84, for progression
	/// 0, 0.4, …, 3.6. That is 10 pieces over about 0.8 s.
	/// </summary>
	private float 		lineSpeed = 0.08f;
	private float		lineShift = 0.4f;
	
	[HideInInspector]
	public	Vector2		startPoint;
	[HideInInspector]
	public Vector2		targetPoint;
	[HideInInspector]
	public Vector2[]	completeLine;
	
	private float		progression;
	private float		distance;
	
	private GameObject	endTrench;
	
	private	bool		reverseY;
	
	void Awake()
	{
		emitter.renderer.sortingLayerName = "Clapas";
		emitter.renderer.sortingOrder = 1;
	}

	// Use this for initialization
	public void BuildTrenchFromTo ( Vector2 start, Vector2 end ) {
		
		startPoint = start;
		targetPoint = end;
		
		distance = Vector2.Distance(startPoint, targetPoint);
		
		// The angle is in degrees in the range -180..180. Rotate adds it to the current rotation,
		// so an unrotated trench ends up facing the target.
		float targetAngle = Mathf.Atan2(targetPoint.y - startPoint.y, targetPoint.x - startPoint.x) * 180 / Mathf.PI;
		
		gameObject.transform.Rotate(Vector3.forward, targetAngle);
		
		gameObject.transform.position = startPoint;
		
		// Empecher les croch's d'etre a l'envers
		if ( gameObject.transform.localEulerAngles.z > 113 )
			if ( gameObject.transform.localEulerAngles.z < 293 )
			{
				reverseY = true;
			}
		
		SoundManagerScript.instance.PlayTrenchSound();
		
		StartCoroutine(setCurrentPoint() );
	}
	
	private IEnumerator setCurrentPoint()
	{
		int	step = 0;
		
		progression = 0;
		
		// If start equals end, distance is 0, no piece is built and the trench finishes at once.
		while (progression < distance * 0.96f )
		{
			// The first step creates both the start cap and the end cap at position 0; later steps
			// drag the end cap to the newest piece.
			if ( step == 0)
			{
				GameObject	startTrench = (GameObject)Instantiate(startSprite);
				startTrench.transform.parent = gameObject.transform;
				// Because the loop keeps progression below distance, this Lerp equals progression.
				startTrench.transform.localPosition = new Vector2(Mathf.Lerp(0, distance, progression/distance), 0);
				startTrench.transform.rotation = transform.rotation;
				if ( reverseY )
					startTrench.GetComponent<tk2dSprite>().FlipY = true;
				// On Level1 and Level3, pieces and particles get the same warm tint.
				if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level3")
				{
					startTrench.GetComponent<tk2dSprite>().color = new Color(1f, (235f/255f), (210f/255f) );
				}
				
				endTrench = (GameObject)Instantiate(endSprite);
				endTrench.transform.parent = gameObject.transform;
				endTrench.transform.localPosition = new Vector2(Mathf.Lerp(0, distance, progression/distance), 0);
				endTrench.transform.rotation = transform.rotation;
				if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level3")
				{
					endTrench.GetComponent<tk2dSprite>().color = new Color(1f, (235f/255f), (210f/255f) );
				}
				if ( reverseY )
					endTrench.GetComponent<tk2dSprite>().FlipY = true;
				
				emitter.transform.localPosition = endTrench.transform.localPosition;
				if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level3")
				{
					emitter.startColor = new Color(1f, (235f/255f), (210f/255f) );
				}
				emitter.Emit (8);
			}
			else
			{
				// Starting from step 1, this cycles through 2, 3, 4, 5, 1, so the first middle
				// piece is midSprite2.
				int	stepModulo = step % 5 + 1;
				GameObject	newTrench;
				if (stepModulo == 1)
					newTrench = (GameObject)Instantiate(midSprite1);
				else if (stepModulo == 2)
					newTrench = (GameObject)Instantiate(midSprite2);
				else if (stepModulo == 3)
					newTrench = (GameObject)Instantiate(midSprite3);
				else if (stepModulo == 4)
					newTrench = (GameObject)Instantiate(midSprite4);
				else
					newTrench = (GameObject)Instantiate(midSprite5);
				
						
				
				newTrench.transform.parent = gameObject.transform;
				newTrench.transform.localPosition = new Vector2(Mathf.Lerp(0, distance, progression/distance), 0);
				// Keeps the end cap at the tip so it covers the newest piece.
				endTrench.transform.localPosition = newTrench.transform.localPosition;
				newTrench.transform.rotation = transform.rotation;
				if ( reverseY )
					newTrench.GetComponent<tk2dSprite>().FlipY = true;
				if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level3")
				{
					newTrench.GetComponent<tk2dSprite>().color = new Color(1f, (235f/255f), (210f/255f) );
				}
				
				emitter.transform.localPosition = newTrench.transform.localPosition;
				if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level3")
				{
					emitter.startColor = new Color(1f, (235f/255f), (210f/255f) );
				}
				emitter.Emit (4);
			}
			step++;
			
			yield return new WaitForSeconds( lineSpeed );
			
			progression += lineShift;
		}
		TrenchDidFinish();
	}
	
	/// <summary>
	/// Public, so it can end a trench directly; the event is raised only if it has subscribers.
	/// </summary>
	public void TrenchDidFinish()
	{
		SoundManagerScript.instance.StopTrenchSound();
		if ( trenchDidFinish != null )
			trenchDidFinish ( this );
	}
}
