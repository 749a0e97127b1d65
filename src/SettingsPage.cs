/*
 * Backs the settings panel. Awake registers the shared instance, sets the switches and version
 * label from stored settings, then hides the panel until Menu shows it after the parent gate. Each
 * switch callback flips its stored setting and tracks the new value, and restoring purchases waits
 * for a connection check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CompleteProject;
using mixpanel;



public class SettingsPage : MonoBehaviour {

	private static SettingsPage _sharedInstance;

	public static SettingsPage SharedInstance ()
	{
		return _sharedInstance;
	}

	void Awake ()
	{
		_sharedInstance = this;
		// GameObject.Find only finds active objects, so the switches are looked up before the
		// panel hides itself below.
		Switch musicSwitch = GameObject.Find ("MusicSwitch").GetComponent<Switch> ();
		Switch soundSwitch = GameObject.Find ("SoundSwitch").GetComponent<Switch> ();
		Switch trainingModeSwitch = GameObject.Find ("TrainingModeSwitch").GetComponent<Switch> ();
		Text versionLabel = transform.Find("VersionLabel").GetComponent<Text>();
		versionLabel.text = "Version: " + Application.version;

		musicSwitch.SetEnabled (AppSettings.IsMusicOn ());
		soundSwitch.SetEnabled (AppSettings.IsSoundOn ());
		trainingModeSwitch.SetEnabled (AppSettings.IsTrainingModeOn ());

		gameObject.SetActive (false);
	}

	public void MusicSwitchCallback ()
	{
		AppSettings.SetMusicOn (!AppSettings.IsMusicOn ());
		// Music is paused or resumed at once, while the sound and training settings below are only
		// stored.
		if (!AppSettings.IsMusicOn ()) {
			MusicManager.sharedInstance.Pause ();
		} else {
			MusicManager.sharedInstance.UnPause ();
		}
		Value musicSettingUpdatedProperty = new Value ();
		// The tracked value is the new setting; the same holds for the sound and training events.
		musicSettingUpdatedProperty ["Music On"] = AppSettings.IsMusicOn ();
		Mixpanel.Track ("Music Setting Updated", musicSettingUpdatedProperty);
	}

	public void SoundSwitchCallback ()
	{
		AppSettings.SetSoundOn (!AppSettings.IsSoundOn ());
		Value soundSettingUpdatedProperty = new Value ();
		soundSettingUpdatedProperty ["Sounds On"] = AppSettings.IsSoundOn ();
		Mixpanel.Track ("Sounds Setting Updated", soundSettingUpdatedProperty);
	}

	public void TrainingModeCallback ()
	{
		AppSettings.SetTrainingModeOn (!AppSettings.IsTrainingModeOn ());
		Value trainingSettingUpdatedProperty = new Value ();
		trainingSettingUpdatedProperty ["Training Mode On"] = AppSettings.IsTrainingModeOn ();
		Mixpanel.Track ("Training Mode Updated", trainingSettingUpdatedProperty);

	}

	public void RestorePurchasesCallback(){
		StartCoroutine (NetworkHelper.CheckInternetConnection ((bool isConnected) => {
			if (isConnected) {
				Purchaser _purcharser = GameObject.Find ("IapPanel").GetComponent<Purchaser> ();
				_purcharser.RestorePurchases ();

			} else {
				// When offline, a localized alert is shown and nothing is restored.
				AlertDialog.CreateLocalizedDialog ("noInternet");
			}
		}));


	}

}
