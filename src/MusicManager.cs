using UnityEngine;

/// <summary>
/// Background music on this object's AudioSource (clip Resources "Sounds/music" when none is
/// set), looping. One per app like SoundManager; a later copy (the next scene's) restarts music
/// that the title's intro stopped. Quiet while music is off in the settings.
/// </summary>
public class MusicManager : MonoBehaviour {

	#region Singleton
	public static MusicManager sharedInstance;
	#endregion Singleton

	private AudioSource music;
	private bool paused;

	void Awake(){
		#region Singleton
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		} else if (sharedInstance != this) {
			sharedInstance.UnPause();
			Destroy(gameObject);
			return;
		}
		#endregion Singleton
		music = GetComponent<AudioSource>();
		if (music == null)
			music = gameObject.AddComponent<AudioSource>();
		if (music.clip == null)
			music.clip = Resources.Load<AudioClip>("Sounds/music");
		music.loop = true;
		if (AppSettings.IsMusicOn())
			music.Play();
	}

	public void Stop(){
		music.Stop();
		paused = false;
	}

	public void Pause(){
		music.Pause();
		paused = true;
	}

	public void UnPause(){
		if (!AppSettings.IsMusicOn())
			return;
		if (paused)
			music.UnPause();
		else if (!music.isPlaying)
			music.Play();
		paused = false;
	}
}
