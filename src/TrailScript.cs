using UnityEngine;

public class TrailScript : MonoBehaviour {

	public	bool	isEnabled;
	// Use this for initialization
	void Start () {
	 	isEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Follows the pointer only while enabled and when no GUI control changed this frame.
		if (!GUI.changed && isEnabled)
		{
	        // Convert mouse position to world position.
	        Vector2      worldPos        = Camera.main.ScreenToWorldPoint(Input.mousePosition);

	        // Snap the selected object to the mouse position.
	        transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
			
			// The trail draws only while the left button is held.
			if (Input.GetMouseButtonDown(0))
			{
				gameObject.GetComponent<TrailRenderer>().enabled = true;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				gameObject.GetComponent<TrailRenderer>().enabled = false;
			}
		}
	}
}
