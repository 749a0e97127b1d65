/*
 * Drives the parents' page buttons: each callback logs an analytics event, then opens an external
 * link or a localized HTML page bundled under streaming assets. The component stores itself as a
 * static shared instance in Awake and hides its own game object, so other scripts reach it through
 * SharedInstance and switch it on. Local pages go through openHTMLPage, which reads the bundled
 * file and copies it into persistent storage before opening that copy.
 */
using System;
using System.IO;
using LanvaZa;
using UnityEngine;
using UnityEngine.UI;

public class ParentPage : MonoBehaviour
{
	private static ParentPage _sharedInstance;

	private static Action<bool> ha;

	public GameObject webViewTopBar;

	public WebViewFactory webViewFactory;

	private WebViewObject webViewObject;

	public static ParentPage SharedInstance()
	{
		return ParentPage._sharedInstance;
	}

	private void Awake()
	{
		// The instance is stored before the object is hidden, so SharedInstance returns null until
		// a ParentPage has woken.
		ParentPage._sharedInstance = this;
		base.gameObject.SetActive(false);
	}

	public void RateUsButtonCallback()
	{
		mixpanel.Mixpanel.Track("Rate Us");
		// The store link opens only when the connectivity coroutine reports a connection;
		// otherwise a localized "noInternet" dialog is shown.
		base.StartCoroutine(NetworkHelper.CheckInternetConnection(delegate(bool isConnected)
		{
			if (isConnected)
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.brimevex.nellagoogle");
			}
			else
			{
				AlertDialog.CreateLocalizedDialog("noInternet");
			}
		}));
	}

	public void PrivacyPolicyButtonCallback()
	{
		mixpanel.Mixpanel.Track("Privacy Policy");
		string localizedHtmlResourceName = LocalizationHelper.GetLocalizedHtmlResourceName("pp", ".htm");
		Debug.Log("pp path: " + Application.streamingAssetsPath + "/pp/" + localizedHtmlResourceName);
		this.openHTMLPage(Application.streamingAssetsPath + "/pp/" + localizedHtmlResourceName);
	}

	public void EULAButtonCallback()
	{
		mixpanel.Mixpanel.Track("EULA");
		string localizedHtmlResourceName = LocalizationHelper.GetLocalizedHtmlResourceName("eula", ".htm");
		this.openHTMLPage(Application.streamingAssetsPath + "/eula/" + localizedHtmlResourceName);
	}

	public void SupportButtonCallback()
	{
		mixpanel.Mixpanel.Track("Support");
		Application.OpenURL("http://www.studio.example");
	}

	public void HowToPlayButtonCallback()
	{
		this.openHTMLPage(Application.streamingAssetsPath + "/howtoplay/android/" + LocalizationHelper.GetLocalizedResourceName("howtoplay", ".html"));
		mixpanel.Mixpanel.Track("How To Play");
	}

	public void InfoAndTipsButtonCallback()
	{
		this.openHTMLPage(Application.streamingAssetsPath + "/infoandtips/android/" + LocalizationHelper.GetLocalizedResourceName("info_android", ".html"));
		mixpanel.Mixpanel.Track("Info & Tips");
	}

	private void openHTMLPage(string pagePath)
	{
		WWW www = new WWW(pagePath);
		while (!www.isDone)
		{
		}
		// The copy is named by the file name alone and is written only the first time; later calls
		// open the file already in persistent storage.
		string copyPath = Application.persistentDataPath + "/" + Path.GetFileName(pagePath);
		if (!File.Exists(copyPath))
		{
			Debug.Log(copyPath);
			File.WriteAllBytes(copyPath, www.bytes);
		}
		pagePath = Application.persistentDataPath + "/" + Path.GetFileName(pagePath);
		Application.OpenURL(pagePath);
	}

	public void CloseWebView()
	{
		// Unity's object truth test is false for a null or destroyed view, so Destroy runs only on
		// a live one; the top bar is hidden either way.
		if (this.webViewObject)
		{
			this.webViewObject.Destroy();
			this.webViewObject = null;
		}
		this.webViewTopBar.SetActive(false);
	}
}
