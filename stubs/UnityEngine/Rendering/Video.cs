// Stand-in for the Unity engine's VideoPlayer and VideoClip (UnityEngine.Video): a clip plays for its length.
using System;

namespace UnityEngine.Video {
	public class VideoClip : Object {
		public double length { get; }

		/// <summary>For the host: a clip of length seconds.</summary>
		public VideoClip(string name, double length) {
			this.name = name;
			this.length = length;
		}
	}

	public class VideoPlayer : Behaviour {
		public VideoClip clip;
		public float targetCameraAlpha = 1f;
		/// <summary>Seconds played.</summary>
		[NonSerialized] public double time;
		[NonSerialized] bool preparing, prepared, playing;
		[NonSerialized] Texture frame;

		public bool isPrepared { get { return prepared; } }
		public bool isPlaying { get { return playing; } }
		/// <summary>The picture, from the first Play on.</summary>
		public Texture texture { get { return frame; } }

		/// <summary>Ready on the player's next Update.</summary>
		public void Prepare() { preparing = !prepared; }

		public void Play() {
			prepared = playing = true;
			preparing = false;
			if (clip != null && time >= clip.length)
				time = 0;
			if (frame == null)
				frame = new Texture2D(Screen.width, Screen.height);
			PlayerLoop.Log("video: plays " + (clip != null ? clip.name : "nothing"));
		}

		public void Pause() { playing = false; }

		void Update() {
			if (preparing) {
				preparing = false;
				prepared = true;
			}
			if (!playing)
				return;
			time += Time.deltaTime;
			if (clip == null || time >= clip.length)
				playing = false;
		}
	}
}
