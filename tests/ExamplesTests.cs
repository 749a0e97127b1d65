/*
 * Checks the Examples scene after a fresh load: the timed positions, rotation and scale of two
 * cubes and a target, the skins and colours set on two Spine skeletons, and mesh vertices that
 * follow moved point objects. Each test loads the scene through Game.Load, advances time with wait
 * commands, and ends by asserting that PlayerLoop recorded no errors.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class ExamplesTests {
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	static void Near(Vector3 expected, Vector3 actual) {
		// The 0.05-unit tolerance lets positions read after timed waits pass without matching the
		// tween curve exactly, and the message shows both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);
	}

	[Fact]
	public void TheCubesYoyoByTheirOffsetAndTheTargetRunsItsSequence() {
		Game.Load("Examples");
		// Where the scene places them; the tweens began in the first frame.
		Vector3 a = new Vector3(-6, 2, 0), b = new Vector3(-6, -2, 0), t = new Vector3(-2, 0, 0);
		// At 0.97 s, near half of the 2 s moves, both cubes are offset by (-2, 2, 0) from their
		// placed spots, so CubeA at (-6, 2, 0) reads (-8, 4, 0).
		Game.Run("wait 0.97");
		Near(a + new Vector3(-2, 2, 0), At("CubeA"));
		Near(b + new Vector3(-2, 2, 0), At("CubeB"));
		// The 2 s move along x eases out: 3 of its 4 units at half time.
		Near(new Vector3(t.x + 3, 2, 0), At("Target"));
		Assert.Equal(135, GameObject.Find("Target").transform.eulerAngles.y, 1);
		// About 2 s in, CubeA is back at its placed spot on the yoyo's return, and Target has
		// finished its 4-unit x move to (2, 2, 0).
		Game.Run("wait 1");
		Near(a, At("CubeA"));
		Near(new Vector3(t.x + 4, 2, 0), At("Target"));
		Assert.Equal(0.2, GameObject.Find("Target").transform.localScale.y, 2);
		// Two more seconds bring Target back to its start t and its y scale back to 1.
		Game.Run("wait 2");
		Near(t, At("Target"));
		Assert.Equal(1, GameObject.Find("Target").transform.localScale.y, 2);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void SpineExamplesCombineTheListedSkinsAndColourTheSlots() {
		Game.Load("Examples");
		Skeleton combined = GameObject.Find("CombinedSkin").GetComponent<SkeletonAnimation>().skeleton;
		Assert.Equal("combined", combined.Skin.Name);
		Assert.Equal(new[] { "hair/hair", "clothes/clothes" }, combined.Skin.attachments);
		Skeleton colored = GameObject.Find("ColoredSkeleton").GetComponent<SkeletonAnimation>().skeleton;
		Assert.Equal(0.8f, colored.a);
		Slot head = colored.FindSlot("head");
		Assert.Equal((1f, 0f, 0f), (head.r, head.g, head.b));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TheMeshsFourVerticesFollowThePoints() {
		Game.Load("Examples");
		GameObject.Find("Point1").transform.position = new Vector3(-3, 2, 0);
		GameObject.Find("Point4").transform.position = new Vector3(1, -1, 0);
		Game.Run("wait 0.04");
		Vector3[] v = GameObject.Find("Plane").GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(new Vector3(-3, 0, 2), v[5]);
		Assert.Equal(new Vector3(4, 0, 4), v[50]);
		Assert.Equal(new Vector3(-4, 0, -4), v[70]);
		Assert.Equal(new Vector3(1, 0, -1), v[120]);
		Assert.Equal(new Vector3(-4, 0, -5), v[1]);
		Assert.Empty(PlayerLoop.errors);
	}
}
