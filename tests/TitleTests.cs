/*
 * Covers the splash and title scenes: the splash images in turn, the intro video and its skip,
 * escape quitting, the parent gate and the parents page's links. Tests read what the game prints
 * through PlayerLoop.printed and what it tracks through the recorded events. OpenParentsPage loads
 * the title, opens the gate and answers it as an adult.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests {
	[Fact]
	public void SplashShowsBothImagesThenTheTitle() {
		Game.Load("Splash");
		Assert.False(GameObject.Find("Norrevio").GetComponent<Image>().enabled);
		// After 2 s the first image is shown and the second is not. 1.1 s later the title has
		// loaded with the English logo.
		Game.Run("wait 2");
		Assert.True(GameObject.Find("Norrevio").GetComponent<Image>().enabled);
		Assert.False(GameObject.Find("Quadevex").GetComponent<Image>().enabled);
		Game.Run("wait 1.1");
		Assert.Equal("TitleScreen", Game.Scene);
		Assert.Equal("Logo/logo_en", GameObject.Find("Logo").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void PlayShowsTheIntroVideoThenTheMenu() {
		Game.Load("TitleScreen");
		// After 11 s the video is still playing. 4 s more brings the menu without any skip being
		// printed.
		Game.Run("click Play", "wait 11");
		Assert.True(GameObject.Find("VideoPlayer").GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying);
		Game.Run("wait 4");
		Assert.Equal("Menu", Game.Scene);
		Assert.False(Game.Printed("Video Skipped"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ATapSkipsTheVideo() {
		Game.Load("TitleScreen");
		// Two taps are sent, yet only one Video Skipped event is tracked, so a second tap during
		// the skip is not counted.
		Game.Run("click Play", "wait 1", "tap 960 540", "tap 960 540", "wait 2.1");
		Assert.Equal("Menu", Game.Scene);
		Assert.Single(mixpanel.Mixpanel.tracked, e => e.name == "Video Skipped");
	}

	[Fact]
	public void EscapeQuitsExceptDuringTheIntro() {
		Game.Load("TitleScreen");
		// Escape right after Play falls within the intro, so quit stays false. After a fresh load,
		// the same key quits.
		Game.Run("click Play", "key escape");
		Assert.False(PlayerLoop.quit);
		Game.Load("TitleScreen");
		Game.Run("key escape");
		Assert.True(PlayerLoop.quit);
	}

	static void OpenParentsPage() {
		Game.Load("TitleScreen");
		Game.Run("click Parents");
		Game.AnswerGate(true);
	}

	[Fact]
	public void TheParentGateOpensThePageOnlyOnTheRightAnswer() {
		Game.Load("TitleScreen");
		Game.Run("click Parents");
		// A wrong answer closes the gate without opening the page, while the right one opens it.
		Game.AnswerGate(false);
		Assert.False(Game.Active("ParentGate"));
		Assert.False(Game.Active("ParentPage"));
		Game.Run("click Parents");
		Game.AnswerGate(true);
		Assert.True(Game.Active("ParentPage"));
		Game.Run("click Close");
		Assert.False(Game.Active("ParentPage"));
	}

	[Fact]
	public void RateUsOpensTheStoreOnlyWithAConnection() {
		OpenParentsPage();
		Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", Net.Url(true));
		Game.Run("click RateUs", "wait 2");
		Assert.True(Game.Printed("open url: https://play.google.com/store/apps/details"));
		// "not-a-url" cannot be reached, so the connection check fails and the alert message
		// shows.
		Environment.SetEnvironmentVariable("NETWORK_CHECK_URL", "not-a-url");
		Game.Run("click RateUs", "wait 2");
		Assert.Equal("No Internet connection. Please connect and try again.", GameObject.Find("Message").GetComponent<Text>().text);
		Game.Run("click OK");
		Assert.False(Game.Active("AlertDialog(Clone)"));
	}

	[Fact]
	public void ThePagesAreCopiedFromStreamingAssetsAndOpened() {
		OpenParentsPage();
		Game.Run("click PrivacyPolicy", "click EULA", "click HowToPlay", "click InfoAndTips", "click Support");
		// Substring(10) drops the ten-character "open url: " prefix.
		string[] urls = PlayerLoop.printed.Where(l => l.StartsWith("open url: ")).Select(l => l.Substring(10)).ToArray();
		// The first four links are local files, checked by file name, and each file's text starts
		// with "<" once leading whitespace is trimmed. The fifth link is a web address.
		Assert.Equal(new[] { "pp_en.htm", "eula_en.htm", "howtoplay_en.html", "info_android_en.html" }, urls.Take(4).Select(Path.GetFileName));
		Assert.All(urls.Take(4), u => Assert.StartsWith("<", File.ReadAllText(u).TrimStart()));
		Assert.Equal("http://www.studio.example", urls[4]);
		// Launch and install events are filtered out, which leaves the page events in click order.
		Assert.Equal(new[] { "Parents Page", "Privacy Policy", "EULA", "How To Play", "Info & Tips", "Support" }, mixpanel.Mixpanel.tracked.Select(e => e.name).Where(n => n != "App Launch" && n != "App install"));
	}
}
