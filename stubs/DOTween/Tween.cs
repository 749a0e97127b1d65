// Stand-in for DOTween's (DG.Tweening) Tween, Tweener, Sequence and TweenExtensions.Kill: timelines with loops, placed frame by frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening {
	public abstract class Tween {
		internal object id, target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal float overshoot = 1.70158f;
		internal bool relative, active = true, started, complete;
		internal double elapsed;
		internal Sequence parent;
		internal TweenCallback onComplete, onKill;

		/// <summary>Thrown when a tween's target was destroyed: the top-level tween is dropped silently.</summary>
		internal sealed class Dead : Exception { }

		internal double Total => loops < 0 ? double.PositiveInfinity : (double)duration * loops;
		internal Tween Root => parent == null ? this : parent.Root;
		internal bool Is(object o) => o != null && (Equals(id, o) || ReferenceEquals(target, o));

		// Places the tween at time t of its whole timeline: the start values are taken at the first
		// call, yoyo loops run backwards, and OnComplete follows the final values.
		internal void Render(double t) {
			if (target is UnityEngine.Object o && o == null) throw new Dead();
			if (!started) {
				started = true;
				Startup();
			}
			if (t > Total) t = Total;
			int pass = duration > 0 ? (int)Math.Min(Math.Floor(t / duration), loops < 0 ? int.MaxValue : loops - 1) : 0;
			double at = Math.Min(t - (double)pass * duration, duration);
			Goto(pass, loopType == LoopType.Yoyo && pass % 2 == 1 ? duration - at : at);
			bool done = t >= Total;
			if (done && !complete) {
				complete = true;
				onComplete?.Invoke();
			}
			complete = done;
		}

		internal virtual void Startup() { }
		internal abstract void Goto(int pass, double at);

		public float Duration(bool includeLoops = true) {
			return includeLoops ? (float)Total : duration;
		}

		public bool IsPlaying() {
			return active && !complete;
		}

		public CustomYieldInstruction WaitForCompletion() {
			return new Wait { tween = this };
		}

		sealed class Wait : CustomYieldInstruction {
			internal Tween tween;
			public override bool keepWaiting => tween.active && !tween.complete;
		}
	}

	public class Tweener : Tween {
		internal Action startup;
		internal Action<float> apply;

		internal override void Startup() {
			startup();
		}

		internal override void Goto(int pass, double at) {
			float p = duration > 0 ? (float)(at / duration) : 1;
			apply(p >= 1 ? 1 : p <= 0 ? 0 : EaseManager.Evaluate(ease, p, overshoot));
		}
	}

	public sealed class Sequence : Tween {
		readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
		internal float last;	// where the last thing added starts: Join puts the next one there
		int pass;
		double at = -1;		// the sequence time reached in this pass; -1 before the pass begins

		internal Sequence Put(float at, Tween t, TweenCallback call) {
			if (t != null) {
				DOTween.tweens.Remove(t);
				t.parent = this;
			}
			items.Add((at, t, call));
			last = at;
			duration = Math.Max(duration, at + (t == null ? 0 : t.Duration()));
			return this;
		}

		bool Back(int p) => loopType == LoopType.Yoyo && p % 2 == 1;

		internal override void Goto(int p, double s) {
			while (pass < p) {
				Move(at, Back(pass) ? 0 : duration);
				pass++;
				if (Back(pass)) at = duration;
				else {
					if (loopType == LoopType.Restart) Move(duration, 0);
					at = -1;
				}
			}
			Move(at, s);
			at = s;
		}

		// Renders what the sequence time crosses from a to b: forward in order, running the callbacks
		// passed; backward (a yoyo pass or a restart's rewind) in reverse order, without callbacks.
		void Move(double a, double b) {
			if (b >= a) {
				for (int i = 0; i < items.Count && Root.active; i++) {
					var it = items[i];
					double len = it.tween == null ? 0 : it.tween.Total;
					if (it.at > b || it.at + len <= a) continue;
					if (it.tween != null) it.tween.Render(Math.Min(b - it.at, len));
					else it.call();
				}
			} else {
				for (int i = items.Count - 1; i >= 0 && Root.active; i--) {
					var it = items[i];
					if (it.tween != null && it.at < a && it.at + it.tween.Total >= b) it.tween.Render(Math.Max(b - it.at, 0));
				}
			}
		}
	}

	public static class TweenExtensions {
		/// <summary>Stops a top-level tween (with complete, first sets its end and runs OnComplete), then runs OnKill.
		/// An extension, as in DOTween: a null tween is ignored.</summary>
		public static void Kill(this Tween t, bool complete = false) {
			if (t == null || !t.active || t.parent != null) return;
			if (complete && t.loops >= 0) t.Render(t.Total);
			if (!t.active) return;
			t.active = false;
			DOTween.tweens.Remove(t);
			t.onKill?.Invoke();
		}
	}
}
