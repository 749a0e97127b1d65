/*
 * Builds one scene that hosts the sample scripts side by side, each given the objects its fields
 * expect. The Spine samples get their skeleton data made in code: skins for CombinedSkin and a
 * head slot for SkeletonColorInitialize.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;

// The plug-ins' examples and the loose scripts: DOTween basics, sequence and rect move, Spine skin
// combining and colours, the deformed plane, the touch arrow, a trajectory point, a comic panel.
public static class ExamplesScene {
	public static void Build() {
		var basics = Make.Obj("Basics", null, typeof(Basics)).GetComponent<Basics>();
		basics.cubeA = Make.Obj("CubeA", null, -6, 2).transform;
		basics.cubeB = Make.Obj("CubeB", null, -6, -2).transform;
		Make.Obj("Sequences", null, typeof(Sequences)).GetComponent<Sequences>().target = Make.Obj("Target", null, -2, 0).transform;
		Transform canvas = Make.Canvas("Canvas").transform;
		Make.Obj("RectMoviment", null, typeof(RectMoviment)).GetComponent<RectMoviment>().rect = Make.Image("Rect", canvas, 0, 400).transform;
		Make.UI("Comics", canvas, 0, 0, 1920, 1080, typeof(UnityEngine.UI.Image), typeof(Comics));

		GameObject combined = Make.Obj("CombinedSkin", null, 2, -3, typeof(SkeletonAnimation), typeof(CombinedSkin));
		Skeleton skeleton = combined.GetComponent<SkeletonAnimation>().skeleton;
		// Each skin holds one attachment named like hair/hair and is added to the skeleton data,
		// so the names CombinedSkin is given exist there.
		foreach (string name in new[] { "hair", "clothes", "hat" }) {
			var skin = new Skin(name);
			skin.attachments.Add(name + "/" + name);
			skeleton.Data.skins.Add(skin);
		}
		// hat is left out, so one defined skin stays uncombined.
		combined.GetComponent<CombinedSkin>().skinsToCombine = new List<string> { "hair", "clothes" };

		GameObject colored = Make.Obj("ColoredSkeleton", null, 5, -3, typeof(SkeletonAnimation), typeof(SkeletonColorInitialize));
		// The slot is added first so the head entry below names a slot the skeleton has.
		colored.GetComponent<SkeletonAnimation>().skeleton.slots.Add(new Slot("head"));
		var colors = colored.GetComponent<SkeletonColorInitialize>();
		colors.skeletonColor = new Color(1, 1, 1, 0.8f);
		colors.slotSettings.Add(new SkeletonColorInitialize.SlotSettings { slot = "head", color = Color.red });

		// A plane: an 11 x 11 grid of vertices, 10 units wide.
		var plane = Make.Obj("Plane", null, typeof(PlaneMeshDeformation)).GetComponent<PlaneMeshDeformation>();
		// Vertex i lies at x = i % 11 - 5, z = i / 11 - 5 with integer division: i 0 gives (-5, 0,
		// -5), i 11 gives (-5, 0, -4), and i 120 gives (5, 0, 5).
		plane.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = Enumerable.Range(0, 121).Select(i => new Vector3(i % 11 - 5, 0, i / 11 - 5)).ToArray() };
		plane.Editable = true;
		plane.point1 = Make.Obj("Point1", plane.transform, -4, 4);
		plane.point2 = Make.Obj("Point2", plane.transform, 4, 4);
		plane.point3 = Make.Obj("Point3", plane.transform, -4, -4);
		plane.point4 = Make.Obj("Point4", plane.transform, 4, -4);

		// The LineRenderer sits on a child named Line of the HandleTouchArrow object.
		Make.Obj("Line", Make.Obj("HandleTouchArrow", null, 6, 2, typeof(HandleTouchArrow)).transform, typeof(LineRenderer));
		Make.Obj("TrajectoryPoint", null, 6, 0, typeof(TrajectoryPoint), typeof(SpriteRenderer));
	}
}
