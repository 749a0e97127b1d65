/*
 * Builds the menu scene around one Menu component whose methods back most buttons. The map canvas
 * holds a scrolling panel with the five game buttons. Over it sit the offer video, the offer
 * screen with its screenshots and gated Buy button, and the settings page opened through a second
 * parent gate. Buttons get their actions as listeners here, the way an inspector would wire them.
 */
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

// Scene 1: the map with the five game buttons, the offer video and screen, the reward button,
// and the settings page behind the parent gate.
public static class MenuScene {
	public static void Build() {
		// Only the managers: the menu has no game UI.
		Common.Managers();
		var menu = Make.Obj("Menu", null, typeof(Menu)).GetComponent<Menu>();
		Transform canvas = Make.Canvas("Canvas").transform;
		// The map is a sideways scroll view; Menu keeps ScrollBackground's x as the player's place on it.
		ScrollRect map = Make.UI("MapView", canvas, 0, 0, 1920, 1080, typeof(ScrollRect)).GetComponent<ScrollRect>();
		// 3500 pixels wide in a 1920 view, which leaves 1580 pixels to scroll.
		Transform scroll = Make.Image("ScrollBackground", map.transform, 0, 0, 3500, 1080).transform;
		map.content = (RectTransform)scroll;
		Transform main = Make.UI("MainPanel", scroll, 0, 0, 3500, 1080).transform;
		// Hide and seek is the only button made unlocked: it gets no lock image and no particles.
		GameButton("HideAndSeekButton", main, menu.HideAndSeekCallback, -1200, 0, false);
		GameButton("BirdsGetLostButton", main, menu.BirdsGetLost, -600, 100, true);
		GameButton("ImpkinsGetHungryButton", main, menu.ImpkinGetHungryCallback, 0, -100, true);
		GameButton("WillowNeedsSupportButton", main, menu.WillowNeedsSupport, 600, 100, true);
		GameButton("ShapeObjectsAreMixedButton", main, menu.ShapeObjectsAreMixedCallback, 1200, 0, true);

		Common.HandlerButton("Reward", canvas, 850, -400);
		Make.Button("Home", canvas, menu.ReturnToTitleScreen, -850, 450, 120, 120);

		var video = Make.UI("VideoPlayerOfferScreen", canvas, 0, 0, 1920, 1080, typeof(VideoPlayer), typeof(VideoPlayerOfferScreen)).GetComponent<VideoPlayerOfferScreen>();
		video.GetComponent<VideoPlayer>().clip = new VideoClip("offer", 8);
		Make.UI("VideoImage", video.transform, 0, 0, 1920, 1080, typeof(RawImage));
		Make.Button("SkipVideo", video.transform, video.StopOfferScreenVideo, 850, 450);
		// Calls the Menu's offer callback before starting the video.
		Make.Button("Unlock", canvas, () => { menu.MixPanelViewOfferScreenCallBack(); video.PlayOfferScreenVideo(); }, 850, 300, 200, 120);

		var offer = Make.UI("OfferScreen", canvas, 0, 0, 1920, 1080, typeof(Image), typeof(OfferScreen)).GetComponent<OfferScreen>();
		offer.purchaseLabel = Make.Text("PurchaseLabel", offer.transform, "Unlock all games for", 0, -300).gameObject;
		for (int i = 0; i < 3; i++) {
			Transform shot = Make.Button("Screenshot" + i, offer.transform, null, -500 + 500 * i, 150, 400, 225).transform;
			// shot is declared inside the loop, so each listener passes its own screenshot's
			// transform.
			shot.GetComponent<Button>().onClick.AddListener(() => offer.SelectScreenshot(shot));
		}
		Make.Button("Back", offer.transform, offer.ReduceScreenButtonCallback, 850, 450);
		ParentGate buyGate = TitleScene.Gate(offer.transform, offer.gameObject);
		// Buy only opens the gate that TitleScene.Gate built for the offer screen; it calls no
		// purchase method itself.
		Make.Button("Buy", offer.transform, buyGate.Open, 0, -420, 400, 150);

		var settings = Make.UI("SettingsPage", canvas, 0, 0, 1920, 1080, typeof(Image), typeof(SettingsPage)).GetComponent<SettingsPage>();
		// The switches stack at y 200, 0 and -200.
		SettingSwitch("MusicSwitch", settings.transform, settings.MusicSwitchCallback, 200);
		SettingSwitch("SoundSwitch", settings.transform, settings.SoundSwitchCallback, 0);
		SettingSwitch("TrainingModeSwitch", settings.transform, settings.TrainingModeCallback, -200);
		Make.Text("VersionLabel", settings.transform, "", 0, -450);
		Make.Button("RestorePurchases", settings.transform, settings.RestorePurchasesCallback, 0, -350, 300, 100);
		// Closing just deactivates the page object.
		Make.Button("CloseSettings", settings.transform, () => settings.gameObject.SetActive(false), 850, 450);
		ParentGate settingsGate = TitleScene.Gate(canvas, menu.gameObject);
		// The Menu callback runs before the gate opens.
		Make.Button("Settings", canvas, () => { menu.MixPanelSettingsCallBack(); settingsGate.Open(); }, 850, 450, 120, 120);
	}

	// A game button: its image, a lock image while the game is locked, and three particle effects.
	static void GameButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x, float y, bool locked) {
		Button b = Make.Button(name, parent, onClick, x, y, 300, 300);
		b.gameObject.AddComponent<MenuGameButton>();
		// Unlocked buttons stop here, with only the image and MenuGameButton.
		if (!locked) return;
		Make.Image("Lock", b.transform, 0, 0, 120, 120);
		// Three full-size particle systems, Particles0 to Particles2, over the lock.
		for (int i = 0; i < 3; i++) Make.UI("Particles" + i, b.transform, 0, 0, 300, 300, typeof(ParticleSystem));
	}

	static void SettingSwitch(string name, Transform parent, UnityEngine.Events.UnityAction onSwitch, float y) {
		var s = Make.UI(name, parent, 0, y, 200, 100, typeof(Image), typeof(Switch)).GetComponent<Switch>();
		s.onSwitch.AddListener(onSwitch);
		Make.Image("On", s.transform, 0, 0, 200, 100);
		// On and Off share one spot, with Off made after On.
		Make.Image("Off", s.transform, 0, 0, 200, 100);
	}
}
