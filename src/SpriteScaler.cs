using UnityEngine;

//THIS SCRIPT MUST BE ATTACHED TO THE SPRITE YOU WANT TO KEEP SCALED BASED ON THE CAMERA
//THE SPRITE YOU WANT TO KEEP SCALED MUST HAVE A SPRITE RENDERER COMPONENT
public class SpriteScaler : MonoBehaviour {
	
	//fitHeight and fitWidth work together for a true/false system; only one of them can be true at a time
	//if they are both marked as true, the "fitWidth" bool will be turned to false
	//if they are both marked as false, the "fitHeight" bool will be turned to true
	//this bool lets you set the sprite to conform to the height of the camera (current default choice)
	public bool fitHeight = true;
	//this bool lets you set the sprite to conform to the width of the camera
	public bool fitWidth;
	
	public GameObject transformParent;

	// Use this for initialization
	void Start () {

		// Exactly one fit mode applies: height wins when both are set or neither is.
		if(fitHeight && fitWidth)
		{
			fitWidth = false;
		}
		if(!fitHeight && !fitWidth)
		{
			fitHeight = true;
		}

		Renderer spriteRenderer = GetComponent<SpriteRenderer>();
		
		if(spriteRenderer != null)
		{
			GameObject cameraObject = GameObject.Find("MainCamera");
			var camera = cameraObject.GetComponent<Camera>();
			Vector2 targetRatio = new Vector2(spriteRenderer.bounds.size.x, spriteRenderer.bounds.size.y);

			var cameraHeight = camera.orthographicSize * 2;
			float cameraAspectRatio = camera.aspect;

			float targetAspectRatio;
			// Scale divisor = sprite size / visible camera extent; e.g. a 5-unit-high sprite with
			// orthographicSize 5 (height 10) gives 0.5, doubling the scale.
			targetAspectRatio = targetRatio.y / cameraHeight;
			if(fitWidth)
			{
				// Visible width is height times aspect, e.g. 10 × 1.5 = 15 units.
				cameraHeight *= cameraAspectRatio;
				targetAspectRatio = targetRatio.x / cameraHeight;
			}
			
			if(transformParent != null)
			{
				// Dividing rather than assigning keeps any scale already set in the editor.
				transformParent.transform.localScale /= targetAspectRatio;
			} else {
				transform.localScale /= targetAspectRatio;
			}
		}
				

	}
}
