using UnityEngine;
using UnityEngine.UI;

// The card collection: every slot, face up when owned; a tap zooms an owned card; the deck opens the
// memory game's level picker (or level 1 below 6 cards); the menu button goes back to the map.
public static class MemoryCollectorScene {
	public static void Build() {
		Common.Managers();
		GameObject card = Make.UIPrefab("Card", 200, 280, typeof(Image), typeof(BoxCollider2D));
		card.GetComponent<BoxCollider2D>().size = new Vector2(200, 280);
		Make.Obj("Brain", null, typeof(Collector)).GetComponent<Collector>().prefabCard = card;
		Transform canvas = Make.Canvas("Canvas").transform;
		// The scroll view the designer gave the container: Collector pushes it far right and the
		// view's clamping brings its left edge back to the screen's.
		ScrollRect scroll = Make.UI("ScrollView", canvas, 0, 100, 1920, 400, typeof(ScrollRect)).GetComponent<ScrollRect>();
		GameObject container = Make.UI("Container", scroll.transform, 0, 0, 0, 400, typeof(HorizontalLayoutGroup));
		container.GetComponent<HorizontalLayoutGroup>().spacing = 10;
		scroll.content = (RectTransform)container.transform;

		Deck deck = Make.Button("Deck", canvas, null, 720, -330, 300, 300).gameObject.AddComponent<Deck>();
		deck.GetComponent<Button>().onClick.AddListener(deck.ActivateUI);
		// A dark layer over the whole screen behind the level picker; a tap on it closes the picker.
		Make.Button("BackgroundLayer", deck.transform, deck.DeactivateUI, -720, 330, 1920, 1080).GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		Transform levels = Make.Image("Levels", canvas, 0, 0, 1100, 500).transform;
		for (int i = 1; i <= 3; i++)
			Common.HandlerButton("Level" + i, levels, -700 + 350 * i, 0, 300, 300);
		Common.HandlerButton("Menu", canvas, -850, 450, 120, 120);
	}
}
