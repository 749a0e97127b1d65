/*
 * Plays a video in front of the offer screen and reveals the offer screen when the video ends or
 * when there is no clip. Start prepares the video early and hides the skip button, the video image
 * and the offer screen. Menu reads offerScreen to decide where Escape goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;
using mixpanel;

public class VideoPlayerOfferScreen : MonoBehaviour {
	VideoPlayer videoPlayer;
	Button skipButton;
	RawImage renderTexture;
	[HideInInspector]
	public GameObject offerScreen;

	void Start()
	{
		videoPlayer = GetComponent<VideoPlayer> ();
		videoPlayer.Prepare ();
		skipButton = GetComponentInChildren<Button> ();
		skipButton.gameObject.SetActive (false);

		renderTexture = GetComponentInChildren<RawImage> ();
		renderTexture.gameObject.SetActive (false);

		offerScreen = GameObject.Find ("OfferScreen");
		// GameObject.Find needs the offer screen to be active, so it is found before it is hidden.
		offerScreen.SetActive (false);
	}

	public void PlayOfferScreenVideo()
	{
		if (videoPlayer.clip != null) {
			StartCoroutine (this.Play ());
		} else {
			StopOfferScreenVideo ();
		}
	}

	public void StopOfferScreenVideo()
	{
		videoPlayer.Pause ();
		videoPlayer.time = 0;
		skipButton.gameObject.SetActive (false);
		renderTexture.gameObject.SetActive (false);
		offerScreen.SetActive (true);

	}

	IEnumerator Play()
	{
		
		// Waits frame by frame for the preparation started in Start to finish.
		while (!videoPlayer.isPrepared) {
			
			yield return new WaitForEndOfFrame ();
		}
		skipButton.gameObject.SetActive (true);
		videoPlayer.targetCameraAlpha = 1;
		videoPlayer.Play ();
		renderTexture.texture = videoPlayer.texture;
		renderTexture.gameObject.SetActive (true);
		while (videoPlayer.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		StopOfferScreenVideo ();


	}
		
}
