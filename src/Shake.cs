/*
 * Shakes the object for shakeDuration seconds by offsetting its x and y and tilting it about x,
 * then restores the position and rotation captured in Awake.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

	public float shakeDuration = 0.2f;
	public float shakeAmplitude = 0.2f;
	private float passedTime = 0;

	public bool isShaking = false;
	Vector3 startPosition;
	Vector3 startRotation;

	void Awake() {
		startPosition = transform.position;
		startRotation = transform.localEulerAngles;
	}
	
	void Update () {
		if(isShaking) {
			passedTime += Time.deltaTime;
			
			// Both axes move together from the start position up to shakeAmplitude and back, three
			// units per second.
			transform.position = new Vector3(startPosition.x + Mathf.PingPong(passedTime*3, shakeAmplitude), startPosition.y + Mathf.PingPong(passedTime*3, shakeAmplitude), transform.position.z);
			transform.localEulerAngles = startRotation + new Vector3(Mathf.PingPong(passedTime*3, shakeAmplitude*30), 0, 0);
			
			if(passedTime >= shakeDuration) {
				isShaking = false;
				passedTime = 0;
				// This restores the Awake pose, not the pose the object had when the shake began.
				transform.position = startPosition;
				transform.localEulerAngles = startRotation;
			}
		}
	}

	/// <summary>
	/// Calls made while a shake is running are ignored, so they neither restart nor lengthen it.
	/// </summary>
	public void ShakeCamera() {
		if(!isShaking) {
			passedTime = 0;
			isShaking = true;
		}
	}
}
