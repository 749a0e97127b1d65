/*
 * Builds scene object trees in code through the Make helpers: a splash scene and a title scene,
 * each starting with the shared managers. The title scene hangs two canvases, a video player and
 * the TitleScreen component on one root object, and wires the buttons straight to TitleScreen and
 * ParentPage methods. Gate creates the parent gate inactive and returns it, so the Parents button,
 * made after it, can capture it and open it. The gate's delegateObject is the title root, so a
 * right answer calls PerformParentGateAction on a ParentGateDelegate found on that object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

// Scene 0: the two studio splash images, then the title screen.
public static class SplashScene {
	public static void Build() {
		Common.Managers();
		Transform canvas = Make.Canvas("Canvas").transform;
		Make.Image("Quadevex", canvas, 0, 0, 800, 400);
		Make.Image("Norrevio", canvas, 0, 0, 800, 400);
		Make.Obj("SplashScreen", null, typeof(SplashScreen));
	}
}

// The title screen: logo, play button with its pulse, intro video, parents' page behind the gate.
public static class TitleScene {
	public static void Build() {
		Common.Managers();
		var title = Make.Obj("TitleScreen", null, typeof(TitleScreen));
		// The background canvas is made before the foreground one, and both hang under the title
		// root.
		Transform background = Make.Canvas("CanvasBackground", title.transform).transform;
		Make.Image("Background", background, 0, 0, 1920, 1080);
		Make.UI("ParticleBackground", background, 0, 0, 1920, 1080, typeof(ParticleSystem));
		Transform canvas = Make.Canvas("Canvas", title.transform).transform;
		Make.Image("Logo", canvas, 0, 250, 900, 400);
		Make.UI("ParticleHearth", canvas, 0, 250, 100, 100, typeof(ParticleSystem));
		// UpdatePage turns this name into Logo/logo_LANG; with English as the only shipped
		// language, that is Logo/logo_en.
		Make.UI("LogoPage", canvas, 0, 250, 900, 400, typeof(Image), typeof(PageUpdater)).GetComponent<PageUpdater>().resourceName = "Logo/logo";
		VideoPlayer video = Make.Obj("VideoPlayer", title.transform, typeof(VideoPlayer)).GetComponent<VideoPlayer>();
		video.clip = new VideoClip("intro", 12);
		var ts = title.GetComponent<TitleScreen>();
		Button play = Make.Button("Play", canvas, ts.PlayVideo, 0, -250, 300, 300);
		play.gameObject.AddComponent<PlayButton>();

		var parentPage = Make.UI("ParentPage", canvas, 0, 0, 1920, 1080, typeof(Image), typeof(ParentPage)).GetComponent<ParentPage>();
		Transform page = parentPage.transform;
		Make.Button("RateUs", page, parentPage.RateUsButtonCallback, -600, 200);
		Make.Button("PrivacyPolicy", page, parentPage.PrivacyPolicyButtonCallback, -300, 200);
		Make.Button("EULA", page, parentPage.EULAButtonCallback, 0, 200);
		Make.Button("HowToPlay", page, parentPage.HowToPlayButtonCallback, 300, 200);
		Make.Button("InfoAndTips", page, parentPage.InfoAndTipsButtonCallback, 600, 200);
		Make.Button("Support", page, parentPage.SupportButtonCallback, 0, -100);
		Make.Button("Close", page, () => parentPage.gameObject.SetActive(false), 850, 450);
		// Only the GameObject is kept, so ParentPage can show or hide the bar, whose own click
		// calls CloseWebView.
		parentPage.webViewTopBar = Make.Button("WebViewTopBar", page, parentPage.CloseWebView, 0, 500, 1920, 80).gameObject;

		ParentGate gate = Gate(canvas, title);
		// The gate must exist before this lambda, which logs the tap first and then opens the
		// gate.
		Make.Button("Parents", canvas, () => { ts.MixPanelParentsPrivacyCallBack(); gate.Open(); }, 850, 450, 120, 120);
	}

	// The parent gate in front of an adult's action: a question and three answers.
	public static ParentGate Gate(Transform parent, GameObject delegateObject) {
		GameObject go = Make.UI("ParentGate", parent, 0, 0, 1920, 1080, typeof(Image), typeof(ParentGate));
		var gate = go.GetComponent<ParentGate>();
		gate.delegateObject = delegateObject;
		Make.Text("Question", go.transform, "", 0, 200);
		for (int i = 0; i < 3; i++) {
			// Each lambda needs its own copy; capturing i would make every button call Answer(3)
			// once the loop ends. The buttons sit at x = -300, 0 and 300, and each holds the child
			// Text that ParentGate.Open fills.
			int answer = i;
			Make.Text("Text", Make.Button("Answer" + i, go.transform, () => gate.Answer(answer), -300 + 300 * i, -100, 200, 150).transform, "");
		}
		Make.Button("CloseGate", go.transform, gate.Close, 850, 450);
		// Starts hidden; ParentGate.Open activates it.
		go.SetActive(false);
		return gate;
	}
}
