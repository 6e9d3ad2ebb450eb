// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loads, Instantiate and
// Destroy, with the few calls a host (a test or the example) needs to drive it. No drawing, no
// physics simulation, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Each frame: Start for new scripts, then FixedUpdate, Update and OnGUI, then due Invokes and
	/// coroutines, then the destroys and scene loads asked for during the frame.
	/// </summary>
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int loading;
		static readonly List<GameObject> pendingWake = new List<GameObject>();

		/// <summary>
		/// Called with the scene's name on every load; it builds the objects that the scene holds.
		/// Their Awake runs once it returns.
		/// </summary>
		public static Action<string> SceneLoaded;

		/// <summary>
		/// A template object outside the scene, as a prefab: its scripts do not run.
		/// </summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>
		/// Makes Resources.Load(path) return the prefab.
		/// </summary>
		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

		internal static Object LoadPrefab(string path) {
			Object o;
			return prefabs.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>
		/// Builds objects as a scene load would: Awake runs for all of them once build returns.
		/// </summary>
		public static void Build(Action build) {
			loading++;
			try {
				build();
			} finally {
				loading--;
			}
			if (loading == 0) {
				List<GameObject> wake = pendingWake.ToList();
				pendingWake.Clear();
				foreach (GameObject go in wake) {
					Wake(go);
				}
			}
		}

		public static void Frame() { Frame(1f / 30f); }

		public static void Frame(float dt) {
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Scripts()) {
				if (Runs(mb) && !mb.started) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			// Only FixedUpdate, Update and OnGUI are called here, so LateUpdate never runs, unlike
			// Unity, which calls it on every running script after Update each frame. FixedUpdate
			// also runs exactly once per frame whatever dt is, while Unity runs it zero or more
			// times per frame on a fixed timestep.
			foreach (string step in new[] { "FixedUpdate", "Update", "OnGUI" }) {
				foreach (MonoBehaviour mb in Scripts()) {
					if (Runs(mb) && mb.started) {
						Call(mb, step);
					}
				}
			}
			// Due Invokes and coroutines resume here, after OnGUI. In Unity, a coroutine that
			// yielded null resumes after Update and before LateUpdate.
			foreach (MonoBehaviour mb in Scripts()) {
				RunInvokes(mb);
				foreach (Coroutine co in mb.coroutines.ToList()) {
					if (!mb.gameObject.activeInHierarchy) {
						mb.coroutines.Remove(co);
					} else if (Ready(co)) {
						Step(mb, co);
					}
				}
			}
			foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()) {
				source.Tick(dt);
			}
			EndOfFrame();
			Input.EndFrame();
		}

		public static void Frames(int count) {
			for (int i = 0; i < count; i++) {
				Frame();
			}
		}

		/// <summary>
		/// Runs frames until the condition holds, at most maxFrames; says whether it held.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames && !condition(); i++) {
				Frame();
			}
			return condition();
		}

		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void ApplicationQuit() { Broadcast("OnApplicationQuit", null); }

		static void Broadcast(string message, object value) {
			foreach (MonoBehaviour mb in Scripts()) {
				if (mb.awoken && mb.gameObject.activeInHierarchy) {
					MethodInfo m = FindMethod(mb.GetType(), message);
					if (m != null) {
						Invoke(mb, m, value);
					}
				}
			}
		}

		/// <summary>
		/// Destroys every object, as at quit, and drops the prefabs, pending loads and recorded
		/// state of the engine.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) {
				DestroyNow(go);
			}
			objects = new List<GameObject>();
			destroys.Clear();
			loads.Clear();
			prefabs.Clear();
			pendingWake.Clear();
			loading = 0;
			SceneLoaded = null;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			Debug.Exceptions.Clear();
			Handheld.PlayedMovies.Clear();
			PlayerPrefs.Reset();
		}

		static List<MonoBehaviour> Scripts() {
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(MonoBehaviour mb) {
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void Wake(GameObject go) {
			if (loading > 0) {
				if (!pendingWake.Contains(go)) {
					pendingWake.Add(go);
				}
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) {
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					mb.awoken = true;
					Call(mb, "Awake");
					if (mb.enabled && !mb.destroyed) {
						Call(mb, "OnEnable");
					}
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1)
						.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void Call(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) {
				Invoke(mb, m, null);
			}
		}

		/// <summary>
		/// An exception in a script is logged and the frame goes on, as in the engine.
		/// </summary>
		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object value) {
			try {
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) {
					mb.StartCoroutine(routine);
				}
				return result;
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static void RunInvokes(MonoBehaviour mb) {
			KeyValuePair<string, float[]> due;
			while (!mb.destroyed && (due = mb.invokes.FirstOrDefault(i => i.Value[0] <= Time.time)).Key != null) {
				if (due.Value[1] > 0f) {
					due.Value[0] += due.Value[1];
				} else {
					mb.invokes.Remove(due);
				}
				MethodInfo m = FindMethod(mb.GetType(), due.Key);
				if (m == null) {
					Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + due.Key + " couldn't be called.");
				} else {
					Invoke(mb, m, null);
				}
			}
		}

		static bool Ready(Coroutine co) {
			if (co.waitFor is Coroutine) {
				return ((Coroutine)co.waitFor).done;
			}
			if (co.waitFor is AsyncOperation) {
				return ((AsyncOperation)co.waitFor).isDone;
			}
			return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
		}

		internal static void Step(MonoBehaviour mb, Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				mb.coroutines.Remove(co);
				return;
			}
			object current = co.routine.Current;
			co.waitFor = current;
			co.resumeFrame = Time.frameCount + 1;
			WaitForSeconds wait = current as WaitForSeconds;
			co.resumeTime = wait != null ? Time.time + wait.seconds : 0f;
		}

		internal static void Destroy(Object obj, float t) {
			if (obj) {
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		static void EndOfFrame() {
			foreach (KeyValuePair<Object, float> d in destroys.ToList()) {
				if (d.Value <= Time.time) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			foreach (AsyncOperation op in loads.ToList()) {
				op.progress = 0.9f;
				if (op.allowSceneActivation) {
					loads.Remove(op);
					Load(op.level, op.additive);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		static void DestroyNow(Object obj) {
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToList()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToList()) {
					DestroyNow(c);
				}
				go.transform.SetParentRaw(null);
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = (Component)obj;
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (mb.enabled && mb.gameObject.activeInHierarchy) {
					Call(mb, "OnDisable");
				}
				Call(mb, "OnDestroy");
			}
			if (!(comp is Transform)) {
				comp.gameObject.components.Remove(comp);
			}
			comp.destroyed = true;
		}

		internal static AsyncOperation QueueLoad(string level, bool additive) {
			AsyncOperation op = new AsyncOperation { level = level, additive = additive };
			loads.Add(op);
			return op;
		}

		static void Load(string level, bool additive) {
			if (!additive) {
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) {
					DestroyNow(go);
				}
				Application.loadedLevelName = level;
			}
			Build(() => {
				if (SceneLoaded != null) {
					SceneLoaded(level);
				}
			});
		}

		internal static IEnumerable<Object> FindObjectsOfType(Type type) {
			foreach (GameObject go in objects.ToList()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					yield return go;
				}
				foreach (Component c in go.components.Where(c => type.IsInstanceOfType(c))) {
					yield return c;
				}
			}
		}

		/// <summary>
		/// Copies the hierarchy with its scripts' serialized fields; references inside it point at
		/// the copies. The copy is named "X(Clone)".
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (!original) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() => {
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) {
					copy.transform.localPosition = position.Value;
					copy.transform.localRotation = rotation.Value;
				}
				foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				Wake(copy);
			});
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1)) {
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.owner = copy;
				copy.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children) {
				CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Public and [SerializeField] fields are copied shallowly whatever their type, so a plain
		/// class instance or a Dictionary ends up shared by the original and the copy. Unity
		/// deep-copies fields of [Serializable] types and does not copy fields it cannot serialize.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) {
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object copy;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out copy)) {
				return copy;
			}
			Array array = value as Array;
			if (array != null) {
				Array result = (Array)array.Clone();
				for (int i = 0; i < result.Length; i++) {
					result.SetValue(Remap(array.GetValue(i), map), i);
				}
				return result;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					result.Add(Remap(item, map));
				}
				return result;
			}
			return value;
		}
	}

	public class AsyncOperation {
		internal string level;
		internal bool additive;
		public bool allowSceneActivation = true;
		public float progress;
		public bool isDone;
	}
}
