using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WillowTests {
	// A world object's screen point, for the commands.
	static string At(Component c) {
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return p.x + " " + p.y;
	}

	static Transform Pots => GameObject.Find("Plants pool").transform;

	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	[Fact]
	public void TutorialThenTimeModeToWinScreen() {
		WillowNeedsSupport.isFirstTimePlay = true;
		Game.Load("WillowNeedsSupport");
		// The tutorial: water the pot, then drag the grown vegetable onto the shield.
		Game.Run("wait 3", "drag Watering-can VegetableCarrot(Clone)", "wait 5.5", "drag VegetableCarrot(Clone) wns-shield", "wait 5");
		Assert.False(WillowNeedsSupport.isFirstTimePlay);
		Assert.Equal(Engine.GameMode.TIME, Engine.actualGameMode);
		Assert.Equal(3, Pots.childCount);
		Assert.Equal("0", Text("Score"));

		Vegetable a = Pots.GetChild(0).GetComponentInChildren<Vegetable>(), b = Pots.GetChild(1).GetComponentInChildren<Vegetable>();
		Game.Run("drag Watering-can " + At(a), "wait 1.5", "drag Watering-can " + At(b), "wait 7");
		Game.Run("drag " + At(a) + " wns-shield");
		Assert.Equal("1", Text("Score"));
		Game.Run("drag " + At(b) + " 1850 540", "wait 3");
		Assert.True(b == null);
		Assert.Equal("1", Text("Score"));
		Assert.True(Game.Printed("spine wns-nella: nella-nope") && Game.Printed("spine wns-willow: willow_nope"));

		Game.Run("wait 60");
		Assert.Equal("Time Out!", Text("Counter"));
		Assert.True(Game.Active("WinScreen"));
		Assert.True(Game.Printed("mixpanel: Win Screen"));
		// Only Shield's late freeze of a vegetable that the tutorial's end already removed fails (as in the engine, it is logged).
		Assert.All(PlayerLoop.errors, e => Assert.Contains("Shield", e.StackTrace));
	}

	// Every fifth score in a level moves to the next: the second level keeps three pots, the third has five.
	[Fact]
	public void FiveScoresMoveToTheNextLevel() {
		WillowNeedsSupport.isFirstTimePlay = false;
		Game.Load("WillowNeedsSupport");
		Game.Run("wait 2");
		WillowNeedsSupport game = WillowNeedsSupport.sharedIstance();
		GameObject shield = GameObject.Find("wns-shield");
		for (int i = 0; i < 5; i++) game.Score(shield);
		Assert.Equal(1, Engine.actualLevel);
		Assert.Equal(3, Pots.childCount);
		for (int i = 0; i < 5; i++) game.Score(shield);
		Game.Run("wait 1");
		Assert.Equal(2, Engine.actualLevel);
		Assert.Equal(5, Pots.childCount);
		Assert.Equal(5, Pots.GetComponentsInChildren<Vegetable>().Length);
		Assert.Equal("10", Text("Score"));
		Assert.Empty(PlayerLoop.errors);
	}
}
