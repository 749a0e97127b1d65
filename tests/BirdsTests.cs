/*
 * These tests drive the BirdsGetLost scene through Game's text commands and check its logged
 * lines, score text, game mode and scene. Start sets the static mode and first-play flag before
 * loading, then lets 4.5 seconds pass. TapHouse finds the house to tap by comparing sprite names
 * with the bird's, so it plays as a player matching colours would. Every test ends by checking
 * that PlayerLoop logged no errors.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Birds get lost (scene 3): tap the house of the bird's colour.
public class BirdsTests {
	static void Start(bool firstTime) {
		Engine.actualGameMode = Engine.GameMode.TIME;
		BirdsGetLost.isFirstTimePlay = firstTime;
		Game.Load("BirdsGetLost");
		Game.Run("wait 4.5");
	}

	// Taps the house whose colour is (or is not) the bird's, as a player comparing them would.
	static void TapHouse(bool birdsColour) {
		// The bird's sprite name with "bird-" swapped for "house-" names the matching house's
		// sprite, so "bird-x" becomes "house-x".
		string colour = Object.FindObjectOfType<Bird>().GetComponent<SpriteRenderer>().sprite.name.Replace("bird-", "house-");
		// First takes the first house whose match equals birdsColour, so false gives any house of
		// another colour; with no such house First throws.
		HouseInterior house = Object.FindObjectsOfType<HouseInterior>().First(h => (h.GetComponent<SpriteRenderer>().sprite.name == colour) == birdsColour);
		Vector3 p = Camera.main.WorldToScreenPoint(house.transform.position);
		// The invariant culture keeps a dot as the decimal separator in the command, whatever the
		// machine's locale.
		Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	static string Score => GameObject.Find("Score").GetComponent<Text>().text;

	[Fact]
	public void FirstPlayTutorialShootsTheArrowAndEndsInTheChosenMode() {
		Start(true);
		// Start asked for TIME, but a first play runs the tutorial, with two houses and the hand
		// shown.
		Assert.Equal(Engine.GameMode.TUTORIAL, Engine.actualGameMode);
		Assert.Equal(2, Object.FindObjectsOfType<BirdHouse>().Length);
		Assert.Equal(1f, GameObject.Find("TutorialHand").GetComponent<SpriteRenderer>().color.a);
		TapHouse(true);
		Assert.True(Game.Printed("spine Nella: nella-aim"));
		// Tapping the right house hides the tutorial hand and makes Nella aim.
		Assert.Equal(0f, GameObject.Find("TutorialHand").GetComponent<SpriteRenderer>().color.a);
		Game.Run("wait 1.5");
		Assert.True(Game.Active("Arrow(Clone)"));
		Game.Run("wait 6");
		// Once the tutorial is over, the chosen mode comes back, the first-play flag is cleared
		// and a three-house round starts at 0.
		Assert.Equal(Engine.GameMode.TIME, Engine.actualGameMode);
		Assert.False(BirdsGetLost.isFirstTimePlay);
		Assert.Equal(3, Object.FindObjectsOfType<BirdHouse>().Length);
		Assert.Equal("0", Score);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TimeModeScoresTheBirdsHouseOnlyAndEndsInTheWinScreen() {
		Start(false);
		string helper = Object.FindObjectOfType<SkeletonAnimationManager>().name;
		TapHouse(false);
		Assert.True(Game.Printed("spine Nella: nella-nope"));
		Assert.True(Game.Printed("spine " + helper + ": " + helper + "_nope"));
		Game.Run("wait 2.5");
		// The wrong house leaves the score at 0.
		Assert.Equal("0", Score);
		TapHouse(true);
		Game.Run("wait 3");
		Assert.True(Game.Printed("spine " + helper + ": " + helper + "_yes"));
		// The bird's house scores 2.
		Assert.Equal("2", Score);
		// Seventy seconds outlast the round's countdown, so the counter reads "Time Out!" and the
		// win screen is up.
		Game.Run("wait 70");
		Assert.Equal("Time Out!", GameObject.Find("Counter").GetComponent<Text>().text);
		Assert.True(Game.Active("WinScreen"));
		Assert.True(Game.Active("PlayAgain"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EscapeReturnsToTheMenu() {
		Start(false);
		// The three seconds give the scene change time to finish before the check.
		Game.Run("key escape", "wait 3");
		Assert.Equal("Menu", Game.Scene);
		Assert.Empty(PlayerLoop.errors);
	}
}
