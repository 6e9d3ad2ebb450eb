/*
 * Animates a hole-shaped overlay mesh that closes onto a screen position and can open again. Start
 * pushes the mesh's four corner vertices 100 units outward and keeps that shape as the closed
 * state. It then pushes every other vertex 20 units away from the local origin and keeps the
 * result as the open state. ShowHoleAtLocationWithDelay records the target and schedules showHole,
 * which places the crushed label and sets show. Update then moves the inner vertices toward or
 * away from the origin and slides the transform between its start and the target, snapping to the
 * stored shape at either end.
 */
using UnityEngine;

public class HoleScript : MonoBehaviour
{
	private MeshFilter meshFilter;
	/// <summary>
	/// Indices of the four vertices treated as outer corners, in the order left-down, left-up,
	/// right-up, right-down; every shrink and grow loop skips them, so these indices must exist in
	/// the mesh.
	/// </summary>
	private int[] cornerCoords;
	private Vector3[] closedVertices;
	private Vector3[] openVertices;
	private float currentHoleSize;
	private Vector3 LD;
	private Vector3 LU;
	private Vector3 RU;
	private Vector3 RD;
	public bool show;
	[HideInInspector]
	public bool closed = false;
	private Vector3 originalPos;
	private Vector3 targetLocation;
	private float HoleSizeOpened = 20;
	private float duration = 0.6f; // animation duration

	public float elapsedTime;
	public GameObject crushedText;
	private GameControllerScript gcScript;

	private Vector3[] meshVertices {
		get;
		set;
	}

	void Start ()
	{
		elapsedTime = Time.time;
		gcScript = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		gcScript.paused = true;
		// The z comes from targetLocation, which holds 0 unless ShowHoleAtLocationWithDelay has
		// already run; Update keeps this z while sliding.
		originalPos = new Vector3 (0, 0, targetLocation.z);

		this.transform.position = originalPos;	
		currentHoleSize = HoleSizeOpened;
		meshFilter = GetComponent<MeshFilter> ();
		
		MeshRenderer render = GetComponent<MeshRenderer> ();
		render.sortingLayerName = "GUI";
		render.sortingOrder = 4;

		meshVertices = meshFilter.mesh.vertices;

		cornerCoords = new int[4];
		cornerCoords [0] = 19; 		
		cornerCoords [1] = 33;
		cornerCoords [2] = 1;			
		cornerCoords [3] = 6;

		Vector3 vLD = meshVertices [cornerCoords [0]];
		Vector3 vLU = meshVertices [cornerCoords [1]];
		Vector3 vRU = meshVertices [cornerCoords [2]];
		Vector3 vRD = meshVertices [cornerCoords [3]];
		
		vLD.x -= 100;
		vLD.z -= 100;
		vLU.x -= 100;
		vLU.z += 100;
		
		vRU.x += 100;
		vRU.z += 100;
		vRD.x += 100;
		vRD.z -= 100;
		
		meshVertices [cornerCoords [0]] = vLD;
		meshVertices [cornerCoords [1]] = vLU;
		meshVertices [cornerCoords [2]] = vRU;;
		meshVertices [cornerCoords [3]] = vRD;;
		
		// Taken before the inner vertices move outward, so this is the fully closed shape that
		// Update puts back when the size reaches 0.
		closedVertices = (Vector3[])meshVertices.Clone();
		
		for (int i = 0; i < meshVertices.Length; i++) {						
			if (i != cornerCoords [0] && i != cornerCoords [1] && i != cornerCoords [2] && i != cornerCoords [3]) {
				Vector3 v = meshVertices [i];			
				// A negative distance makes MoveTowards move the vertex away from the origin, here
				// by 20 units, which opens the hole.
				meshVertices [i] = Vector3.MoveTowards (v, Vector3.zero, -HoleSizeOpened);
			}
		}
		
		meshFilter.mesh.vertices = meshVertices;
		openVertices = (Vector3[])meshVertices.Clone();
	}

	void Update ()
	{					
		if (!closed) {			
			// Unscaled time keeps the animation running while the game controller is paused.
			float dt = Time.unscaledDeltaTime;		
			
			elapsedTime += dt;			
			float stepX = (targetLocation.x / duration) * dt;
			float stepY = (targetLocation.y / duration) * dt;			
			// With HoleSizeOpened 20 and duration 0.6 the size changes by about 33.3 units per
			// second, so at 30 frames per second each frame moves about 1.11 and a full close
			// takes about 18 frames; stepX and stepY likewise cover targetLocation in 0.6 seconds.
			float hsMoveSpeed = (HoleSizeOpened / duration) * dt;			
			if (show) {
				currentHoleSize -= hsMoveSpeed;
				if (currentHoleSize < 0) {
					currentHoleSize = 0;
					this.transform.position = targetLocation;
					// At the end the mesh and position are set to their exact final values rather
					// than left at the last small step.
					meshFilter.mesh.vertices = closedVertices;
					crushedText.SetActive (true);
				} else {
					for (int i = 0; i < meshVertices.Length; i++) {						
						if (i != cornerCoords [0] && i != cornerCoords [1] && i != cornerCoords [2] && i != cornerCoords [3]) {
							Vector3 v = meshVertices [i];			
							meshVertices [i] = Vector3.MoveTowards (v, Vector3.zero, hsMoveSpeed);
						}
					}
					// Only x and y step toward the target; z stays pinned to originalPos.z.
					this.transform.position = new Vector3 (this.transform.position.x + stepX, this.transform.position.y + stepY, originalPos.z);				
					meshFilter.mesh.vertices = meshVertices;			
				}
				
			} else if (!show) {
				currentHoleSize += hsMoveSpeed;
				if (currentHoleSize > HoleSizeOpened) {
					currentHoleSize = HoleSizeOpened;
					this.transform.position = originalPos;
					meshFilter.mesh.vertices = openVertices;
				} else {
					for (int i = 0; i < meshVertices.Length; i++) {						
						if (i != cornerCoords [0] && i != cornerCoords [1] && i != cornerCoords [2] && i != cornerCoords [3]) {
							Vector3 v = meshVertices [i];			
							meshVertices [i] = Vector3.MoveTowards (v, Vector3.zero, hsMoveSpeed * -1);
						}
					}
					this.transform.position = new Vector3 (this.transform.position.x - stepX, this.transform.position.y - stepY, originalPos.z);			
					meshFilter.mesh.vertices = meshVertices;			
				}
			}
		}
	}

	public void ShowHoleAtLocationWithDelay (Vector2 position, float delay)
	{
		targetLocation = new Vector3 (position.x, position.y, 0);
		Invoke ("showHole", delay);
	}

	public void showHole ()
	{
		SoundManagerScript.instance.PlayJingleLoose (0);
		Vector3 crushedLabelPosition = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, -Camera.main.transform.position.z));	
		float limite = 2.5f;
		// A hole more than 2.5 units above or below centre leaves the label at screen centre;
		// otherwise the label goes to the opposite half, y -3 for a hole above centre and 3.2 for
		// one below.
		if (targetLocation.y > limite || targetLocation.y < -limite) {
			crushedText.transform.position = crushedLabelPosition;
		} else {
			if (targetLocation.y > 0) {
				crushedText.transform.position = new Vector3 (crushedLabelPosition.x, -3f, crushedLabelPosition.z);
			} else {
				crushedText.transform.position = new Vector3 (crushedLabelPosition.x, 3.2f, crushedLabelPosition.z);
			}
		}
		this.gameObject.SetActive (true);
		show = true;
	}
}
