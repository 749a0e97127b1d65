/*
 * Plays the HideAndSeek scene through taps and waits: the tutorial reached from the menu,
 * time-mode scoring and countdown, a tap that misses, and relax mode. Counter, Score and the
 * CharactersPool child count are read from the scene by name after each step. Load clears the
 * first-play flag and the character index before Game.Load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HideAndSeekTests {
	static string Counter => GameObject.Find("Counter").GetComponent<Text>().text;
	static string Score => GameObject.Find("Score").GetComponent<Text>().text;
	static Transform Pool => GameObject.Find("CharactersPool").transform;

	static void Load(bool training = false) {
		HideAndSeek.isFirstTimePlay = false;
		CharInfo.charInfoIndex = 0;
		// The preference must be set in the callback because Game.Load deletes all PlayerPrefs
		// before invoking it. A value set earlier would be lost. Passing training as true gives
		// relax mode.
		Game.Load("HideAndSeek", () => PlayerPrefs.SetInt("isTrainingModeOn", training ? 1 : 0));
	}

	// Taps a hidden character as the player sees it (a second one of the same name is hidden too).
	static void TapHider() {
		// Each call waits 2 s before tapping, so three calls in a row span about 6 s of game time.
		Game.Run("wait 2");
		Game.Run("tap " + Pool.GetChild(0).name);
	}

	[Fact]
	public void FromTheMenuTheTutorialFindLeadsIntoTimeMode() {
		HideAndSeek.isFirstTimePlay = true;
		// The shapes game's tutorial is over; hide and seek's first play still starts as a tutorial.
		ShapeObjectsAreMixed.isFirstTimePlay = false;
		Engine.actualGameMode = Engine.GameMode.TIME;
		CharInfo.charInfoIndex = 0;
		Game.Load("Menu");
		Game.Run("wait 4", "click HideAndSeekButton", "wait 3");
		Assert.Equal("HideAndSeek", Game.Scene);
		Assert.Equal(Engine.GameMode.TUTORIAL, Engine.actualGameMode);
		Assert.True(Game.Printed("Minigame Start {\"Game Title\": \"hide and seek\", \"Source\": \"map\", \"Mode\": \"tutorial\"}"));
		// The tap at screen point 1274 150 finds the tutorial's hider. The printed sound line and
		// the PointsImage clone confirm the find scored.
		Game.Run("wait 1.3", "tap 1274 150");
		Assert.True(Game.Printed("plays ws_gainpoints") && Game.Active("PointsImage(Clone)"));
		Game.Run("wait 2.5");
		Assert.Equal(Engine.GameMode.TIME, Engine.actualGameMode);
		Assert.False(HideAndSeek.isFirstTimePlay);
		// Time mode then starts with a 70 s counter, a zero score and one hider in the pool.
		Assert.Equal("70", Counter);
		Assert.Equal("0", Score);
		Assert.Equal(1, Pool.childCount);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TimeModeFindsScoreRaiseTheLevelAndTheCountdownEndsInTheWinScreen() {
		Load();
		for (int i = 0; i < 3; i++) TapHider();
		Assert.Equal("3", Score);
		Assert.True(Game.Printed("spine HAS_Nella: nella-yes"));
		Game.Run("wait 1.1");
		// Three finds raise the level, and 1.1 s later the pool holds two hiders instead of one.
		Assert.Equal(2, Pool.childCount);
		// The counter has already run about 7 s, so 70 s more ends the countdown, and the pool is
		// emptied.
		Game.Run("wait 70");
		Assert.Equal("Time Out!", Counter);
		Assert.True(Game.Active("WinScreen"));
		Assert.Equal(0, Pool.childCount);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ATapOnEmptyGroundIsANope() {
		Load();
		// Screen point 100 900 has no hider, so the tap counts as a miss and the score stays 0.
		Game.Run("wait 1.1", "tap 100 900");
		Assert.True(Game.Printed("spine HAS_Nella: nella-nope"));
		Assert.Equal("0", Score);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RelaxModeHidesTwoWithoutCountdown() {
		Load(training: true);
		// The 75 s wait is past the 70 s that time mode counts, yet relax mode shows an empty
		// counter and no win screen.
		Game.Run("wait 75");
		Assert.Equal(2, Pool.childCount);
		Assert.Equal("", Counter);
		Assert.False(Game.Active("WinScreen"));
		Assert.Empty(PlayerLoop.errors);
	}
}
