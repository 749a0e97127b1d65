// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): scenes are build methods the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; } = 0.9f;
		public bool allowSceneActivation { get; set; } = true;
		internal int scene = -1;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		/// <summary>
		/// Only the active scene counts as loaded here; in Unity a scene loaded additively is
		/// loaded too.
		/// </summary>
		public bool isLoaded => buildIndex >= 0 && buildIndex == SceneManager.active;
	}

	public static class SceneManager {
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
		internal static int active = -1;

		/// <summary>Adds a scene in build order: its name and the method that builds its objects.</summary>
		public static void Register(string name, Action build) { scenes.RemoveAll(s => s.name == name); scenes.Add((name, build)); }
		internal static void Clear() { pending.Clear(); active = -1; }

		static int IndexOf(string name) {
			string n = Path.GetFileName(name);
			int i = scenes.FindIndex(s => s.name == n);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build.");
			return i;
		}
		public static Scene GetActiveScene() => Describe(active);
		/// <summary>
		/// Finds any registered scene, loaded or not, while Unity searches only loaded scenes.
		/// </summary>
		public static Scene GetSceneByName(string name) { int i = scenes.FindIndex(s => s.name == Path.GetFileName(name)); return Describe(i); }
		static Scene Describe(int i) => new Scene { name = i >= 0 && i < scenes.Count ? scenes[i].name : null, buildIndex = i };

		// Loads at the end of the current frame (at once between frames), as the engine does.
		public static void LoadScene(string name) { LoadScene(IndexOf(name)); }
		public static void LoadScene(int index) {
			var op = new AsyncOperation { scene = index };
			pending.Add(op);
			if (!PlayerLoop.inFrame) FinishLoads();
		}
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(IndexOf(name));
		public static AsyncOperation LoadSceneAsync(int index) { var op = new AsyncOperation { scene = index }; pending.Add(op); return op; }

		internal static void FinishLoads() {
			foreach (AsyncOperation op in pending.ToList()) {
				if (!op.allowSceneActivation) continue;
				pending.Remove(op);
				Build(op.scene);
				op.progress = 1; op.isDone = true;
			}
		}

		static void Build(int index) {
			foreach (GameObject g in GameObject.all) if (g.transform.parent == null && !g.keep) g.DestroyNow();
			Camera.current = null;
			active = index;
			PlayerLoop.Log("scene: " + scenes[index].name);
			GameObject.buildingScene = true;
			try { scenes[index].build(); }
			finally { GameObject.buildingScene = false; }
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null)) g.Activate();
			PlayerLoop.DestroyQueued();
		}
	}
}
