/*
 * Spawns "Smoke" prefab puffs at world points and fades each one out frame by frame before
 * destroying it. Each puff has a random key in 0 to 1 that sets its starting size and angle and
 * its growth and spin per frame. The key text serves as both the puff's name and its sprite's
 * dictionary key, which is how Update finds both again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmokeGenerator : MonoBehaviour {

	List<GameObject> smokeList;
	Dictionary<string, tk2dSprite> smokeSprites;
	GameObject smokeContainer;
	GameObject smokePrefab;

	CryptoRandom rng;

	void Awake() {
		rng = new CryptoRandom();
		smokeList = new List<GameObject>();
		smokeSprites = new Dictionary<string, tk2dSprite>();
		smokePrefab = (GameObject)Resources.Load("Smoke");
	}

	// Use this for initialization
	void Start () {
		smokeContainer = new GameObject("SmokeContainer");
		smokeContainer.layer = LayerMask.NameToLayer("Smoke");
		rng = new CryptoRandom ();
	}

	public void SmokeFromPoly(GameObject polyToFill) {
		Vector3[] vertices = polyToFill.GetComponent<MeshFilter> ().sharedMesh.vertices;
		int numVert = vertices.Length;
		// Vertex i gets zOrder 5 + i. Vertex 0 sits at z -7.5 with sorting order 5, and each later
		// vertex sits 0.1 further toward negative z and is drawn above.
		int startDepth = 5;

		for (int i = 0; i < numVert; i++) {
			Vector2 point = (Vector2)vertices [i];
			Vector2 transPoint = (Vector2)polyToFill.transform.TransformPoint (point);
			AddSmokeAtPoint (transPoint, startDepth + i);
		}
		Destroy (polyToFill);
	}

	public void AddSmokeAtPoint(Vector2 point, int zOrder) {
		Random.seed = rng.Next();
		float key = Random.Range (0, 1f);
		// Redraws until the key's text is unused, because it must be unique as both a name and a
		// dictionary key.
		while (smokeSprites.ContainsKey(key.ToString())) {
			key = Random.Range (0, 1f);
		}
		GameObject particle = (GameObject)Instantiate (smokePrefab, new Vector3 (point.x, point.y, -7 - zOrder*.1f), Quaternion.identity);
		particle.transform.parent = smokeContainer.transform;
		tk2dSprite sprite = particle.GetComponent<tk2dSprite> ();
		sprite.SortingOrder = zOrder;
		sprite.gameObject.layer = LayerMask.NameToLayer("Smoke");
		// For example, key 0.5 gives scale 0.75 and a 180 degree angle, and Update then grows the
		// puff by 0.03 and turns it 0.26 degrees per frame.
		particle.transform.localScale = Vector3.one * (key * .5f + .5f);
		particle.transform.localRotation = Quaternion.Euler (0, 0, key * 360);
		particle.name = key.ToString ();
		smokeList.Add (particle);
		smokeSprites.Add (particle.name, sprite);
	}

	void Update() {
		for (int i = smokeList.Count - 1; i >= 0; i--) {
			GameObject obj = smokeList[i];
			string name = obj.name;
			float k = float.Parse (name);
			float scaleSpeed = k * .04f + .01f;
			float rotSpeed = k * .5f + .01f;
			obj.transform.localScale += Vector3.one * scaleSpeed;
			obj.transform.Rotate (new Vector3 (0, 0, rotSpeed));
			// Alpha falls by 0.02 per frame rather than per second, so a puff starting at full
			// alpha lasts 50 frames.
			float speed = .02f;
			tk2dSprite sprite = smokeSprites[name];
			Color col = sprite.color;
			col.a -= speed;
			sprite.color = col;
			if (col.a <= 0) {
				// The loop runs backward, so removing a puff skips none.
				smokeList.Remove (obj);
				smokeSprites.Remove (name);
				Destroy (obj);
			}
		}
	}
}
