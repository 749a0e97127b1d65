/*
 * Plays the ImpkinsGetHungry scene by dragging the ice cream. It covers the tutorial hit that
 * switches to time mode, scoring hits that raise the level and set the impkin moving, the
 * countdown to the win screen, and a shot that misses. Igh fetches the game's shared instance, so
 * its impkin is the one in the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImpkinsTests {
	static ImpkinsGHungry Igh => ImpkinsGHungry.sharedIstance();
	static string Score => GameObject.Find("Score").GetComponent<Text>().text;

	static void Load(bool firstTime) {
		ImpkinsGHungry.isFirstTimePlay = firstTime;
		Game.Load("ImpkinsGetHungry");
	}

	// A drag from the ice cream onto the impkin; the impkin eats it and the next level comes.
	static void Hit(float wait) {
		Game.Run("drag IceCream Impkin(Clone)", "wait " + wait);
	}

	[Fact]
	public void TheTutorialHitLeadsToTimeModeWhereTwoHitsMakeTheImpkinMoveAndTheCountdownEndsInTheWinScreen() {
		Load(firstTime: true);
		Assert.Equal(Engine.GameMode.TUTORIAL, Engine.actualGameMode);
		Game.Run("wait 4.6");
		// The tutorial hit scores nothing: Score stays 0 after the switch to time mode, and the
		// next two hits give 1 and 2.
		Hit(3.5f);
		Assert.True(Game.Printed("spine Impkin(Clone): impkin_eat"));
		Assert.False(ImpkinsGHungry.isFirstTimePlay);
		Assert.Equal(Engine.GameMode.TIME, Engine.actualGameMode);
		Assert.Equal("0", Score);
		Hit(3.5f);
		Assert.Equal("1", Score);
		Assert.True(Igh.impkin.isStaticImp);
		Hit(3.5f);
		Assert.Equal("2", Score);
		// Two hits raise actualLevel to 1. From there isStaticImp is false, so after 12 s the
		// impkin stands somewhere else.
		Assert.Equal(1, Engine.actualLevel);
		Assert.False(Igh.impkin.isStaticImp);
		Vector3 spot = Igh.impkin.transform.position;
		Game.Run("wait 12");
		Assert.NotEqual(spot, Igh.impkin.transform.position);
		// The 12 s and 55 s waits together carry time mode past its countdown. Once it ends, the
		// IGH_Lance object is gone.
		Game.Run("wait 55");
		Assert.Equal("Time Out!", GameObject.Find("Counter").GetComponent<Text>().text);
		Assert.True(Game.Active("WinScreen"));
		Assert.False(Game.Active("IGH_Lance"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AShotOverTheImpkinIsAMissWithNopesAndANewIceCream() {
		Load(firstTime: false);
		// A drag that starts off the cannon does not aim.
		Game.Run("wait 1.2", "drag Impkin(Clone) 290 918");
		Assert.False(Game.Printed("impkin_waiting"));
		// Straight up from the ice cream, 6 world units.
		Game.Run("drag IceCream 290 918", "wait 2.1");
		Assert.True(Game.Printed("spine IGH_nella: nella-nope"));
		Assert.True(Game.Printed(Igh.supportChar.name + ": " + Igh.supportChar.name + "_nope"));
		Assert.True(Game.Printed("spine Impkin(Clone): impkin_nope"));
		Assert.Equal("0", Score);
		// After the miss, a new IceCream sits under IGH_Lance again, ready for another shot.
		Assert.NotNull(GameObject.Find("IGH_Lance").transform.Find("IceCream"));
		Assert.Empty(PlayerLoop.errors);
	}
}
