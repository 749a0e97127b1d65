using Spine.Unity;
using UnityEngine;

// Scene 4, impkins get hungry: Lance's cannon shoots ice cream at the impkin that pops up at the
// spots of "ImpkinsPositionPool"; Nella and a support character react.
public static class ImpkinsScene {
	static readonly string[] supportNames = { "nerk", "willow", "bigor" };

	public static void Build() {
		Common.GameUI();
		Transform canvas = Make.Canvas("CanvasGame").transform;
		Make.Image("Background", canvas, 0, 0, 1920, 1080);
		Transform pool = Make.UI("ImpkinsPositionPool", canvas, 0, 0, 1920, 1080).transform;
		// Spot 3 is the tutorial's, where the tutorial hand slides to.
		float[,] spots = { { 300, -200 }, { 650, 100 }, { -404, -150 }, { 100, 250 } };
		for (int i = 0; i < spots.GetLength(0); i++) Make.UI("Spot" + (i + 1), pool, spots[i, 0], spots[i, 1], 10, 10);
		Make.UI("IGH_nella", canvas, -700, 150, 400, 600, typeof(SkeletonAnimation), typeof(IGH_Nella));

		GameObject lance = Make.Obj("IGH_Lance", null, -7f, -2.5f, typeof(SpriteRenderer));
		lance.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1.2f);
		CannonScript cannon = lance.AddComponent<CannonScript>();
		cannon.trajectoryPointPrefab = Make.Prefab("TrajectoryPoint", typeof(SpriteRenderer), typeof(TrajectoryPoint));
		BoxCollider pointBox = cannon.trajectoryPointPrefab.AddComponent<BoxCollider>();
		pointBox.isTrigger = true;
		pointBox.size = new Vector3(0.2f, 0.2f, 1f);
		Make.Obj("Dot", cannon.trajectoryPointPrefab.transform, typeof(SpriteRenderer));
		cannon.iceCreamPrefab = Make.Prefab("IceCream", typeof(SpriteRenderer));
		cannon.iceCreamPrefab.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1f);
		cannon.iceCreamPrefab.transform.localPosition = new Vector3(0.8f, 0f, 0f);
		Make.Obj("IGH_LanceTutorial", null, -7f, -2.5f, typeof(SpriteRenderer));
		// Hidden until the tutorial slides it from the ice cream to the impkin.
		Make.Obj("TutorialHand", null, -6.2f, -2.5f, typeof(TutorialHand)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

		var engine = Make.Obj("ImpkinsGHungry", null, typeof(ImpkinsGHungry)).GetComponent<ImpkinsGHungry>();
		engine.impkinsPrefab = Make.UIPrefab("Impkin", 100, 100, typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(Impkins));
		// At the impkin's scale of 30 on the canvas the box is about 1.1 x 1.4 world units.
		engine.impkinsPrefab.AddComponent<BoxCollider>().size = new Vector3(4f, 5f, 4f);
		Idle(engine.impkinsPrefab, "impkin_ask");
		Make.Obj("AimParticle", engine.impkinsPrefab.transform, typeof(ParticleSystem));
		engine.supportChars = new GameObject[supportNames.Length];
		for (int i = 0; i < supportNames.Length; i++) {
			engine.supportChars[i] = Make.UIPrefab(supportNames[i], 400, 500, typeof(SkeletonAnimation), typeof(SkeletonAnimationManager));
			engine.supportChars[i].transform.localPosition = new Vector3(700, -250, 0);
			Idle(engine.supportChars[i], supportNames[i] + "_idle");
		}
	}

	// The animation a designer sets in the inspector: looping.
	static void Idle(GameObject go, string name) {
		SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
		anim.loop = true;
		anim.AnimationName = name;
	}
}
