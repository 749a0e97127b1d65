/*
 * Plays the ShapeObjectsAreMixed scene: the tutorial, scoring and the countdown in time mode, a
 * shape dropped on the wrong goal, and level changes. Start forces time mode and the first-play
 * flag before loading. Drop steps frames itself until a suitable shape is on screen, then issues a
 * drag command between the screen points that At gives. Goals counts only goals whose sprite alpha
 * is exactly 1, the shown ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 6, shape objects are mixed: shapes ride the slope and are dragged onto their goals.
public class ShapesTests {
	static void Start(bool firstTime) {
		Engine.actualGameMode = Engine.GameMode.TIME;
		ShapeObjectsAreMixed.isFirstTimePlay = firstTime;
		Game.Load("ShapeObjectsAreMixed");
	}

	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static Goal[] Goals() => Object.FindObjectsOfType<Goal>().Where(g => g.GetComponent<SpriteRenderer>().color.a == 1).ToArray();
	static string At(Component c) {
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		// Coordinates are cut to whole pixels for the command. For example, a projected point
		// (960.7, 540.2) becomes "960 540".
		return (int)p.x + " " + (int)p.y;
	}

	// Waits for a shape riding the slope on screen whose kind matches a shown goal (or, wrong, none),
	// then drags it onto the first shown goal, or the goal it matches.
	static Shape Drop(bool right = true) {
		Shape shape = null;
		Goal goal = null;
		// Up to 900 single frames are stepped, and the loop stops at the first frame with a match.
		// If none comes, Assert.NotNull fails the test.
		for (int f = 0; f < 900 && shape == null; f++) {
			PlayerLoop.Step();
			Goal[] goals = Goals();
			// A shape counts only if touch is enabled, it lies within 7 units of the centre in x
			// and above y 1, and whether a shown goal shares its index equals right. With right
			// false, only a shape matching no shown goal qualifies.
			shape = Object.FindObjectsOfType<Shape>().FirstOrDefault(s => s.IsTouchEnabled() && Mathf.Abs(s.transform.position.x) < 7
				&& s.transform.position.y > 1 && goals.Any(g => g.index == s.index) == right);
			// With right false, the first shown goal is taken. With right true, it is the goal
			// with the shape's index, or null while no shape is found.
			goal = goals.FirstOrDefault(g => !right || g.index == shape?.index);
		}
		Assert.NotNull(shape);
		Game.Run("drag " + At(shape) + " " + At(goal));
		return shape;
	}

	[Fact]
	public void TutorialIsPlayedByDraggingTheShapeOntoItsGoalAndEndsInTheChosenMode() {
		Start(true);
		// This is set after loading, so Game.Load's wipe does not clear it. It makes relax the
		// mode the tutorial ends in.
		PlayerPrefs.SetInt("isTrainingModeOn", 1);
		Game.Run("wait 4.5");
		Vector3 start = GameObject.Find("Shape0(Clone)").transform.position;
		// A miss puts the shape back where the hand's slide to the goal starts again.
		Game.Run("drag Shape0(Clone) Goal2Transform");
		Assert.True(Game.Printed("spine Bigor: bigor-NOPE"));
		Assert.Equal(start, GameObject.Find("Shape0(Clone)").transform.position);
		// Dropped on its own goal, the shape scores and Bigor says yes. 3 s later relax mode shows
		// two goals, a zero score and no Bar.
		Game.Run("drag Shape0(Clone) Goal0(Clone)");
		Assert.True(Game.Printed("sound: plays ws_gainpoints"));
		Assert.True(Game.Printed("spine Bigor: bigor-YES"));
		Game.Run("wait 3");
		Assert.False(ShapeObjectsAreMixed.isFirstTimePlay);
		Assert.Equal(Engine.GameMode.RELAX, Engine.actualGameMode);
		Assert.Equal(2, Goals().Length);
		Assert.Equal("0", Text("Score"));
		Assert.False(Game.Active("Bar"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TimeModeMatchScoresAndReplacesTheGoalAndTheCountdownEndsInTheWinScreen() {
		Start(false);
		Assert.Equal("70", Text("Counter"));
		int index = Drop().index;
		Assert.Equal("1", Text("Score"));
		Assert.True(Game.Printed("sound: plays soam_clack"));
		Game.Run("wait 2.5");
		// Assert.Single also requires that exactly one shown goal remains, and its index must
		// differ from the matched one.
		Assert.NotEqual(index, Assert.Single(Goals()).index);
		Game.Run("wait 70");
		Assert.Equal("Time Out!", Text("Counter"));
		Assert.True(Game.Active("WinScreen"));
		Assert.True(Game.Active("PlayAgain"));
		Assert.True(Game.Printed("mixpanel: Win Screen"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ShapeOnAWrongGoalDissolvesWithTheNopeReactions() {
		Start(false);
		// A shape dropped on a goal of another kind is destroyed within 0.3 s, and Unity's == null
		// then reports it gone.
		Shape shape = Drop(false);
		Assert.True(Game.Printed("spine Bigor: bigor-NOPE"));
		Assert.True(Game.Printed("spine NellaSOAM: nella-nope"));
		Assert.True(Game.Printed("sound: plays soam_disappear"));
		Assert.Equal("0", Text("Score"));
		Game.Run("wait 0.3");
		Assert.True(shape == null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ThreeMatchesMoveToTheNextLevelWithTwoGoalsFromLevelThree() {
		Start(false);
		// Each level takes three matches, and the 2.5 s wait lets the goal be replaced before the
		// next drop. Level 1 still shows one goal, level 2 shows two, and six matches give a score
		// of 6.
		for (int i = 0; i < 3; i++) { Drop(); Game.Run("wait 2.5"); }
		Assert.Equal(1, Engine.actualLevel);
		Assert.Single(Goals());
		for (int i = 0; i < 3; i++) { Drop(); Game.Run("wait 2.5"); }
		Assert.Equal(2, Engine.actualLevel);
		Assert.Equal(2, Goals().Length);
		Assert.Equal("6", Text("Score"));
		Assert.Empty(PlayerLoop.errors);
	}
}
