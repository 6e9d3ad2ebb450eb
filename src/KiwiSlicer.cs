using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the playing field, a convex polygon in world units, and cuts it along the walls: the side
/// with no living kiwi is taken away, its lezards die, and the controller is told the area removed.
/// </summary>
public class KiwiSlicer : MonoBehaviour {

	// Corners of the field, in order, set by the scene.
	public Vector2[] polygonPoints;

	// The live field, reachable from the static getOverlapPointsFromPoints.
	static KiwiSlicer instance;

	List<Vector2> poly;
	float startArea;

	const float EPSILON = 0.0001f;

	/// <summary>
	/// The field's area before any cut.
	/// </summary>
	public float originalArea {
		get {
			getPoly();
			return startArea;
		}
	}

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if(instance == this) {
			instance = null;
		}
	}

	// The field is read from polygonPoints on first use, so points set after Awake still count.
	List<Vector2> getPoly() {
		if(poly == null && polygonPoints != null) {
			poly = new List<Vector2>(polygonPoints);
			startArea = Mathf.Abs(areaOf(poly));
		}
		return poly;
	}

	/// <summary>
	/// The two points where the segment from origin to target crosses the field's outline, the one
	/// nearer origin first; null when it crosses fewer than twice.
	/// </summary>
	public static Vector2[] getOverlapPointsFromPoints(Vector2 origin, Vector2 target) {
		if(instance == null || instance.getPoly() == null) {
			return null;
		}
		List<Vector2> points = crossings(instance.poly, origin, target);
		if(points.Count < 2) {
			return null;
		}
		return new Vector2[] {points[0], points[points.Count - 1]};
	}

	public void sliceFromP1ToP2(Vector2 p1, Vector2 p2) {
		if(getPoly() == null || p1 == p2) {
			return;
		}
		// The wall inside the field runs between the line's crossings of the outline; the line is
		// stretched past the field first so short ends still cross it.
		float reach = 0f;
		foreach(Vector2 v in poly) {
			reach += Vector2.Distance(v, p1);
		}
		Vector2 dir = (p2 - p1) * (1f / Vector2.Distance(p1, p2));
		List<Vector2> chord = crossings(poly, p1 - dir * reach, p2 + dir * reach);

		// Living kiwis only.
		List<KiwiScript> kiwis = new List<KiwiScript>();
		foreach(Object o in FindObjectsOfType(typeof(KiwiScript))) {
			KiwiScript k = (KiwiScript)o;
			if(k != null && k.KiwiState != KiwiScript.KIWI_STATES.Dead) {
				kiwis.Add(k);
			}
		}

		// A wall landing on a kiwi ends the level; in the tutorial it does nothing special. A lezard
		// under the wall is crushed like an egg and the level goes on.
		if(chord.Count >= 2) {
			KiwiScript crushed = null;
			int crushedCount = 0;
			foreach(KiwiScript k in kiwis) {
				if(isCrushed(k, chord[0], chord[chord.Count - 1])) {
					if(k.kType == KiwiScript.KIWI_TYPE.Lezard) {
						k.killKiwi();
						if(SoundManagerScript.instance != null) {
							SoundManagerScript.instance.PlayEggCrushed();
						}
						continue;
					}
					if(crushed == null) {
						crushed = k;
					}
					crushedCount++;
				}
			}
			GameControllerScript gameController = FindObjectOfType<GameControllerScript>();
			if(crushed != null && gameController != null) {
				gameController.GameOver(crushed.transform.position, crushed.kType, crushedCount);
				return;
			}
		}

		List<Vector2> left = new List<Vector2>();
		List<Vector2> right = new List<Vector2>();
		splitPoly(poly, p1, p2, left, right);
		if(left.Count < 3 || right.Count < 3 || Mathf.Abs(areaOf(left)) < EPSILON || Mathf.Abs(areaOf(right)) < EPSILON) {
			// The line misses the field: nothing to cut.
			return;
		}

		bool kiwiLeft = false;
		bool kiwiRight = false;
		foreach(KiwiScript k in kiwis) {
			if(k.kType == KiwiScript.KIWI_TYPE.Lezard) {
				continue;
			}
			if(sideOf(p1, p2, k.transform.position) >= 0) {
				kiwiLeft = true;
			}else{
				kiwiRight = true;
			}
		}

		if(kiwiLeft && kiwiRight) {
			sendAreaRemoved(0f);
			return;
		}

		bool removeLeft;
		if(kiwiLeft) {
			removeLeft = false;
		}else if(kiwiRight) {
			removeLeft = true;
		}else{
			removeLeft = Mathf.Abs(areaOf(left)) < Mathf.Abs(areaOf(right));
		}
		List<Vector2> removed = removeLeft ? left : right;
		poly = removeLeft ? right : left;

		foreach(KiwiScript k in kiwis) {
			if(k.kType == KiwiScript.KIWI_TYPE.Lezard && (sideOf(p1, p2, k.transform.position) >= 0) == removeLeft) {
				k.killKiwi();
			}
		}

		float removedArea = Mathf.Abs(areaOf(removed));
		smokeFromPiece(removed);
		if(SoundManagerScript.instance != null && startArea > 0) {
			SoundManagerScript.instance.PlayClapasArea(removedArea / startArea);
		}
		sendAreaRemoved(removedArea);
	}

	/// <summary>
	/// A random point inside the field, uniform over its area.
	/// </summary>
	public Vector2 getPointInsidePolygon() {
		List<Vector2> p = getPoly();
		if(p == null) {
			return Vector2.zero;
		}
		float total = 0f;
		for(int i = 1; i < p.Count - 1; i++) {
			total += Mathf.Abs(triangleArea(p[0], p[i], p[i + 1]));
		}
		float pick = Random.Range(0f, total);
		int tri = 1;
		for(; tri < p.Count - 2; tri++) {
			pick -= Mathf.Abs(triangleArea(p[0], p[tri], p[tri + 1]));
			if(pick <= 0f) {
				break;
			}
		}
		float r1 = Mathf.Sqrt(Random.Range(0f, 1f));
		float r2 = Random.Range(0f, 1f);
		return p[0] * (1f - r1) + p[tri] * (r1 * (1f - r2)) + p[tri + 1] * (r1 * r2);
	}

	/// <summary>
	/// A random point inside the field at least ratio of the way from its centre to its outline.
	/// </summary>
	public Vector2 getPointInsidePolygonWithMinRatioFromCenter(float ratio) {
		List<Vector2> p = getPoly();
		if(p == null) {
			return Vector2.zero;
		}
		Vector2 center = centroidOf(p);
		Vector2 point = getPointInsidePolygon();
		Vector2 dir = point - center;
		if(dir.magnitude < EPSILON) {
			dir = p[0] - center;
		}
		// The outline point on the ray from the centre through the random point.
		float reach = 0f;
		for(int i = 0; i < p.Count; i++) {
			reach += Vector2.Distance(p[i], center);
		}
		List<Vector2> exits = crossings(p, center, center + dir * (reach / dir.magnitude));
		if(exits.Count == 0) {
			return point;
		}
		Vector2 edge = exits[exits.Count - 1];
		float f = Mathf.Clamp(dir.magnitude / Vector2.Distance(center, edge), 0f, 1f);
		f = ratio + (1f - ratio) * f;
		return center + (edge - center) * f;
	}

	void sendAreaRemoved(float area) {
		GameControllerScript gameController = FindObjectOfType<GameControllerScript>();
		if(gameController != null) {
			gameController.AreaRemoved(area);
			return;
		}
		TutoControllerScript tutoController = FindObjectOfType<TutoControllerScript>();
		if(tutoController != null) {
			tutoController.AreaRemoved(area);
		}
	}

	void smokeFromPiece(List<Vector2> piece) {
		GameObject removedObject = new GameObject("RemovedArea");
		Vector3[] vertices = new Vector3[piece.Count];
		for(int i = 0; i < piece.Count; i++) {
			vertices[i] = new Vector3(piece[i].x, piece[i].y, 0f);
		}
		int[] triangles = new int[(piece.Count - 2) * 3];
		for(int i = 0; i < piece.Count - 2; i++) {
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			triangles[i * 3 + 2] = i + 2;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		MeshFilter filter = removedObject.AddComponent<MeshFilter>();
		filter.mesh = mesh;

		SmokeGenerator smokeGen = FindObjectOfType<SmokeGenerator>();
		if(smokeGen != null) {
			smokeGen.SmokeFromPoly(removedObject);
		}else{
			Destroy(removedObject);
		}
	}

	// True when the wall, from a to b, crosses the kiwi's circle collider.
	static bool isCrushed(KiwiScript k, Vector2 a, Vector2 b) {
		CircleCollider2D circle = k.GetComponent<CircleCollider2D>();
		if(circle == null && k.transform.parent != null) {
			circle = k.transform.parent.GetComponent<CircleCollider2D>();
		}
		if(circle == null) {
			return false;
		}
		Vector2 center = (Vector2)circle.transform.position + circle.offset;
		float radius = circle.radius * circle.transform.lossyScale.x;
		Vector2 ab = b - a;
		float t = 0f;
		if(ab.magnitude > EPSILON) {
			t = Mathf.Clamp(Vector2.Dot(center - a, ab) / (ab.magnitude * ab.magnitude), 0f, 1f);
		}
		return Vector2.Distance(center, a + ab * t) <= Mathf.Abs(radius);
	}

	// Distinct points where the segment a-b crosses the outline, ordered from a.
	static List<Vector2> crossings(List<Vector2> p, Vector2 a, Vector2 b) {
		List<float> ts = new List<float>();
		Vector2 d = b - a;
		for(int i = 0; i < p.Count; i++) {
			Vector2 e0 = p[i];
			Vector2 e = p[(i + 1) % p.Count] - e0;
			float denom = cross(d, e);
			if(Mathf.Abs(denom) < EPSILON * EPSILON) {
				continue;
			}
			float t = cross(e0 - a, e) / denom;
			float u = cross(e0 - a, d) / denom;
			if(t >= -EPSILON && t <= 1f + EPSILON && u >= -EPSILON && u <= 1f + EPSILON) {
				ts.Add(Mathf.Clamp(t, 0f, 1f));
			}
		}
		ts.Sort();
		List<Vector2> points = new List<Vector2>();
		foreach(float t in ts) {
			Vector2 point = a + d * t;
			if(points.Count == 0 || Vector2.Distance(points[points.Count - 1], point) > 0.001f) {
				points.Add(point);
			}
		}
		return points;
	}

	// Splits a convex polygon along the line p1-p2; points on the line go to both sides.
	static void splitPoly(List<Vector2> p, Vector2 p1, Vector2 p2, List<Vector2> left, List<Vector2> right) {
		for(int i = 0; i < p.Count; i++) {
			Vector2 a = p[i];
			Vector2 b = p[(i + 1) % p.Count];
			float sa = sideOf(p1, p2, a);
			float sb = sideOf(p1, p2, b);
			if(sa >= 0f) {
				left.Add(a);
			}
			if(sa <= 0f) {
				right.Add(a);
			}
			if((sa > 0f && sb < 0f) || (sa < 0f && sb > 0f)) {
				Vector2 x = a + (b - a) * (sa / (sa - sb));
				left.Add(x);
				right.Add(x);
			}
		}
	}

	// Signed distance of point from the line p1-p2, positive on its left, 0 within EPSILON.
	static float sideOf(Vector2 p1, Vector2 p2, Vector2 point) {
		Vector2 dir = p2 - p1;
		float s = cross(dir, point - p1) / dir.magnitude;
		return Mathf.Abs(s) < EPSILON ? 0f : s;
	}

	static float areaOf(List<Vector2> p) {
		float area = 0f;
		for(int i = 0; i < p.Count; i++) {
			area += cross(p[i], p[(i + 1) % p.Count]);
		}
		return area * 0.5f;
	}

	static Vector2 centroidOf(List<Vector2> p) {
		float area = areaOf(p);
		if(Mathf.Abs(area) < EPSILON) {
			Vector2 sum = Vector2.zero;
			foreach(Vector2 v in p) {
				sum += v;
			}
			return sum * (1f / p.Count);
		}
		float cx = 0f;
		float cy = 0f;
		for(int i = 0; i < p.Count; i++) {
			Vector2 a = p[i];
			Vector2 b = p[(i + 1) % p.Count];
			float c = cross(a, b);
			cx += (a.x + b.x) * c;
			cy += (a.y + b.y) * c;
		}
		return new Vector2(cx / (6f * area), cy / (6f * area));
	}

	static float triangleArea(Vector2 a, Vector2 b, Vector2 c) {
		return cross(b - a, c - a) * 0.5f;
	}

	static float cross(Vector2 a, Vector2 b) {
		return a.x * b.y - a.y * b.x;
	}
}
