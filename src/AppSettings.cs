using UnityEngine;

/// <summary>
/// Music, sound and training mode switches, kept in PlayerPrefs as 0/1. Music and sound default
/// to on, training mode (relax mode in the minigames) to off.
/// </summary>
public static class AppSettings {

	public static bool IsMusicOn(){
		return PlayerPrefs.GetInt("isMusicOn", 1) == 1;
	}

	public static void SetMusicOn(bool on){
		Set("isMusicOn", on);
	}

	public static bool IsSoundOn(){
		return PlayerPrefs.GetInt("isSoundOn", 1) == 1;
	}

	public static void SetSoundOn(bool on){
		Set("isSoundOn", on);
	}

	public static bool IsTrainingModeOn(){
		return PlayerPrefs.GetInt("isTrainingModeOn", 0) == 1;
	}

	public static void SetTrainingModeOn(bool on){
		Set("isTrainingModeOn", on);
	}

	private static void Set(string key, bool on){
		PlayerPrefs.SetInt(key, on ? 1 : 0);
		PlayerPrefs.Save();
	}
}
