/*
 * Builds a wall as a row of randomly chosen sprite pieces laid along a segment, each with a puff
 * of smoke. initWithPoints must be called once after the component is added; it lengthens the
 * segment by 0.6 at each end, enables the component and lays the pieces.
 */
using UnityEngine;
using System;

public class WallBuilder : MonoBehaviour {
	#region vars

	public bool tutorialMode;
	/// <summary>
	/// Gap in world units between pieces. Example: ends 4 apart become 5.2 after extension, so
	/// pieces go at 0, 0.5 … 5.0, eleven in all; the far end itself gets none.
	/// </summary>
	private float WALL_DENSITY = 0.5f;
	private CryptoRandom rng;

	[HideInInspector]
	public Vector2 originPoint;
	[HideInInspector]
	public Vector2 targetPoint;

	public Vector2[] wallPoints;


	private Sprite[] clapasSprites;
	private int zOrder;
	[HideInInspector]
	public bool isBroken;
	private float distance;
	[HideInInspector]
	public bool isDone;

	[HideInInspector]
	public TwoTouchesScript wallDelegate;
	[HideInInspector]
	public int wallIndex;

	//Container gameobject
	GameObject clapasContainer;
	SmokeGenerator smokeGen;
	#endregion
	void Awake() {
		// A GameObject named SmokeGenerator must be in the scene when this component is added.
		smokeGen = GameObject.Find("SmokeGenerator").GetComponent<SmokeGenerator>();
	}

	public void initWithPoints(Vector2 origin, Vector2 target) {

			zOrder = 0;
			rng = new CryptoRandom();
			clapasSprites = Resources.LoadAll<Sprite>("clapas");

			this.enabled = true;
			this.gameObject.layer = LayerMask.NameToLayer("Walls");
			
			//extend the wall on both ends
			this.originPoint = Vector2.MoveTowards(origin, target, -0.6f);
			this.targetPoint = Vector2.MoveTowards(target, origin, -0.6f);
			
			distance = Vector2.Distance(originPoint, targetPoint);
			
			// init clapas objects
			
			BuildWall();
	}

	void BuildWall() {

		UnityEngine.Object clapas = Resources.Load("ClapasPrefab");

		float i = 0;
		while ((i / distance) < 1f) {
			Vector2 tmpPts = Vector2.Lerp(originPoint, targetPoint, i / distance);

			GameObject instance = (GameObject)Instantiate(clapas, Vector3.zero, Quaternion.identity);
			instance.transform.parent = this.gameObject.transform;
			// Each later piece draws above the one before and sits 0.1 nearer the camera.
			instance.transform.localPosition = new Vector3(tmpPts.x, tmpPts.y, -6 - (zOrder * .1f));
			instance.GetComponent<SpriteRenderer>().sortingOrder = zOrder;

            // Unity's global random is reseeded from CryptoRandom for each pick. Range(1, 13)
            // yields indices 1 to 12, so the loaded set needs at least 13 sprites, and index 0 is
            // never picked.
            UnityEngine.Random.seed = rng.Next();

            instance.GetComponent<SpriteRenderer> ().sprite = clapasSprites[UnityEngine.Random.Range(1, 13)];
			smokeGen.AddSmokeAtPoint(tmpPts, zOrder);
			zOrder ++;

			i += WALL_DENSITY;
		}
	}
}
