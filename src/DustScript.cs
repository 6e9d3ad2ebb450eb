/*
 * Loops a dust puff. It is hidden at a random x between 20% and 70% of screen width, then shown
 * after a 1–10 s delay and drifted by WindForce per second. Finishing the animation restarts the
 * cycle.
 */
using UnityEngine;

public class DustScript : MonoBehaviour {

	tk2dSpriteAnimator anim;
	public float WindForce;
	bool animationStarted;
	Vector3 startPos;
	MeshRenderer mesh;

	void Awake() {
		anim = this.GetComponent<tk2dSpriteAnimator>();
		mesh = anim.GetComponent<MeshRenderer>();
		startPos = transform.position;
	}

	void Start () {
		// Assignment replaces any other completion handler on the animator.
		anim.AnimationCompleted = HitCompleteDelegate;
		initDust();
	}
	
	void initDust(){
		// Only the x of the converted point is used; y and z come from the start position.
		Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width * 0.2f,Screen.width * 0.7f),0,0));
		transform.position = new Vector3(point.x,startPos.y,startPos.z);
		animationStarted = false;
		mesh.enabled = false;
		Invoke("StartAnimation",Random.Range(1f,10f));
	}
	
	void StartAnimation() {
		mesh.enabled = true;
		anim.Play();
		animationStarted = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(animationStarted){
			transform.position+= new Vector3(WindForce*Time.deltaTime,0,0);
		}
	}
	
	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		initDust();
	}
}
