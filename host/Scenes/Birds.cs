/*
 * Builds the birds scene: the shared game UI, the background and balcony canvases, Nella, and a
 * BirdsGetLost engine that is handed its prefabs in its fields. Bird prefabs and house sprites are
 * made per house colour at matching indices. The house prefab's interior receives those sprites.
 * The arrow and the support characters are prefabs too.
 */
using System;
using Spine.Unity;
using UnityEngine;

// Scene 3, birds get lost: Nella on the balcony shoots an arrow at the house of the bird's colour.
public static class BirdsScene {
	static readonly string[] supportNames = { "willow", "impkin", "bigor" };

	public static void Build() {
		Common.GameUI();
		Transform background = Make.Canvas("CanvasBackground").transform;
		Make.Image("Background", background, 0, 0, 1920, 1080);
		Make.Image("Balcony", background, -650, -350, 700, 380);
		Transform front = Make.Canvas("CanvasFront").transform;
		var nella = Make.UI("Nella", front, -650, -100, 400, 600, typeof(SkeletonAnimation), typeof(BGL_Nella));
		Idle(nella.GetComponent<SkeletonAnimation>(), "nella-idle");
		Make.Obj("TutorialHand", null, typeof(TutorialHand)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

		Transform game = Make.Obj("Game").transform;
		var engine = Make.Obj("BirdsGetLost", game, typeof(BirdsGetLost)).GetComponent<BirdsGetLost>();
		engine.nella = nella;
		string[] colours = Enum.GetNames(typeof(HouseInterior.HouseColors));
		// There is one bird per index below HouseColors.size. The enum's name at that index,
		// lower-cased, names both the bird and the house art, so birds[i] and houseSprites[i]
		// share a colour.
		engine.birds = new GameObject[(int)HouseInterior.HouseColors.size];
		var houseSprites = new Sprite[engine.birds.Length];
		for (int i = 0; i < engine.birds.Length; i++) {
			string colour = colours[i].ToLowerInvariant();
			engine.birds[i] = Make.Prefab("bird-" + colour, typeof(Bird), typeof(Animator));
			engine.birds[i].GetComponent<SpriteRenderer>().sprite = Art("bird-" + colour);
			houseSprites[i] = Art("house-" + colour);
		}

		engine.house = Make.Prefab("House", typeof(SpriteRenderer), typeof(Animator));
		Make.Obj("Pole", engine.house.transform, 0, -1.5f);
		GameObject birdHouse = Make.Obj("BirdHouse", engine.house.transform, typeof(BirdHouse));
		// A 1.5 x 1.5 hit box in world units, since BirdHouse is not a UI object.
		birdHouse.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		Make.Obj("HouseInterior", birdHouse.transform, typeof(SpriteRenderer), typeof(HouseInterior)).GetComponent<HouseInterior>().colorSprites = houseSprites;

		engine.arrow = Make.UIPrefab("Arrow", 150, 30, typeof(Arrow), typeof(Animator), typeof(TrailRenderer), typeof(BoxCollider2D));
		// The arrow is a UI prefab, so its box matches its 150 x 30 pixel rect.
		engine.arrow.GetComponent<BoxCollider2D>().size = new Vector2(150, 30);

		engine.supportChars = new GameObject[supportNames.Length];
		for (int i = 0; i < supportNames.Length; i++) {
			engine.supportChars[i] = Make.UIPrefab(supportNames[i], 400, 500, typeof(SkeletonAnimation), typeof(SkeletonAnimationManager));
			// Every support character starts at the same spot, (650, -200).
			engine.supportChars[i].transform.localPosition = new Vector3(650, -200, 0);
			Idle(engine.supportChars[i].GetComponent<SkeletonAnimation>(), supportNames[i] + "_idle");
		}
	}

	// The animation a designer sets in the inspector: looping idle.
	static void Idle(SkeletonAnimation anim, string name) {
		anim.loop = true;
		anim.AnimationName = name;
	}

	// A sprite referenced by a prefab (not loaded by path).
	static Sprite Art(string name) {
		// A blank 1 x 1 texture named after the art, with a centred pivot.
		return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
	}
}
