/*
 * Plays the SomeoneIsTrapped scene in the mode set before loading. It covers the 40 s countdown,
 * its win screen and replay, relax mode without a countdown, obstacles cleared by taps and a drag,
 * and a rope cut at a tapped node.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrappedTests {
	static string Counter => GameObject.Find("Counter").GetComponent<Text>().text;

	static void Load(Engine.GameMode mode) {
		Engine.actualGameMode = mode;
		Game.Load("SomeoneIsTrapped");
	}

	[Fact]
	public void TimeModeCountsDownToTheWinScreenAndPlayAgainRestartsIt() {
		Load(Engine.GameMode.TIME);
		Assert.Equal("40", Counter);
		// At 39.9 s the win screen is not yet up. Another 0.2 s passes 40 s and it shows.
		Game.Run("wait 39.9");
		Assert.False(Game.Active("WinScreen"));
		Game.Run("wait 0.2");
		Assert.Equal("Time Out!", Counter);
		Assert.True(Game.Active("WinScreen"));
		Game.Run("wait 3", "click PlayAgain");
		Assert.False(Game.Active("WinScreen"));
		Assert.Equal("40", Counter);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RelaxModeHasNoCountdown() {
		Load(Engine.GameMode.RELAX);
		Game.Run("wait 41");
		Assert.Equal("", Counter);
		Assert.False(Game.Active("Bar"));
		Assert.False(Game.Active("WinScreen"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RockAndBushGoAfterTheirFourthTapAndLeavesWhenDraggedAway() {
		Load(Engine.GameMode.RELAX);
		// Three taps each leave Rock and Bush in place. The fourth tap removes them, and Leafs
		// dragged to x 1900 leave as well.
		Game.Run("tap Rock", "tap Rock", "tap Rock", "tap Bush", "tap Bush", "tap Bush", "wait 1.1");
		Assert.True(Game.Active("Rock") && Game.Active("Bush"));
		Game.Run("tap Rock", "tap Bush", "drag Leafs 1900 540", "wait 1.1");
		Assert.False(Game.Active("Rock") || Game.Active("Bush") || Game.Active("Leafs"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ATappedRopeNodeCutsTheRopeThere() {
		Load(Engine.GameMode.RELAX);
		Game.Run("wait 0.1", "tap Node5", "wait 0.5");
		// Node4 stays at -1.2, four 0.3 spacings down. Node5, cut loose, has fallen below -0.3 × 5
		// - 0.5 = -2.0, half a unit under its own spot.
		Assert.Equal(-1.2, GameObject.Find("Node4").transform.localPosition.y, 3);
		Assert.True(GameObject.Find("Node5").transform.localPosition.y < -0.3f * 5 - 0.5f);
		Game.Run("wait 1.1");
		Assert.True(Game.Active("Node4"));
		// Later Node5 and Node9, on the cut-off part, are gone while Node4 stays.
		Assert.False(Game.Active("Node5") || Game.Active("Node9"));
		Assert.Empty(PlayerLoop.errors);
	}
}
