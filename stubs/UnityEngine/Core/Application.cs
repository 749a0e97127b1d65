// Stand-in for the Unity engine's application services: Application, PlayerPrefs, Debug, Screen, Camera, Resources, WWW, assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Application {
		/// <summary>
		/// The platform is fixed at Android in this stub; Unity reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string version => "1.0";
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		// Outside the repo: one folder a program (the host and the tests keep apart).
		public static string persistentDataPath {
			get {
				string p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-stand-in", AppDomain.CurrentDomain.FriendlyName);
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// This stub only logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { PlayerLoop.Log("open url: " + url); }
		public static void Quit() {
			foreach (GameObject g in GameObject.all) foreach (Component c in g.components.ToList()) c.Call("OnApplicationQuit");
			PlayerLoop.Log("application quit");
			PlayerLoop.quit = true;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string file => Path.Combine(Application.persistentDataPath, "prefs.txt");
		static Dictionary<string, string> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					int i = line.IndexOf('\t');
					if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
				}
			return values;
		}
		/// <summary>
		/// Every Set rewrites the prefs file in this stub; Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string value) { Values()[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(file, Values().Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n"))); }
		public static int GetInt(string key, int def = 0) => Values().TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : def;
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static float GetFloat(string key, float def = 0) => Values().TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : def;
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string def = "") => Values().TryGetValue(key, out var v) ? v : def;
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void DeleteAll() { Values().Clear(); Save(); }
	}

	public static class Debug {
		public static void Log(object message) { PlayerLoop.Log("log: " + message); }
		public static void LogError(object message) { PlayerLoop.Log("error: " + message); }
	}

	/// <summary>
	/// The size is fixed at 1920 by 1080 in this stub, unlike Unity, which reports the real screen
	/// size.
	/// </summary>
	public static class Screen {
		public static int width => 1920;
		public static int height => 1080;
	}

	// An orthographic camera at (0, 0, -10) showing 10 world units of height; the stand-in makes one when a scene has none.
	public class Camera : Behaviour {
		internal static Camera current;
		public float orthographicSize { get; set; } = 5;
		public static Camera main {
			get {
				if (current) return current;
				current = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
				if (current) return current;
				var go = new GameObject("Main Camera") { tag = "MainCamera" };
				go.transform.position = new Vector3(0, 0, -10);
				return current = go.AddComponent<Camera>();
			}
		}
		float unitsPerPixel => 2 * orthographicSize / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Texture : Object {
		public int width { get; internal set; } = 1;
		public int height { get; internal set; } = 1;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object {
		public Texture2D texture { get; internal set; }
		public float pixelsPerUnit => 100;
		public Rect rect => new Rect(0, 0, texture.width, texture.height);
		/// <summary>
		/// This stub ignores the rect and pivot: rect always spans the whole texture and bounds
		/// stay centred on the origin, unlike Unity.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0));
	}
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Registers a prefab (as the host builds it) under a Resources path.</summary>
		public static void Register(string path, GameObject prefab) { prefabs[path] = MakePrefab(prefab); }
		/// <summary>Turns a built object into an asset: out of the scene, never awake, kept across loads.</summary>
		public static GameObject MakePrefab(GameObject go) { go.assetRoot = true; return go; }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type) {
			if (prefabs.TryGetValue(path, out var p) && type.IsAssignableFrom(typeof(GameObject))) return p;
			if (loaded.TryGetValue(path + ":" + type.Name, out var o)) return o;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(dir, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(dir, path)), Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg") {
				byte[] b = File.ReadAllBytes(file);
				var tex = new Texture2D(1, 1) { name = path };
				if (ext == ".png" && b.Length > 24) { tex.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]; tex.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]; }
				o = type == typeof(Texture2D) || type == typeof(Texture) ? tex : (Object)new Sprite { texture = tex, name = path };
			} else if (ext == ".txt" || ext == ".json" || ext == ".html" || ext == ".htm" || ext == ".csv") {
				o = new TextAsset { text = File.ReadAllText(file), name = path };
			} else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") {
				o = new AudioClip { name = path };
			}
			if (o != null && !type.IsInstanceOfType(o)) return null;
			return loaded[path + ":" + type.Name] = o;
		}
		/// <summary>
		/// This stub finishes at once and frees nothing; Unity unloads unreferenced assets
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
	}

	// Files (file:// or a path) are read at once; http(s) is fetched in the background, and while it is
	// pending each frame lasts up to its real 1/30 s so that the answer arrives as time passes. A failure is reported in `error`.
	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<Task> pending = new List<Task>();
		readonly Task<string> task;
		public string url { get; }
		public WWW(string url) {
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://")) pending.Add(task = http.GetStringAsync(url));
			else try { task = Task.FromResult(File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url)); }
			catch (Exception e) { task = Task.FromException<string>(e); }
		}
		internal static void AwaitPending() {
			pending.RemoveAll(t => t.IsCompleted);
			if (pending.Count > 0) Task.WaitAny(pending.ToArray(), TimeSpan.FromSeconds(Time.deltaTime));
		}
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !task.IsCompleted;
		public string error => !task.IsCompleted ? null : task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timed out" : null;
		public string text => task.IsCompletedSuccessfully ? task.Result : "";
		/// <summary>
		/// In this stub, bytes are the UTF-8 encoding of text rather than the raw downloaded
		/// payload as in Unity, so binary responses do not survive the round trip.
		/// </summary>
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
		public void Dispose() { }
	}
}
