// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, scenes,
// PlayerPrefs, Resources and logging, each set by the host where a device would set it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode { None, Escape }
	public enum SystemLanguage { Afrikaans, English, French, German, Japanese, Portuguese, Russian, Spanish, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFit }

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset() {
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	/// <summary>
	/// The host sets the pointer and the buttons held; a press or release counts for the frame in
	/// which it happens.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition { get; set; }
		static readonly HashSet<int> held = new HashSet<int>(), wasHeld = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), hadKeys = new HashSet<KeyCode>();

		public static void SetMouseButton(int button, bool down) {
			if (down) held.Add(button); else held.Remove(button);
		}

		public static void SetKey(KeyCode key, bool down) {
			if (down) keys.Add(key); else keys.Remove(key);
		}

		public static bool GetMouseButton(int button) { return held.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return held.Contains(button) && !wasHeld.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !held.Contains(button) && wasHeld.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !hadKeys.Contains(key); }

		internal static void EndFrame() {
			wasHeld.Clear();
			wasHeld.UnionWith(held);
			hadKeys.Clear();
			hadKeys.UnionWith(keys);
		}

		internal static void Reset() {
			held.Clear();
			keys.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 480f;
		public static int sleepTimeout;
	}

	public static class SystemInfo {
		public static string operatingSystem = "Android OS (stand-in)";
		public static string deviceModel = "stand-in device";
	}

	/// <summary>
	/// Scene loads are done at the end of the frame by Host; OpenURL is recorded.
	/// </summary>
	public static class Application {
		static string _persistentDataPath;

		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string persistentDataPath {
			get {
				if (_persistentDataPath == null) {
					_persistentDataPath = Path.Combine(Path.GetTempPath(), "kiwi-persistent");
					Directory.CreateDirectory(_persistentDataPath);
				}
				return _persistentDataPath;
			}
			// Unity has no setter for this path, but here the host may set it, and PlayerPrefs
			// then reads its file from the new folder.
			set { _persistentDataPath = value; }
		}

		public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.QueueLoad(name, true); }
		public static void OpenURL(string url) { OpenedURLs.Add(url); }
		/// <summary>
		/// Does nothing here, so the host keeps running, while Unity closes the player outside the
		/// editor.
		/// </summary>
		public static void Quit() { }

		internal static void Reset() {
			loadedLevelName = null;
			OpenedURLs.Clear();
		}
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, read again when that folder changes.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values {
			get {
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values == null || loadedFrom != file) {
					loadedFrom = file;
					values = new Dictionary<string, string>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							int tab = line.IndexOf('\t');
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void Save() {
			File.WriteAllLines(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
				Values.Select(p => p.Key + "\t" + p.Value));
		}

		internal static void Reset() { values = null; }
	}

	/// <summary>
	/// Loads the blank placeholders in the Resources folder beside the binaries (a .wav as an
	/// AudioClip, a .png as a Sprite, a .ttf as a Font) and the prefabs the host registered.
	/// </summary>
	public static class Resources {
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) {
			Object prefab = Host.LoadPrefab(path);
			if (prefab) {
				return prefab;
			}
			string dir = Path.Combine(root, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) {
				return null;
			}
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : Asset(file);
		}

		public static Object[] LoadAll(string path) {
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) {
				return new Object[0];
			}
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).Where(a => a != null).ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }

		static Object Asset(string file) {
			Object asset;
			if (!assets.TryGetValue(file, out asset)) {
				string name = Path.GetFileNameWithoutExtension(file);
				switch (Path.GetExtension(file)) {
				case ".wav":
					asset = new AudioClip { name = name };
					break;
				case ".png":
					asset = new Sprite { name = name };
					break;
				case ".ttf":
					asset = new Font { name = name };
					break;
				}
				assets[file] = asset;
			}
			return asset;
		}

		internal static void Reset() { assets.Clear(); }
	}

	public static class Debug {
		/// <summary>
		/// Exceptions thrown by scripts, which the engine logs and goes on from.
		/// </summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>
		/// Log lines are dropped; errors and exceptions go to the error stream.
		/// </summary>
		public static void Log(object message) { }

		public static void LogError(object message) { Console.Error.WriteLine(message); }

		public static void LogException(Exception exception) {
			Exceptions.Add(exception);
			Console.Error.WriteLine(exception);
		}
	}

	public static class Handheld {
		public static readonly List<string> PlayedMovies = new List<string>();

		/// <summary>
		/// Only records the path and returns true, ignoring the colour, control and scaling modes,
		/// while Unity plays the movie full screen on a handheld device.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			PlayedMovies.Add(path);
			return true;
		}
	}

	public class WWW {
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public static class GUI {
		public static bool changed;
	}

	/// <summary>
	/// Layer names get numbers from 8 up, in the order they are first asked for.
	/// </summary>
	public static class LayerMask {
		static readonly List<string> names = new List<string>();

		/// <summary>
		/// Unity returns -1 for a name not defined in the project and fixed numbers for its
		/// built-in layers. Here only Default is fixed, and any other name is given a new number.
		/// </summary>
		public static int NameToLayer(string layerName) {
			if (layerName == "Default") {
				return 0;
			}
			if (!names.Contains(layerName)) {
				names.Add(layerName);
			}
			return 8 + names.IndexOf(layerName);
		}
	}
}
