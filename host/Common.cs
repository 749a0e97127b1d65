/*
 * Builds the objects every scene depends on: the path-loaded prefabs registered in Resources, the
 * manager objects, and the shared minigame UI. GameUI calls Managers itself, so a minigame scene
 * needs only GameUI, while the menu and card scenes call Managers alone. Everything is laid out in
 * 1920 x 1080 canvas pixels and scaled to world units through Make.PixelsToWorld.
 */
using System;
using CompleteProject;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Pieces every scene shares: the app's managers, the event system, the Resources prefabs and
// the minigames' game UI with its win screen.
public static class Common {
	public static void RegisterPrefabs() {
		GameObject loading = Make.UIPrefab("LoadingScreen", 1920, 1080, typeof(Canvas), typeof(SceneLoader));
		// This is not a Make.Canvas, so the camera-space scale is applied by hand, as it is for
		// AlertDialog below.
		loading.transform.localScale = Vector3.one * Make.PixelsToWorld;
		// Both loading images start fully transparent.
		Make.Image("Fade", loading.transform, 0, 0, 1920, 1080).color = new Color(1, 1, 1, 0);
		Make.Image("LoadingNella", loading.transform, 0, 0, 300, 300).color = new Color(1, 1, 1, 0);
		Resources.Register("LoadingScreen", loading);

		GameObject points = Make.UIPrefab("PointsImage", 100, 60, typeof(Text));
		Resources.Register("PointsImage", points);

		GameObject smoke = Make.Prefab("Smoke", typeof(SpriteRenderer));
		smoke.AddComponent<Animator>().AddState("smoke", 0.5f, new SmokeAnimation());
		Resources.Register("Smoke", smoke);

		GameObject dialog = Make.UIPrefab("AlertDialog", 1920, 1080, typeof(Canvas), typeof(AlertDialog));
		dialog.transform.localScale = Vector3.one * Make.PixelsToWorld;
		Make.Image("Panel", dialog.transform, 0, 0, 800, 500);
		Make.Text("Message", dialog.transform, "", 0, 60);
		Make.UI("OK", dialog.transform, 0, -150, 200, 100, typeof(Image), typeof(ButtonHandler));
		Resources.Register("AlertDialog", dialog);
	}

	// The managers present in every scene; the singletons keep the first of each.
	public static void Managers() {
		Make.Obj("SoundManager", null, typeof(SoundManager));
		Make.Obj("MusicManager", null, typeof(AudioSource), typeof(MusicManager));
		Make.Obj("Mixpanel", null, typeof(mixpanel.Mixpanel), typeof(MixPanelKeySettings));
		Make.Obj("IapPanel", null, typeof(Purchaser));
		Make.Obj("CardsManager", null, typeof(CardsManager));
		Make.Obj("EventSystem", null, typeof(EventSystem));
	}

	// A button that a ButtonHandler drives from code.
	public static GameObject HandlerButton(string name, Transform parent, float x = 0, float y = 0, float w = 150, float h = 150) {
		// Unlike Make.Button, this adds no Button component or listener, only an Image and the
		// ButtonHandler.
		return Make.UI(name, parent, x, y, w, h, typeof(Image), typeof(ButtonHandler));
	}

	// The game UI that Engine and Heart look up by name: counter, score, time bar, comic, the
	// end-of-round menu, the win screen with the heart bar and the card places.
	public static GameObject GameUI() {
		// The managers are made first, before any of the UI's components are added.
		Managers();
		Transform ui = Make.Canvas("GameUI").transform;
		Make.Text("Counter", ui, "", 800, 480);
		Transform scorePanel = Make.Image("ScorePanel", ui, -800, 480, 200, 100).transform;
		// Score is a child of ScorePanel, so it sits at the panel's centre, (-800, 480) on the
		// canvas.
		Make.Text("Score", scorePanel, "0");
		Transform bar = Make.UI("Bar", ui, 0, 480, 600, 40, typeof(Image), typeof(TimeBar)).transform;
		Make.Image("BarColor", bar, 0, 0, 600, 40);
		GameObject comic = Make.UI("Comic", ui, 0, 0, 1920, 1080, typeof(Image), typeof(Comics));
		Make.Button("SkipComic", comic.transform, null, 800, -400);
		// A half-transparent black layer over the whole canvas.
		Make.Image("UIDarkPanel", ui, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.5f);
		Transform win = Make.UI("WinScreen", ui, 0, 0, 1920, 1080).transform;
		// Heart and CardsContainer hang under WinScreen, so toggling WinScreen shows or hides them
		// together.
		Transform heart = Make.UI("Heart", win, 0, 100, 400, 400, typeof(Heart)).transform;
		Make.Image("HeartCol", heart, 0, -400, 400, 400);
		// The container gets the same card back that the memory game loads from
		// Cards/memory-cardback.
		Make.UI("CardsContainer", win, 0, -250, 1200, 300, typeof(WinCardsContainer)).GetComponent<WinCardsContainer>().cardBack = Resources.Load<Sprite>("Cards/memory-cardback");
		Make.UI("HearthParticle", win, -700, 480, 50, 50, typeof(ParticleSystem));
		Make.UI("NellaWinScreen", ui, -600, -200, 400, 600, typeof(SkeletonAnimation), typeof(NellaWinScreen));
		Transform panelMenu = Make.UI("PanelMenu", ui, 0, -420, 1200, 200).transform;
		HandlerButton("PlayAgain", panelMenu, -300, 0);
		HandlerButton("NextGame", panelMenu, 300, 0);
		Transform reward = HandlerButton("Reward", panelMenu, 0, 0).transform;
		// Starts transparent, over the Reward button.
		Make.Image("RewardButtonLight", reward, 0, 0, 150, 150).color = new Color(1, 1, 1, 0);
		HandlerButton("MenuButton", ui, -850, -450, 120, 120);
		// Made last, so it is the canvas's last child.
		Make.UI("GameUIForegroundLayer", ui, 0, 0, 1920, 1080);
		return ui.gameObject;
	}
}
