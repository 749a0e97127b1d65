using Spine.Unity;
using UnityEngine;

// Scene 2, hide and seek: characters peek out at the background's hiding places, a tap finds one;
// others peek in from the screen's edges to distract; Nella reacts.
public static class HideAndSeekScene {
	static readonly string[] hiders = { "Lance", "Willow", "Bigor" };
	static readonly string[] distractors = { "Impkin", "Bigor" };

	public static void Build() {
		Common.GameUI();
		Transform canvas = Make.Canvas("Canvas").transform;
		Make.Image("Background", canvas, 0, 0, 1920, 1080);
		// CharInfo's placements are pixels from the screen's bottom-left corner.
		Make.UI("CharactersPool", canvas, -960, -540);
		Transform distractor = Make.UI("Distractor", canvas, 0, 0, 1920, 1080, typeof(Distractor)).transform;
		foreach (string name in distractors)
			Make.UI(name, distractor, 2000, 0, 300, 400, typeof(SkeletonAnimation), typeof(SkeletonAnimationManager));
		Make.UI("HAS_Nella", canvas, -700, -250, 400, 600, typeof(SkeletonAnimation), typeof(HAS_Nella));
		Make.Obj("CharInfo", null, typeof(CharInfo));
		Make.Obj("TutorialHand", null, typeof(TutorialHand)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

		var engine = Make.Obj("HideAndSeek", null, typeof(HideAndSeek)).GetComponent<HideAndSeek>();
		engine.characters = new GameObject[hiders.Length];
		for (int i = 0; i < hiders.Length; i++) {
			engine.characters[i] = Make.UIPrefab(hiders[i], 300, 400, typeof(MeshRenderer), typeof(SkeletonAnimation), typeof(BoxCollider2D));
			// At the placements' scale of 70 the box is 210 x 280 pixels.
			engine.characters[i].GetComponent<BoxCollider2D>().size = new Vector2(3, 4);
		}
	}
}
