/*
 * Drives the Menu scene: the intro scroll and map dragging, the way home, locked games with the
 * offer video and screen, and screenshot zooming. It also covers purchases, settings, restoring
 * and the reward button. OpenMenu and the other loads set PlayerPrefs inside Game.Load's callback,
 * after all prefs were deleted. SceneManagerLoad reloads Menu without that reset, so saved values
 * carry over. Buy and the restore test point NETWORK_CHECK_URL at a local listener from Net.Url,
 * which either answers or refuses, before the step that checks the connection.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	static void OpenMenu(bool paid = false) {
		Game.Load("Menu", () => PlayerPrefs.SetInt("unlockGame", paid ? 1 : 0));
	}

	static Vector3 Scale(string name) => GameObject.Find(name).transform.localScale;

	[Fact]
	public void TheIntroScrollBlocksClicksUntilItEndsAtItsOffset() {
		Game.Load("Menu", () => PlayerPrefs.SetInt("isShowMenu", 1));
		// During the intro scroll the click is ignored, so after 2.1 s the scene is still Menu.
		// Another 1.2 s ends the scroll at anchored x 550.
		Game.Run("click HideAndSeekButton", "wait 2.1");
		Assert.Equal("Menu", Game.Scene);
		Game.Run("wait 1.2");
		Assert.Equal(550f, ((RectTransform)GameObject.Find("ScrollBackground").transform).anchoredPosition.x);
		Game.Run("click HideAndSeekButton", "wait 2.1");
		Assert.Equal("HideAndSeek", Game.Scene);
		// The reload without Game.Load keeps the place stored on leaving, so the scroll's local x
		// reads 750.
		SceneManagerLoad("Menu");
		Assert.Equal(750f, GameObject.Find("ScrollBackground").transform.localPosition.x);
	}

	[Fact]
	public void DraggingTheMapPansItToTheFarGamesAndTheGameKeepsThePlace() {
		Game.Load("Menu", () => { PlayerPrefs.SetInt("isShowMenu", 1); PlayerPrefs.SetInt("unlockGame", 1); });
		Game.Run("wait 3.3");
		// Before the map is dragged, the tap command throws ArgumentException for the far button.
		Assert.Throws<ArgumentException>(() => Game.Run("tap WillowNeedsSupportButton"));
		// A drag from x 1500 to x 300 at the same height pans the map, so the far button can then
		// be tapped.
		Game.Run("drag 1500 540 300 540", "tap WillowNeedsSupportButton", "wait 2.1");
		Assert.Equal("WillowNeedsSupport", Game.Scene);
		SceneManagerLoad("Menu");
		Assert.Equal(-750f, GameObject.Find("ScrollBackground").transform.localPosition.x);
	}

	/// <summary>
	/// Unlike Game.Load, this neither resets PlayerLoop nor deletes PlayerPrefs, so what the
	/// previous scene saved is still there. The single step lets the loaded scene start.
	/// </summary>
	static void SceneManagerLoad(string scene) {
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		PlayerLoop.Step();
	}

	[Fact]
	public void HomeAndEscapeReturnToTheTitleThroughTheLoadingScreen() {
		OpenMenu();
		// At 1.9 s the loading screen's fade is fully opaque. 0.2 s later TitleScreen is active,
		// and 0.6 s after that the loading screen is gone.
		Game.Run("click Home", "wait 1.9");
		Assert.True(Game.Active("LoadingScreen(Clone)"));
		Assert.Equal(1f, GameObject.Find("Fade").GetComponent<Image>().color.a, 3);
		Game.Run("wait 0.2");
		Assert.Equal("TitleScreen", Game.Scene);
		Game.Run("wait 0.6");
		Assert.False(Game.Active("LoadingScreen(Clone)"));
		OpenMenu();
		Game.Run("key escape", "wait 2.1");
		Assert.Equal("TitleScreen", Game.Scene);
	}

	[Fact]
	public void LockedGamesShowTheOfferVideoThenTheOfferScreenUntilBought() {
		OpenMenu();
		Assert.True(Game.Active("Lock") && Game.Active("Unlock"));
		Game.Run("click BirdsGetLostButton", "wait 1");
		Assert.True(Game.Active("SkipVideo"));
		Game.Run("click SkipVideo");
		Assert.True(Game.Active("OfferScreen"));
		// Because paid is false, unlockGame is 0, so the game button leads through the video to
		// the offer screen.
		Assert.Equal("Unlock all games for $2.99!", GameObject.Find("PurchaseLabel").GetComponent<Text>().text);
		OpenMenu(paid: true);
		Assert.False(Game.Active("Lock") || Game.Active("Unlock"));
		Game.Run("click BirdsGetLostButton", "wait 2.1");
		Assert.Equal("BirdsGetLost", Game.Scene);
	}

	[Fact]
	public void ScreenshotsEnlargeAndShrinkIgnoringTapsWhileMoving() {
		OpenMenu();
		// Without SkipVideo, the 9 s wait brings up the offer screen with its screenshots.
		Game.Run("click Unlock", "wait 9");
		Vector3 small = Scale("Screenshot0");
		// Screenshot0 is clicked while Screenshot1 is still growing, so that tap is ignored. After
		// 0.6 s Screenshot1 is 2.5 times the small scale and Screenshot0 is unchanged.
		Game.Run("click Screenshot1", "click Screenshot0", "wait 0.6");
		Assert.Equal(small * 2.5f, Scale("Screenshot1"));
		Assert.Equal(small, Scale("Screenshot0"));
		// The first Back shrinks the enlarged screenshot, and the second closes the offer screen,
		// which is tracked as an exit.
		Game.Run("click Back", "wait 0.6");
		Assert.Equal(small, Scale("Screenshot1"));
		Game.Run("click Back");
		Assert.False(Game.Active("OfferScreen"));
		Assert.Equal("exit", mixpanel.Mixpanel.tracked.Last(e => e.name == "Offer Screen Tap").properties["Offer Screen Result"]);
	}

	static void Buy(bool approved) {
		OpenMenu();
		// approveNextPurchase decides whether the store approves the purchase. The answering URL
		// lets the connection check pass before the gate is answered as an adult.
		UnityPurchasing.approveNextPurchase = approved;
		Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", Net.Url(true));
		Game.Run("click Unlock", "click SkipVideo", "click Buy");
		Game.AnswerGate(true);
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheErrorDialog() {
		// With the purchase not approved, unlockGame stays 0 and the lock remains.
		Buy(false);
		Game.Run("wait 2");
		Assert.Equal("Something went wrong. Please try again later.", GameObject.Find("Message").GetComponent<Text>().text);
		Assert.Equal(0, PlayerPrefs.GetInt("unlockGame"));
		Assert.True(Game.Active("Lock"));
	}

	[Fact]
	public void ABoughtGameUnlocksTheMapAndClosesTheOffer() {
		Buy(true);
		Game.Run("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("unlockGame"));
		Assert.False(Game.Active("OfferScreen") || Game.Active("Unlock"));
		Assert.Equal(0f, GameObject.Find("Lock").GetComponent<Image>().color.a);
		// Single also asserts that the purchase event was tracked exactly once, with 2.99 as its
		// revenue.
		Assert.Equal(2.99, mixpanel.Mixpanel.tracked.Single(e => e.name == "In App Purchase").properties["Total Revenue"]);
	}

	[Fact]
	public void SettingsSwitchesPersistAndAct() {
		OpenMenu();
		Game.Run("click Settings");
		Game.AnswerGate(true);
		Assert.Equal("Version: 1.0", GameObject.Find("VersionLabel").GetComponent<Text>().text);
		AudioSource music = GameObject.Find("MusicManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// Each switch flips one preference: music and sound go to 0 and training mode to 1. The -1
		// default would show a missing key.
		Game.Run("click MusicSwitch", "click SoundSwitch", "click TrainingModeSwitch");
		Assert.False(music.isPlaying);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { "isMusicOn", "isSoundOn", "isTrainingModeOn" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		// Printed lines are cleared so the check below sees only what closing settings and
		// clicking a game print. With sound off, no sound line appears.
		PlayerLoop.printed.Clear();
		Game.Run("click CloseSettings", "click BirdsGetLostButton");
		Assert.False(Game.Printed("sound: "));
		SceneManagerLoad("Menu");
		// After a reload, the music switch's On child stays inactive, as the saved preference
		// says.
		Assert.False(GameObject.Find("Canvas").transform.Find("SettingsPage/MusicSwitch/On").gameObject.activeSelf);
	}

	[Fact]
	public void RestoringNeedsAConnectionAndTheStoreRestoresByItselfOnAndroid() {
		OpenMenu();
		Game.Run("click Settings");
		Game.AnswerGate(true);
		Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", Net.Url(false));
		// The refusing URL makes the first restore fail the connection check, and OK closes that
		// alert. The second attempt, with an answering URL, reaches the store, which prints that
		// restoring is not supported and shows no dialog.
		Game.Run("click RestorePurchases", "wait 2", "click OK");
		Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", Net.Url(true));
		Game.Run("click RestorePurchases", "wait 2");
		Assert.True(Game.Printed("RestorePurchases FAIL. Not supported on this platform"));
		Assert.False(Game.Active("AlertDialog(Clone)"));
	}

	[Fact]
	public void TheRewardButtonShowsFromThreeBasicCards() {
		OpenMenu();
		Assert.False(Game.Active("Reward"));
		// The reload with basicCardsUnlocked at 3 shows Reward, which the default menu hides.
		Game.Load("Menu", () => PlayerPrefs.SetInt("basicCardsUnlocked", 3));
		Game.Run("click Reward", "wait 2.1");
		Assert.Equal("MemoryCollector", Game.Scene);
	}
}
