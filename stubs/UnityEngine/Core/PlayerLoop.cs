// Stand-in for the Unity engine's player loop: fixed 1/30 s frames, lifecycle calls, coroutines, deferred destroy, device input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class PlayerLoop {
		internal static event Action fixedUpdate, update, reset;
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(double at, Action act)> timers = new List<(double, Action)>();
		internal static bool inFrame;
		/// <summary>Every line printed through the stand-ins since the last Reset.</summary>
		public static readonly List<string> printed = new List<string>();
		/// <summary>Exceptions thrown by game code inside the loop since the last Reset (printed too).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool quit;

		public static void Log(string line) { printed.Add(line); Console.WriteLine(line); }
		internal static void Error(Exception e) { errors.Add(e); Log("Exception: " + e); }
		internal static void Later(float seconds, Action act) { timers.Add((Time.now + seconds - 1e-6, act)); }

		/// <summary>Destroys every scene object (prefabs stay) and clears the engine's global state, as a fresh start.</summary>
		public static void Reset() {
			foreach (GameObject g in GameObject.all) if (g.transform.parent == null) g.DestroyNow();
			destroyQueue.Clear(); routines.Clear(); timers.Clear(); printed.Clear(); errors.Clear();
			Input.Clear(); SceneManager.Clear(); Camera.current = null; WWW.pending.Clear();
			Time.now = 0; Time.frameCount = 0; quit = false;
			Random.rng = new System.Random(1);
			reset?.Invoke();
		}

		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames && !quit; i++) Step();
		}

		public static void Step() {
			WWW.AwaitPending();
			inFrame = true;
			Time.frameCount++;
			Time.now += Time.deltaTime;
			Input.NextFrame();
			fixedUpdate?.Invoke();
			List<Component> all = GameObject.all.SelectMany(g => g.components).ToList();
			foreach (Component c in all)
				if (!c.started && c.awoken && c.live) { c.started = true; c.Call("Start"); }
			foreach (Component c in all) if (c.started && c.live) c.Call("Update");
			update?.Invoke();
			foreach (var t in timers.Where(t => t.at <= Time.now).ToList()) { timers.Remove(t); t.act(); }
			Resume(false);
			foreach (Component c in all) if (c.started && c.live) c.Call("LateUpdate");
			Resume(true);
			DestroyQueued();
			inFrame = false;
			SceneManager.FinishLoads();
		}

		internal static void DestroyQueued() {
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				o.DestroyNow();
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner, routine = routine };
			// A null routine or an inactive object gives an already finished coroutine with no
			// message; Unity logs an error for the inactive object.
			if (routine == null || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine co in routines) if (co.owner == (object)owner && (routine == null || co.routine == routine)) co.stopped = true;
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine co in routines.ToList()) {
				if (co.stopped || co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
				if (co.started == Time.frameCount && !(co.wait is WaitForEndOfFrame)) continue;
				bool ready;
				switch (co.wait) {
					case null: ready = !endOfFrame; break;
					case WaitForEndOfFrame _: ready = endOfFrame; break;
					case WaitForSeconds w: ready = !endOfFrame && Time.now >= co.until; break;
					case Coroutine c: ready = c.done; break;
					case CustomYieldInstruction y: ready = !endOfFrame && !y.keepWaiting; break;
					case AsyncOperation a: ready = a.isDone; break;
					default: ready = !endOfFrame; break;
				}
				if (ready) Advance(co);
			}
			routines.RemoveAll(c => c.done);
		}

		static void Advance(Coroutine co) {
			co.started = Time.frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Error(e); more = false; }
			if (!more || co.stopped) { co.done = true; return; }
			object w = co.routine.Current;
			if (w is IEnumerator nested) w = Start(co.owner, nested);
			co.wait = w;
			if (w is WaitForSeconds s) co.until = Time.now + s.seconds - 1e-6;
			if (!inFrame && w is WaitForEndOfFrame) co.started = -1;
		}

		// Device input, reported by Input on the next frames (one touch event a frame).
		public static void TouchDown(Vector2 screen) { Input.events.Enqueue((TouchPhase.Began, screen)); }
		public static void TouchMove(Vector2 screen) { Input.events.Enqueue((TouchPhase.Moved, screen)); }
		public static void TouchUp(Vector2 screen) { Input.events.Enqueue((TouchPhase.Ended, screen)); }
		public static void KeyPress(KeyCode key) { Input.keys.Enqueue(key); }
		public static bool inputPending => Input.events.Count > 0 || Input.keys.Count > 0;
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int started;
		internal bool done, stopped;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public static class Time {
		internal static double now;
		public static float deltaTime => 1f / 30f;
		public static float time => (float)now;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only these two keys exist here; Unity's KeyCode has a value for every key and button.
	/// </summary>
	public enum KeyCode { None, Escape }

	public struct Touch {
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		internal static readonly Queue<(TouchPhase phase, Vector2 at)> events = new Queue<(TouchPhase, Vector2)>();
		internal static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
		static Touch? touch;
		static KeyCode keyDown;
		static Vector2 last;
		/// <summary>
		/// Stored but never read, unlike Unity, where it governs multi-touch.
		/// </summary>
		public static bool multiTouchEnabled { get; set; } = true;

		internal static void Clear() { events.Clear(); keys.Clear(); touch = null; keyDown = KeyCode.None; }
		internal static void NextFrame() {
			keyDown = keys.Count > 0 ? keys.Dequeue() : KeyCode.None;
			if (touch?.phase == TouchPhase.Ended) touch = null;
			if (events.Count > 0) {
				var e = events.Dequeue();
				touch = new Touch { position = e.at, deltaPosition = touch == null ? Vector2.zero : e.at - touch.Value.position, phase = e.phase };
				last = e.at;
			} else if (touch != null) {
				touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
			}
		}

		/// <summary>
		/// At most one touch is ever reported here, while Unity counts every finger on the screen.
		/// </summary>
		public static int touchCount => touch == null ? 0 : 1;
		public static Touch[] touches => touch == null ? new Touch[0] : new[] { touch.Value };
		public static Touch GetTouch(int i) {
			if (touch == null || i != 0) throw new ArgumentException("Index out of bounds.");
			return touch.Value;
		}
		public static Vector3 mousePosition => last;
		public static bool GetMouseButtonDown(int b) => b == 0 && touch?.phase == TouchPhase.Began;
		/// <summary>
		/// Only button 0, driven by the queued touch, can be down here; Unity also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int b) => b == 0 && touch != null && touch.Value.phase != TouchPhase.Ended;
		public static bool GetKeyDown(KeyCode k) => keyDown == k && k != KeyCode.None;
		/// <summary>
		/// Only Mouse X and Mouse Y answer, as a tenth of this frame's touch movement; any other
		/// axis gives 0, while Unity reads it from the input settings.
		/// </summary>
		public static float GetAxis(string axis) {
			Vector2 d = touch?.deltaPosition ?? Vector2.zero;
			return axis == "Mouse X" ? d.x * 0.1f : axis == "Mouse Y" ? d.y * 0.1f : 0;
		}
	}
}
