// Stand-in for DOTween's (DG.Tweening) settings and shortcut extension classes: tween settings, sequence building, the transform, UI and sprite shortcuts.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween {
			t.ease = ease;
			t.overshoot = overshoot;
			return t;
		}

		/// <summary>-1 loops forever; Yoyo runs every other loop backwards.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
			// Loops can change here even after the tween has started, and Render uses the new
			// count from then on; DOTween ignores SetLoops once a tween has started.
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween {
			t.id = id;
			return t;
		}

		/// <summary>The end value becomes an offset from the value the tween starts from.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween {
			t.relative = isRelative;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween {
			t.onKill = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) {
			return s.Put(s.duration, t, null);
		}

		/// <summary>Starts with the last tween, callback or interval added.</summary>
		public static Sequence Join(this Sequence s, Tween t) {
			return s.Put(s.last, t, null);
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t) {
			return s.Put(atPosition, t, null);
		}

		public static Sequence AppendInterval(this Sequence s, float interval) {
			s.last = s.duration;
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) {
			return s.Put(s.duration, null, callback);
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) {
			return DOTween.Vec3(t, () => t.position, v => t.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform t, float endValue, float duration) {
			return DOTween.Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration) {
			return DOTween.Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) {
			return DOTween.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) {
			return DOTween.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration) {
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform t, float endValue, float duration) {
			return DOTween.Float(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue, duration);
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration) {
			return DOTween.Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration);
		}

		/// <summary>Tweens the euler angles; Fast turns each axis at most 180 degrees, FastBeyond360 goes all the way.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			Vector3 from = Vector3.zero, to = endValue;
			return DOTween.Custom(t, duration, () => {
				from = t.eulerAngles;
				if (mode == RotateMode.Fast) to = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
			}, e => t.eulerAngles = e == 1 ? to : from + (to - from) * e);
		}

		static float Near(float from, float to) {
			float d = (to - from) % 360;
			return from + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
		}

		// Blendable tweens add their change each frame, so several can move the same transform.
		static Tweener By(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 by, float duration) {
			Vector3 done = Vector3.zero;
			return DOTween.Vec3(t, () => Vector3.zero, v => {
				set(get() + v - done);
				done = v;
			}, by, duration);
		}

		public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration) {
			return By(t, () => t.position, v => t.position = v, byValue, duration);
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration) {
			return By(t, () => t.localPosition, v => t.localPosition = v, byValue, duration);
		}

		public static Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration) {
			return By(t, () => t.localScale, v => t.localScale = v, byValue, duration);
		}

		/// <summary>Shakes the local position by up to strength, fading out, and ends where it began.</summary>
		public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10) {
			Vector3 from = Vector3.zero;
			// The shake follows fixed sines on each axis, so it is the same on every run and
			// always fades out. DOTween's shake picks random directions and takes randomness,
			// snapping and fadeOut arguments, which this stub lacks.
			return DOTween.Custom(t, duration, () => from = t.localPosition, e => {
				float a = e * vibrato * 2 * Mathf.PI;
				t.localPosition = from + new Vector3(strength.x * Mathf.Sin(a), strength.y * Mathf.Sin(a * 1.3f), strength.z * Mathf.Sin(a * 0.7f)) * (1 - e);
			}).SetEase(Ease.Linear);
		}

		/// <summary>Moves to endValue in numJumps hops of jumpPower height.</summary>
		public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration) {
			Vector3 from = Vector3.zero;
			Tweener hops = DOTween.Custom(t, duration, () => from = t.position, e => {
				float f = e * numJumps % 1;
				t.position = e == 1 ? endValue : from + (endValue - from) * e + new Vector3(0, jumpPower * 4 * f * (1 - f), 0);
			}).SetEase(Ease.Linear);
			Sequence s = DOTween.Sequence().Append(hops);
			s.target = t;
			return s;
		}

		/// <summary>Moves along a Catmull-Rom curve from the current position through the points.</summary>
		public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor = null) {
			Vector3[] p = null;
			// pathType, pathMode, resolution and gizmoColor are ignored. The path is always
			// Catmull-Rom, and each segment gets an equal share of the time whatever its length.
			// In DOTween, resolution sets how finely the curve is measured.
			return DOTween.Custom(t, duration, () => {
				p = new Vector3[path.Length + 1];
				p[0] = t.position;
				path.CopyTo(p, 1);
			}, e => {
				int n = p.Length - 1, i = Mathf.Clamp((int)(e * n), 0, n - 1);
				float u = e * n - i;
				Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, n)];
				t.position = e == 1 ? p[n] : (b * 2 + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (b * 3 - a - c * 3 + d) * (u * u * u)) * 0.5f;
			});
		}

		/// <summary>Kills the tweens whose target is this component (a shortcut's target is the object it is called on).</summary>
		public static int DOKill(this Component target, bool complete = false) {
			return DOTween.Kill(target, complete);
		}
	}

	public static class ShortcutExtensions43 {
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
			return DOTween.Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}
	}

	public static class ShortcutExtensions46 {
		public static Tweener DOFade(this Graphic target, float endValue, float duration) {
			return DOTween.Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration) {
			return DOTween.Col(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) {
			return DOTween.Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration) {
			return DOTween.Vec3(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration);
		}
	}
}
