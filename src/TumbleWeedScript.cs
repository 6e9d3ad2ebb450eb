/*
 * Rolls a tumbleweed. After a random 4–12 s delay, the parent moves right at WindForce units per
 * second and this object bobs vertically. Its sound starts a second after the roll begins. Once
 * the parent passes 110% of the screen width, it is put back at its start position and a new delay
 * is scheduled.
 */
using UnityEngine;

public class TumbleWeedScript : MonoBehaviour {

	public float WindForce;
	
	private	Vector3	startPos;
	private	bool	isRolling;
	
	private StageAmbSounds rollingSound;
	
	// Use this for initialization
	void Start () {
		// Captured once, so every roll restarts from the scene's initial parent position.
		startPos = transform.parent.transform.position;
		rollingSound = GetComponent<StageAmbSounds>();
		initTumbleWeed();
	}
	
	private void initTumbleWeed()
	{
		transform.parent.transform.position = startPos;
		isRolling = false;
		Invoke("StartRolling", UnityEngine.Random.Range(4f, 12f));
	}
	
	private void StartRolling()
	{
		isRolling = true;
		
		rollingSound.Invoke("PlaySound", 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
		if ( isRolling )
		{
			transform.parent.transform.position += new Vector3( WindForce * Time.deltaTime, 0f, 0f);
			transform.localPosition = new Vector3 ( transform.localPosition.x, 0.5f + Mathf.Sin ( transform.rotation.z ) * 0.7f , transform.localPosition.z );
		
			if ( transform.parent.transform.position.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 1.1f, 0 ,0)).x )
			{
				initTumbleWeed();
			}
		}
	}
}
