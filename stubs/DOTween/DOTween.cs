// Stand-in for DOTween (DG.Tweening): the DOTween entry class, its enums and eases, run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core {
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Easing {
	public static class EaseManager {
		// Eased position of a linear progress t in 0..1 (Back eases overshoot by s).
		public static float Evaluate(Ease ease, float t, float s) {
			switch (ease) {
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
				case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return t * (2 - t);
			}
		}
	}
}

namespace DG.Tweening {
	/// <summary>OutQuad is what a tween gets when no ease is set.</summary>
	public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum PathType { CatmullRom }
	public enum PathMode { Full3D }
	public enum LogBehaviour { ErrorsOnly }
	public delegate void TweenCallback();

	public static class DOTween {
		// The running top-level tweens; tweens put in a sequence leave this list.
		internal static readonly List<Tween> tweens = new List<Tween>();

		static DOTween() {
			PlayerLoop.update += Update;
			PlayerLoop.reset += () => {
				foreach (Tween t in tweens) t.active = false;
				tweens.Clear();
			};
		}

		// Each frame every tween advances by the frame's time; a finished one is killed, one whose
		// target was destroyed is dropped without callbacks, one whose callback throws is dropped.
		static void Update() {
			foreach (Tween t in tweens.ToArray()) {
				if (!t.active) continue;
				try {
					t.elapsed += Time.deltaTime;
					t.Render(t.elapsed);
					if (t.complete) t.Kill();
				} catch (Exception e) {
					if (!(e is Tween.Dead)) PlayerLoop.Error(e);
					t.active = false;
					tweens.Remove(t);
				}
			}
		}

		internal static T Add<T>(T t) where T : Tween {
			tweens.Add(t);
			return t;
		}

		internal static Tweener Custom(object target, float duration, Action startup, Action<float> apply) {
			return Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });
		}

		// A tween from the getter's value when it starts (plus the start with SetRelative) to end.
		internal static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) {
			T from = default(T), to = end;
			Tweener tw = null;
			tw = Custom(target, duration, () => {
				from = get();
				if (tw.relative) to = add(from, end);
			}, e => set(e == 1 ? to : e == 0 ? from : lerp(from, to, e)));
			return tw;
		}

		internal static Tweener Float(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration) {
			return Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		internal static Tweener Vec3(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration) {
			return Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		internal static Tweener Col(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration) {
			return Make(target, get, set, end, duration, (a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e), null);
		}

		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		public static Sequence Sequence() {
			return Add(new Sequence());
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) {
			return Float(null, () => startValue, setter, endValue, duration);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			return Float(null, getter, setter, endValue, duration);
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) {
			return Make(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
			return Vec3(null, getter, setter, endValue, duration);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
			return Col(null, getter, setter, endValue, duration);
		}

		/// <summary>Kills the top-level tweens with this id or target; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false) {
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.Is(targetOrId)) { t.Kill(complete); n++; }
			return n;
		}

		public static int KillAll(bool complete = false) {
			Tween[] all = tweens.ToArray();
			foreach (Tween t in all) t.Kill(complete);
			return all.Length;
		}

		public static bool IsTweening(object targetOrId) {
			return tweens.Exists(t => t.active && t.Is(targetOrId));
		}
	}
}
