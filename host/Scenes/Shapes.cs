using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// Scene 6, shape objects are mixed: shapes fall on the slope and ride it; the player drags each onto
// the goal of its kind, watched by Bigor and Nella.
public static class ShapesScene {
	public static void Build() {
		Common.GameUI();
		Transform back = Make.Canvas("BackgroundCanvas").transform;
		Make.Image("Background", back, 0, 0, 1920, 1080);
		Make.Image("Rock", back, 0, -350, 1920, 380);

		// Shapes (z 0) land on the slope's top at y 1 and ride it to the right; goals sit below it.
		GameObject slope = Make.Obj("Slope Back", null, typeof(SurfaceEffector2D));
		slope.transform.position = new Vector3(0, 0.5f, 1);
		slope.AddComponent<BoxCollider2D>().size = new Vector2(26, 1);
		Make.Obj("Slope Front", null, 0, 0.5f, typeof(SpriteRenderer));
		Make.Obj("ShapePool");
		Make.Obj("Goal1Transform").transform.position = new Vector3(-2, -2.5f, 1);
		Make.Obj("Goal2Transform").transform.position = new Vector3(3, -2.5f, 1);
		Make.Obj("DissolveShapeParticleEffect", null, typeof(ParticleSystem));
		Make.Obj("TutorialHand", null, typeof(SpriteRenderer), typeof(TutorialHand)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		Character("Bigor", 6.5f, typeof(Bigor), "bigor-IDLE");
		Character("NellaSOAM", -6.5f, typeof(SOAM_Nella), "nella-idle");

		// Goals are made beside the engine, under its parent.
		var soam = Make.Obj("ShapeObjectsAreMixed", Make.Obj("Game").transform, typeof(ShapeObjectsAreMixed)).GetComponent<ShapeObjectsAreMixed>();
		soam.shapes = new GameObject[6];
		soam.shapesMono = new GameObject[6];
		soam.goals = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			soam.shapes[i] = Make.Prefab("Shape" + i, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Shape));
			soam.shapesMono[i] = Make.Prefab("ShapeMono" + i, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Shape));
			soam.goals[i] = Make.Prefab("Goal" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Goal));
			var area = soam.goals[i].GetComponent<BoxCollider2D>();
			area.size = new Vector2(1.5f, 1.5f);
			area.isTrigger = true;
		}
	}

	static void Character(string name, float x, System.Type script, string idle) {
		var anim = Make.Obj(name, null, x, -3, typeof(SkeletonAnimation), script).GetComponent<SkeletonAnimation>();
		anim.loop = true;
		anim.AnimationName = idle;
	}
}
