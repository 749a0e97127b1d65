// Stand-in for Spine's SkeletonAnimation component, its interfaces and inspector attributes (Spine.Unity).
using System;
using UnityEngine;

namespace Spine.Unity {
	public interface ISkeletonComponent {
		Skeleton Skeleton { get; }
	}

	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineSkin : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineSlot : Attribute {}

	/// <summary>
	/// Plays one track: setting AnimationName starts that clip with the current loop (the same name
	/// again does nothing, "" clears the track); Update advances it by Time.deltaTime.
	/// </summary>
	public class SkeletonAnimation : MonoBehaviour, ISkeletonComponent, IAnimationStateComponent {
		public bool loop;

		private Skeleton skel;
		private AnimationState st;

		// A clone made by Instantiate copies these fields; it then makes its own skeleton and state.
		public Skeleton skeleton {
			get {
				if (skel == null) skel = new Skeleton();
				else if (!ReferenceEquals(skel.owner, this)) skel = skel.Copy();
				skel.owner = this;
				return skel;
			}
		}

		public Skeleton Skeleton { get { return skeleton; } }

		public AnimationState AnimationState {
			get {
				if (st == null || !ReferenceEquals(st.owner, this)) st = new AnimationState(this, st);
				return st;
			}
		}

		public string AnimationName {
			get { TrackEntry e = AnimationState.current; return e == null ? null : e.animation.Name; }
			set { AnimationState.SetName(value, loop, name); }
		}

		private void Update () {
			AnimationState.Update(Time.deltaTime);
		}
	}
}
