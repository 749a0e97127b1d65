using UnityEngine;

/// <summary>
/// Plays the game's sounds by name. One per app: the first copy survives scene loads, later
/// copies destroy themselves. Each sound gets a child AudioSource named after it (its container),
/// with the clip Resources "Sounds/NAME". Nothing plays while sound is off in the settings.
/// </summary>
public class SoundManager : MonoBehaviour {

	#region Singleton
	public static SoundManager sharedInstance;
	#endregion Singleton

	void Awake(){
		#region Singleton
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		} else if (sharedInstance != this) {
			Destroy(gameObject);
		}
		#endregion Singleton
	}

	/// <summary>
	/// stopOthers stops the sounds already playing first (the intro voice, the jingles).
	/// </summary>
	public void PlayFromContainerSounds(string name, bool stopOthers = false){
		if (!AppSettings.IsSoundOn())
			return;
		if (stopOthers)
			StopAll();
		Transform container = transform.Find(name);
		if (container == null) {
			container = new GameObject(name).transform;
			container.SetParent(transform);
			container.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/" + name);
		}
		container.GetComponent<AudioSource>().Play();
	}

	public void PlayJingle(string name){
		PlayFromContainerSounds(name, true);
	}

	public void StopAll(){
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>()) {
			source.Stop();
		}
	}
}
