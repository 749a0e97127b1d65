using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// The memory game: pairs dealt from the owned cards into a grid, a match scores and sparkles, a
// wrong pair turns back; all pairs matched bring Garret and Clod with play again, reward and menu.
public static class MemoryScene {
	public static void Build() {
		Common.Managers();
		Sprite back = Resources.Load<Sprite>("Cards/memory-cardback");
		GameObject card = Make.UIPrefab("Card", 300, 300, typeof(Image), typeof(BoxCollider2D), typeof(Card));
		card.GetComponent<Image>().sprite = back;
		card.GetComponent<BoxCollider2D>().size = new Vector2(300, 300);
		Transform canvas = Make.Canvas("Canvas").transform;
		// Memory's grid positions are measured from the bottom edge of the screen.
		Memory memory = Make.UI("Memory", canvas, 0, -540, 1920, 0, typeof(Memory)).GetComponent<Memory>();
		memory.cardPrefab = card;
		memory.cardBack = back;
		Make.UI("CardsPool", memory.transform, 0, 0, 1200, 900, typeof(GridLayoutGroup));
		Make.UI("CorrectFirstCardParticleEffect", canvas, 0, 0, 100, 100, typeof(ParticleSystem));
		Make.UI("CorrectSecondCardParticleEffect", canvas, 0, 0, 100, 100, typeof(ParticleSystem));
		Make.Text("Score", canvas, "0", -800, 480);
		Make.Image("UIDarkPanel", canvas, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.5f);
		Make.Obj("rs-garret", null, -6, -2, typeof(SkeletonAnimation), typeof(SkeletonAnimationManager));
		Make.Obj("rs-clod", null, 6, -2, typeof(SkeletonAnimation), typeof(SkeletonAnimationManager));
		Transform panelMenu = Make.UI("PanelMenu", canvas, 0, -420, 800, 200).transform;
		Common.HandlerButton("PlayAgain", panelMenu, -200, 0);
		Common.HandlerButton("Reward", panelMenu, 200, 0);
		Common.HandlerButton("Menu", canvas, -850, 450, 120, 120);
	}
}
