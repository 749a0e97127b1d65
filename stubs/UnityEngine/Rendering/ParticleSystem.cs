// Stand-in for the Unity engine's ParticleSystem: it plays and stops, emitting nothing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		[System.NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }

		public void Play(bool withChildren = true) { Set(true, withChildren); }
		public void Stop(bool withChildren = true) { Set(false, withChildren); }

		void Set(bool play, bool withChildren) {
			if (!withChildren)
				playing = play;
			else
				foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
					system.playing = play;
		}
	}
}
