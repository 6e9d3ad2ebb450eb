using UnityEngine;

public class ShineScript : MonoBehaviour {

	public float ShineSpeed;
	// Update is called once per frame
	void Update () {
		// Degrees per second about the z axis; a negative ShineSpeed spins the other way.
		transform.Rotate(new Vector3(0, 0, Time.deltaTime * ShineSpeed));
	}
}
