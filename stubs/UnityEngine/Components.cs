// Stand-in for the Unity engine (UnityEngine): camera, renderers, meshes, text, audio, animation,
// particles and 2D colliders. Nothing is drawn or heard and no physics is simulated: renderers keep
// their settings, sounds and animations record what plays, colliders answer by geometry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Material : Object { }

	public class Sprite : Object { }

	public class Font : Object {
		public Material material = new Material();
	}

	public class AudioClip : Object {
		public float length = 1f;
	}

	/// <summary>
	/// Orthographic; the main camera is the first enabled one tagged "MainCamera".
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material sharedMaterial;
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];

		public int vertexCount { get { return vertices.Length; } }
		public void RecalculateBounds() { }
		public void Optimize() { }

		internal Mesh Copy() {
			return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone(),
				uv = (Vector2[])uv.Clone(), normals = (Vector3[])normals.Clone() };
		}
	}

	/// <summary>
	/// Reading mesh gives this filter its own copy of the shared mesh, as the engine does.
	/// </summary>
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		bool ownMesh;

		public Mesh mesh {
			get {
				if (!ownMesh) {
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					ownMesh = true;
				}
				return sharedMesh;
			}
			set {
				sharedMesh = value;
				ownMesh = true;
			}
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public float characterSize = 1f;
	}

	/// <summary>
	/// Plays nothing; isPlaying holds from Play until Stop, Pause, or the end of a clip that does
	/// not loop.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		bool playing;
		float delay;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; delay = 0f; }
		public void PlayDelayed(float delay) { playing = true; this.delay = delay; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; time = 0f; }

		internal void Tick(float dt) {
			if (!playing) {
				return;
			}
			if (delay > 0f) {
				delay -= dt;
				return;
			}
			time += dt;
			if (!loop && (clip == null || time >= clip.length)) {
				Stop();
			}
		}
	}

	public class AnimationState {
		public float time;
		public float speed = 1f;
	}

	/// <summary>
	/// Records the clips played, the default one as "".
	/// </summary>
	public class Animation : Behaviour {
		public readonly List<string> played = new List<string>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool Play() { played.Add(""); return true; }
		public bool Play(string animation) { played.Add(animation); return true; }

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!states.TryGetValue(name, out state)) {
					states[name] = state = new AnimationState();
				}
				return state;
			}
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash;
		public float normalizedTime;
	}

	/// <summary>
	/// Records the states played; a state played by name is "Base Layer." plus that name.
	/// </summary>
	public class Animator : Behaviour {
		public float speed = 1f;
		public readonly List<string> played = new List<string>();
		int current;

		public static int StringToHash(string name) {
			int hash = 17;
			foreach (char ch in name) {
				hash = hash * 31 + ch;
			}
			return hash;
		}

		public void Play(string stateName) {
			played.Add(stateName);
			current = StringToHash("Base Layer." + stateName);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime) {
			played.Add("#" + stateNameHash);
			current = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { nameHash = current };
		}
	}

	/// <summary>
	/// Counts the particles asked for.
	/// </summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public int emitted;

		public void Emit(int count) { emitted += count; }
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
	}

	public abstract class Collider2D : Behaviour {
		public Vector2 offset;

		public abstract bool OverlapPoint(Vector2 point);

		/// <summary>
		/// Where the segment from a to b first enters this collider, as a share of its length, or
		/// -1 when it misses.
		/// </summary>
		internal abstract float Cross(Vector2 a, Vector2 b);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		public override bool OverlapPoint(Vector2 point) {
			Vector3 p = transform.InverseTransformPoint(point);
			return Mathf.Abs(p.x - offset.x) <= size.x * 0.5f && Mathf.Abs(p.y - offset.y) <= size.y * 0.5f;
		}

		internal override float Cross(Vector2 a, Vector2 b) {
			Vector2 la = transform.InverseTransformPoint(a) - (Vector3)offset;
			Vector2 lb = transform.InverseTransformPoint(b) - (Vector3)offset;
			float t0 = 0f, t1 = 1f;
			for (int axis = 0; axis < 2; axis++) {
				float start = axis == 0 ? la.x : la.y, d = (axis == 0 ? lb.x : lb.y) - start;
				float half = (axis == 0 ? size.x : size.y) * 0.5f;
				if (Mathf.Abs(d) < 1E-09f) {
					if (Mathf.Abs(start) > half) {
						return -1f;
					}
					continue;
				}
				float e0 = (-half - start) / d, e1 = (half - start) / d;
				t0 = Mathf.Max(t0, Mathf.Min(e0, e1));
				t1 = Mathf.Min(t1, Mathf.Max(e0, e1));
			}
			return t0 <= t1 ? t0 : -1f;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		Vector2 Center { get { return transform.TransformPoint(offset); } }
		float WorldRadius { get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); } }

		public override bool OverlapPoint(Vector2 point) { return Vector2.Distance(point, Center) <= WorldRadius; }

		internal override float Cross(Vector2 a, Vector2 b) {
			Vector2 d = b - a, f = a - Center;
			float r = WorldRadius;
			if (f.sqrMagnitude <= r * r) {
				return 0f;
			}
			float qa = Vector2.Dot(d, d), qb = 2f * Vector2.Dot(f, d), qc = f.sqrMagnitude - r * r;
			float disc = qb * qb - 4f * qa * qc;
			if (qa == 0f || disc < 0f) {
				return -1f;
			}
			float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
			return t >= 0f && t <= 1f ? t : -1f;
		}
	}

	public struct ContactPoint2D {
		public Vector2 point;
		public Vector2 normal;
	}

	/// <summary>
	/// Made by the host when it sends a collision message to a script.
	/// </summary>
	public class Collision2D {
		public Collider2D collider;
		public ContactPoint2D[] contacts = new ContactPoint2D[0];
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float fraction;
	}

	public static class Physics2D {
		/// <summary>
		/// The first active collider on the masked layers that the segment crosses.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float best = float.MaxValue;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				float t = c.Cross(start, end);
				if (t >= 0f && t < best) {
					best = t;
					hit = new RaycastHit2D { collider = c, fraction = t, point = Vector2.Lerp(start, end, t) };
				}
			}
			return hit;
		}
	}
}
