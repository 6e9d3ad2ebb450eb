/*
 * Shakes the object for shakeDuration seconds by ping-ponging its x and y position and its x
 * rotation, then restores the pose captured in Awake.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {
	
	public float shakeDuration = 0.2f;
	public float shakeAmplitude = 0.2f;
	private float passedTime;
	public bool isShaking;

	Vector3 startPosition;
	Vector3 startRotation;
	
	void Awake() {
		startPosition = transform.position;
		startRotation = transform.localEulerAngles;
	}
	
	/// <summary>
	/// A call during a running shake is ignored and does not restart the timer.
	/// </summary>
	public void ShakeCamera() {
		if (!isShaking) {
			passedTime = 0;
			isShaking = true;
		}
	}
	void Update(){
		if (isShaking == true) {
			passedTime += Time.deltaTime;
			//Translate
			transform.position = new Vector3(
				startPosition.x + Mathf.PingPong(passedTime * 3, shakeAmplitude),
				startPosition.y + Mathf.PingPong(passedTime * 3, shakeAmplitude), transform.position.z);
			//Rotate
			transform.localEulerAngles = startRotation + new Vector3(Mathf.PingPong(passedTime * 3, shakeAmplitude * 30), 0, 0);
			// Example: at 0.1 s with amplitude 0.2, PingPong(0.3, 0.2) gives a 0.1 offset, and the
			// rotation gets PingPong(0.3, 6) = 0.3 degrees.
			if (passedTime >= shakeDuration) {
				isShaking=false;
				passedTime = 0;
				transform.position = startPosition;
				transform.localEulerAngles = startRotation;
			}
		}
	}
}
