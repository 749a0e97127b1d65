// Stand-in for the Unity engine's AudioSource and AudioClip: prints what plays.
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float played;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play() {
			// Without art a source still plays for a second, under its object's name.
			playing = true;
			paused = false;
			played = 0f;
			PlayerLoop.Log("sound: plays " + (clip != null ? clip.name : name));
		}

		public void Stop() { playing = paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		void Update() {
			if (!isPlaying || loop)
				return;
			played += Time.deltaTime;
			if (played >= (clip != null ? clip.length : 1f))
				playing = false;
		}
	}
}
