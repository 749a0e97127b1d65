/*
 * These tests play the heart and reward cards shown after a win, the card collection, the memory
 * game and the unlock order. Load sets the PlayerPrefs that stand for cards already owned through
 * its setup callback, and PlayRound plays a hide-and-seek round from the menu until a given score.
 * Taps become screen-space "tap x y" commands built from an object's world position. Assertions
 * read sprite names, PlayerPrefs, scene names and logged lines, and most tests end by checking
 * that PlayerLoop logged no errors.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The win screen's heart and reward cards, the card collection, the memory game, the unlock rules.
public class CardsTests {
	// Opens a scene with the player owning what earlier wins left: the first `basic` basic cards.
	static void Load(string scene, int basic = 2, int silver = 0, int gold = 0, int paid = 0) {
		// With basic 3 this sets card_1, card_2 and card_3 to 1 and basicCardsUnlocked to 3.
		Game.Load(scene, () => {
			PlayerPrefs.SetInt("CardsManagerFirstTime", 0);
			for (int i = 1; i <= basic; i++) PlayerPrefs.SetInt("card_" + i, 1);
			PlayerPrefs.SetInt("basicCardsUnlocked", basic);
			PlayerPrefs.SetInt("silverCardsUnlocked", silver);
			PlayerPrefs.SetInt("goldCardsUnlocked", gold);
			PlayerPrefs.SetInt("unlockGame", paid);
		});
	}

	/// <summary>
	/// It returns the command rather than running it, so PlayRound can issue taps without the extra
	/// wait.
	/// </summary>
	static string TapAt(Component c) {
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
	}

	/// <summary>
	/// Each tap is followed by 0.6 seconds of frames before the next step.
	/// </summary>
	static void Tap(Component c) => Game.Run(TapAt(c), "wait 0.6");

	static string Sprite(Component c) => c.GetComponent<Image>().sprite.name;

	// From the map, a timed hide-and-seek round: hiders found until the Score shows the points, then the countdown ends it.
	static void PlayRound(int points, int basic = 2, int paid = 0) {
		// Both first-play flags are cleared before loading.
		HideAndSeek.isFirstTimePlay = ShapeObjectsAreMixed.isFirstTimePlay = false;
		Load("Menu", basic, paid: paid);
		Game.Run("click HideAndSeekButton", "wait 2.1");
		Text score = GameObject.Find("Score").GetComponent<Text>();
		// Every 2 seconds each hider is tapped in turn, and the score is checked before each tap,
		// so tapping stops as soon as the text equals points; ToList takes the pool's children
		// before any tap.
		while (score.text != points.ToString()) {
			Game.Run("wait 2");
			foreach (Transform hider in GameObject.Find("CharactersPool").transform.Cast<Transform>().ToList())
				if (score.text != points.ToString()) Game.Run(TapAt(hider));
		}
		// Seventy-five seconds let the countdown end the round.
		Game.Run("wait 75");
	}

	// A free player with 3 basic cards fills the heart but gets no card; NextGame leaves only when paid.
	[Theory]
	[InlineData(25, 0, 2, 1)]
	[InlineData(45, 1, 2, 2)]
	[InlineData(25, 0, 3, 0)]
	public void ARoundChargesTheHeartAndShowsACardPer20Points(int points, int paid, int basic, int cards) {
		PlayRound(points, basic, paid);
		// Only the points past the last full 20 are kept: 25 and 45 both leave 5.
		Assert.Equal(5, PlayerPrefs.GetInt("Score"));
		Assert.Equal("0", GameObject.Find("Score").GetComponent<Text>().text);
		Assert.Equal(basic + cards, PlayerPrefs.GetInt("basicCardsUnlocked"));
		Transform places = GameObject.Find("CardsContainer").transform;
		// There is one place per full 20 points: 25 gives 1 and 45 gives 2.
		Assert.Equal(points / 20, places.childCount);
		for (int i = 0; i < places.childCount; i++)
			Assert.Equal(i < cards ? "Cards/basic-cards/card_" + (basic + 1 + i) : "Cards/memory-cardback", Sprite(places.GetChild(i)));
		Assert.True(Game.Active("Reward") && Game.Active("PlayAgain"));
		Game.Run("click NextGame", "wait 2.5");
		// A paid game moves on to BirdsGetLost, while an unpaid one stays here, and its Reward
		// button opens the collection.
		Assert.Equal(paid == 1 ? "BirdsGetLost" : "HideAndSeek", Game.Scene);
		if (paid == 0) {
			Game.Run("click Reward", "wait 2.5");
			Assert.Equal("MemoryCollector", Game.Scene);
		}
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TheCollectionShowsOwnedCardsAndATapZoomsOneUntilTheNextTap() {
		Load("MemoryCollector", basic: 3);
		Transform container = GameObject.Find("Container").transform;
		// The collection has 44 places; owned cards come first, followed by card backs.
		Assert.Equal(44, container.childCount);
		Assert.Equal(new[] { "Cards/basic-cards/card_1", "Cards/basic-cards/card_2", "Cards/basic-cards/card_3", "Cards/memory-cardback" },
			container.Cast<Transform>().Take(4).Select(Sprite));
		Transform first = container.GetChild(0);
		// The first card lies within 200 pixels of the left edge.
		Assert.InRange(Camera.main.WorldToScreenPoint(first.position).x, 0, 200);
		Tap(first);
		// One tap zooms a card to 1.5, and the next tap brings it back to 1.
		Assert.Equal(1.5f, first.localScale.x, 3);
		Tap(first);
		Assert.Equal(1f, first.localScale.x, 3);
		Game.Run("click Menu", "wait 2.5");
		Assert.Equal("Menu", Game.Scene);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void WithSixCardsTheDeckOpensTheLevelPickerAndLevel2Deals12Cards() {
		Load("MemoryCollector", basic: 6);
		Game.Run("click Deck");
		// With six cards, two levels are offered; clicking the background closes the picker.
		Assert.True(Game.Active("Level1") && Game.Active("Level2") && !Game.Active("Level3"));
		Game.Run("click BackgroundLayer");
		Assert.False(Game.Active("Levels"));
		Game.Run("click Deck", "click Level2", "wait 1");
		Assert.Equal("Memory", Game.Scene);
		// Level 2 deals 12 cards, six pairs.
		Assert.Equal(12, GameObject.Find("CardsPool").transform.childCount);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void InTheMemoryGameAPairScoresAWrongPairTurnsBackAndAllPairsWin() {
		Load("MemoryCollector", basic: 3);
		Game.Run("click Deck", "wait 1");
		Card[] cards = GameObject.Find("CardsPool").GetComponentsInChildren<Card>();
		Assert.Equal(6, cards.Length);
		// The card with another index cannot pair with a, so both turn back and the score stays 0.
		Card a = cards[0], wrong = cards.First(c => c.index != a.index);
		Tap(a);
		Tap(wrong);
		Game.Run("wait 1");
		Assert.Equal("Cards/memory-cardback", Sprite(a));
		Assert.Equal("Cards/memory-cardback", Sprite(wrong));
		Assert.Equal("0", GameObject.Find("Score").GetComponent<Text>().text);
		// Grouping by index gives the pairs, so tapping the first and last of each group scores
		// all three.
		foreach (var pair in cards.GroupBy(c => c.index)) {
			Tap(pair.First());
			Tap(pair.Last());
		}
		Assert.Equal("3", GameObject.Find("Score").GetComponent<Text>().text);
		Assert.True(Game.Printed("sound: plays right"));
		Game.Run("wait 2");
		Assert.True(Game.Active("PanelMenu") && Game.Active("rs-garret") && Game.Active("rs-clod"));
		Assert.True(Game.Printed("mixpanel: Win Screen"));
		Assert.Empty(PlayerLoop.errors);
	}

	// Cards neither silver nor gold that show their face.
	static Card[] Faces() => GameObject.Find("CardsPool").GetComponentsInChildren<Card>().Where(c => !c.isSilver && !c.isGold && Sprite(c) != "Cards/memory-cardback").ToArray();

	[Fact]
	public void ASilverPairShowsACardWithItsTwinAndAGoldPairShowsEveryCardAWhile() {
		Load("MemoryCollector", basic: 9, silver: 1, gold: 1);
		Game.Run("click Deck", "click Level3", "wait 1");
		Card[] cards = GameObject.Find("CardsPool").GetComponentsInChildren<Card>();
		foreach (Card card in cards.Where(c => c.isSilver)) Tap(card);
		Game.Run("wait 0.8");
		Card[] shown = Faces();
		// A silver pair shows exactly two faces, and they share an index; 2.5 seconds later both
		// are hidden again.
		Assert.Equal(2, shown.Length);
		Assert.Equal(shown[0].index, shown[1].index);
		Game.Run("wait 2.5");
		Assert.Empty(Faces());
		foreach (Card card in cards.Where(c => c.isGold)) Tap(card);
		Game.Run("wait 0.8");
		// A gold pair shows 14 faces for a while, then all turn back; the silver and gold pairs
		// made the score 2.
		Assert.Equal(14, Faces().Length);
		Game.Run("wait 4");
		Assert.Empty(Faces());
		Assert.Equal("2", GameObject.Find("Score").GetComponent<Text>().text);
	}

	[Fact]
	public void UnlocksGoBasicInOrderToTenThenSpillIntoTheNextTierAndEndEmpty() {
		Load("MemoryCollector");
		// From two owned basic cards, unlocks go card_3 to card_10 in order.
		for (int i = 3; i <= 10; i++)
			Assert.Equal("Cards/basic-cards/card_" + i, CardsManager.UnlockNextCard());
		// With silver and gold full, every roll still gives the next basic card.
		Load("MemoryCollector", basic: 20, silver: 11, gold: 6);
		// With silver and gold full, seven rolls give card_21 to card_27.
		for (int i = 21; i <= 27; i++)
			Assert.Equal("Cards/basic-cards/card_" + i, CardsManager.UnlockNextCard());
		Load("MemoryCollector", basic: 27, silver: 11, gold: 5);
		// With only gold card_g6 left, it is unlocked, after which everything is owned and a
		// further unlock gives an empty string.
		Assert.Equal("Cards/gold-cards/card_g6", CardsManager.UnlockNextCard());
		Assert.True(CardsManager.isAllCardsUnlocked());
		Assert.Equal("", CardsManager.UnlockNextCard());
	}

	[Fact]
	public void BelowThreeBasicCardsARoundWithoutAFullHeartKeepsTheRewardButtonHidden() {
		// Fifteen points fill no heart, so Reward stays hidden and all 15 points stay in the Score
		// pref.
		PlayRound(15);
		Assert.True(Game.Active("PlayAgain"));
		Assert.False(Game.Active("Reward"));
		Assert.Equal(15, PlayerPrefs.GetInt("Score"));
	}
}
