// Stand-in for Spine's AnimationState, TrackEntry and Animation (Spine): one track, clips of a fixed length.
using UnityEngine;

namespace Spine {
	public class Animation {
		public string Name;
		public float Duration = 1f;

		public Animation (string name) {
			Name = name;
		}
	}

	public class TrackEntry {
		public Animation animation;
		public bool loop;
		public float trackTime;

		public Animation Animation { get { return animation; } }

		public TrackEntry (Animation animation, bool loop) {
			this.animation = animation;
			this.loop = loop;
		}
	}

	/// <summary>
	/// Raises Start when an animation is set and Complete at the end of each pass; a clip that does
	/// not loop completes once and then holds.
	/// </summary>
	public class AnimationState {
		public delegate void TrackEntryDelegate (TrackEntry trackEntry);

		public event TrackEntryDelegate Start;
		public event TrackEntryDelegate Complete;

		internal object owner;
		internal string name;
		internal TrackEntry current;

		internal AnimationState (object owner, AnimationState copyOf) {
			this.owner = owner;
			if (copyOf != null) {
				name = copyOf.name;
				if (copyOf.current != null) current = new TrackEntry(copyOf.current.animation, copyOf.current.loop);
			}
		}

		public bool Apply (Skeleton skeleton) {
			return current != null;
		}

		internal void SetName (string animationName, bool loop, string objectName) {
			if (animationName == name) return;
			name = animationName;
			if (string.IsNullOrEmpty(animationName)) {
				current = null;
				return;
			}
			current = new TrackEntry(new Animation(animationName), loop);
			PlayerLoop.Log("spine " + objectName + ": " + animationName);
			if (Start != null) Start(current);
		}

		internal void Update (float delta) {
			TrackEntry e = current;
			float end = e == null ? 0 : e.animation.Duration - 0.0001f;
			if (e == null || (!e.loop && e.trackTime >= end)) return;
			e.trackTime += delta;
			if (e.trackTime >= end) {
				if (e.loop) e.trackTime -= e.animation.Duration;
				if (Complete != null) Complete(e);
			}
		}
	}
}
