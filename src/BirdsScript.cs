/*
 * Drives a bird sprite between idling and flying off screen. Each finished animation clip picks at
 * random between another idle and a flight. A flight sets flyTo off screen, and Update moves the
 * bird there at a speed that covers the distance in FlightTime. After returnDelay it flies back
 * flipped, then resets. flyTo equal to Vector3.zero marks a bird that is not flying.
 */
using UnityEngine;

public class BirdsScript : MonoBehaviour {

	private tk2dSpriteAnimator anim;
	private Vector3 idlePos;
	private Vector3 flyTo;

	private float FlightTime = 2.0f;

	private float elapsedTime;
	private float returnDelay;
	private bool flyingBack;

	private float distanceToFly;

	private tk2dSprite sprite;

	private StageAmbSounds flySound;
	
	void Awake () {

		anim = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
		flySound = GetComponent<StageAmbSounds>();
	}
	
	// Use this for initialization
	void Start () {

		anim.AnimationCompleted = HitCompleteDelegate;	
		idlePos = this.transform.position;
		flyTo = Vector3.zero;
	}
	
	private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
	
		// The integer Range excludes 2, so status is 0 or 1 with equal odds.
		var status = Random.Range(0, 2);
		if(clip.name.Contains("Blue")){
			if(status==0){
				anim.Play("BirdBlueIdle");
			}else{
				anim.Play("BirdBlueFly");
				Fly("blue");
			}
		}else if(clip.name.Contains("Orange")){
			if(status==0){
				anim.Play("BirdOrangeIdle");
			}else{
				anim.Play("BirdOrangeFly");
				// Orange birds pass "red", which sends them off the left edge.
				Fly("red");
			}
			
		}else{
			anim.Play(status == 1 ? "BirdRed" : "BirdRed2" );
		}


	}
	
	private void Fly(string color)
	{
		flySound.PlaySound();
		Vector2 pos = Vector2.zero;
		
		if(color == "blue") {
			// Blue birds aim at twice the screen width (off the right); others aim at minus the
			// width. Both go to a random height between 20% and 80% of the screen.
			pos = Camera.main.ScreenToWorldPoint( new Vector2(Screen.width*2, Random.Range(Screen.height*0.2f, Screen.height*0.8f))); 
		}else {
			pos = Camera.main.ScreenToWorldPoint( new Vector2(-Screen.width, Random.Range(Screen.height*0.2f, Screen.height*0.8f))); 
		} 
		
		flyTo = new Vector3(pos.x, pos.y, transform.position.z);
		distanceToFly = Vector3.Distance(idlePos, flyTo);
		returnDelay = 4;
	}
	
	void Update () 
	{
		if(flyTo != Vector3.zero)	// bird is in fly off screen
		{

			// MoveTowards lands exactly on the target, so this equality ends each leg.
			if(transform.position != flyTo)	// bird is flying
			{
				// distanceToFly is measured from idlePos, so the outward and return legs use the
				// same speed.
				float speed = distanceToFly / FlightTime;
				transform.position = Vector3.MoveTowards(transform.position, flyTo, speed * Time.deltaTime);
				sprite.FlipX = flyingBack;

			}else{
				// bird has reached destination
				if(!flyingBack)	// bird has flown off screen
				{
					elapsedTime += Time.deltaTime;
					if(elapsedTime >=returnDelay){
						flyTo = idlePos;
						flyingBack = true;
					}
					
				} else {	// bird has returned to idle position
					
					StartIdleAnim();
				}
			}
		}
		
	}
	
	private void StartIdleAnim()
	{
		flyTo = Vector3.zero;
		flyingBack = false;
		elapsedTime = 0f;
		sprite.FlipX = false;
		
		// Any clip without Blue in its name falls back to the orange idle.
		var clip = anim.CurrentClip;
		if(clip.name.Contains("Blue")){
			anim.Play("BirdBlueIdle");
		}else{
			anim.Play("BirdOrangeIdle");
		}
	}
}
