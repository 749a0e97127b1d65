/*
 * Runs the title screen: it shows a localized logo and prepares the intro video in the background.
 * On play it hides the UI, plays the video with localized audio and then loads the menu through a
 * loading screen. A touch while the video plays skips straight to the menu. It also records
 * install and language analytics on start, and shows the parents' page once the parent gate
 * passes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TitleScreen : TouchableObject, ParentGateDelegate
{
	private VideoPlayer nellaVideoPlayer;

	private Canvas canvasUI;

	private Canvas canvasBackground;

	private BoxCollider2D videoCollider;

	private bool lockQuit;

	private void Awake()
	{
		Image logo = GameObject.Find("Logo").GetComponent<Image>();
		logo.sprite = Resources.Load(LocalizationHelper.GetLocalizedResourceName("Logo/logo", string.Empty), typeof(Sprite)) as Sprite;
		this.nellaVideoPlayer = GameObject.Find("VideoPlayer").GetComponent<VideoPlayer>();
		base.StartCoroutine(this.PrepareVideo());
	}

	protected override void Start()
	{
		// The stored flag is only ever set to 1, so the install date and event are sent on the
		// first launch alone.
		if (PlayerPrefs.GetInt("App Install Date", 0) == 0)
		{
			mixpanel.Mixpanel.Register("App Install Date", DateTime.UtcNow.ToString("s"));
			mixpanel.Mixpanel.people.Set("App Install Date", DateTime.UtcNow.ToString("s"));
			mixpanel.Mixpanel.Track("App install");
			PlayerPrefs.SetInt("App Install Date", 1);
			PlayerPrefs.Save();
		}
		mixpanel.Mixpanel.Register("Device Language", PreciseLocale.GetLanguage());
		mixpanel.Mixpanel.people.Set("Device Language", PreciseLocale.GetLanguage());
		this.canvasUI = GameObject.Find("Canvas").GetComponent<Canvas>();
		this.canvasBackground = GameObject.Find("CanvasBackground").GetComponent<Canvas>();
		// This is written on every visit to the title screen.
		PlayerPrefs.SetInt("isShowMenu", 1);
		PlayerPrefs.Save();
		foreach (PageUpdater pageUpdater in base.GetComponentsInChildren<PageUpdater>())
		{
			pageUpdater.UpdatePage();
		}
	}

	protected override void Update()
	{
		base.Update();
		// Back or Escape quits only before the intro starts, because PlayIntro sets lockQuit and
		// nothing clears it.
		if (Input.GetKeyDown(KeyCode.Escape) && !this.lockQuit)
		{
			Application.Quit();
		}
	}

	private IEnumerator PrepareVideo()
	{
		this.nellaVideoPlayer.Prepare();
		yield return null;
	}

	public void PlayVideo()
	{
		// lockQuit is set once the intro has started, so a second press does nothing.
		if (!this.nellaVideoPlayer.isPlaying && !this.lockQuit)
		{
			GameObject.Find("ParticleHearth").GetComponent<ParticleSystem>().Stop();
			GameObject.Find("ParticleHearth").SetActive(false);
			GameObject.Find("ParticleBackground").GetComponent<ParticleSystem>().Stop();
			GameObject.Find("ParticleBackground").SetActive(false);
			base.activeTouch = true;
			base.StartCoroutine(this.PlayIntro());
		}
	}

	private IEnumerator PlayIntro()
	{
		this.lockQuit = true;
		// Waits frame by frame until the Prepare started in Awake finishes, so an early tap does
		// not hide the UI before the video is ready.
		while (!this.nellaVideoPlayer.isPrepared)
		{
			yield return new WaitForEndOfFrame();
		}
		this.canvasUI.enabled = false;
		this.canvasBackground.enabled = false;
		MusicManager.sharedInstance.Stop();
		SoundManager.sharedInstance.PlayFromContainerSounds(LocalizationHelper.GetLocalizedAudioResourceName("intro"), true);
		this.nellaVideoPlayer.Play();
		// GoToMenu runs when playback ends, unless a skip already ran it and stopped this
		// coroutine.
		while (this.nellaVideoPlayer.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		this.GoToMenu();
		yield break;
	}

	private void GoToMenu()
	{
		Debug.Log("gotomenu");
		SoundManager.sharedInstance.StopAll();
		GameObject loadingScreen = UnityEngine.Object.Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
		base.StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));
	}

	protected override bool OnTouchBegan(Vector3 touchPosition)
	{
		// The SceneLoader check avoids creating a second loading screen once the menu load is
		// under way.
		if (this.nellaVideoPlayer.isPlaying && UnityEngine.Object.FindObjectOfType<SceneLoader>() == null)
		{
			mixpanel.Mixpanel.Track("Video Skipped");
			// Stops PlayIntro so it does not call GoToMenu again when the video ends.
			base.StopAllCoroutines();
			this.GoToMenu();
		}
		return false;
	}

	protected override void OnTouchMoved(Vector3 touchPosition)
	{
	}

	protected override void OnTouchEnded(Vector3 touchPosition)
	{
	}

	public void PerformParentGateAction()
	{
		// ParentPage hides itself in Awake, so it must already exist in the scene for
		// SharedInstance to return it here.
		ParentPage.SharedInstance().gameObject.SetActive(true);
	}

	public void MixPanelParentsPrivacyCallBack()
	{
		mixpanel.Mixpanel.Track("Parents Page");
	}

	public void TestButtonCallback()
	{
		AlertDialog.CreateLocalizedDialog("restoreNothing");
	}
}
