using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 16–19: the win screen's heart and reward cards, the card collection, the memory game, the unlock rules.
public class CardsTests {
	// Opens a scene with the player owning what earlier wins left: the first `basic` basic cards.
	static void Load(string scene, int basic = 2, int silver = 0, int gold = 0, int paid = 0) {
		Game.Load(scene, () => {
			PlayerPrefs.SetInt("CardsManagerFirstTime", 0);
			for (int i = 1; i <= basic; i++) PlayerPrefs.SetInt("card_" + i, 1);
			PlayerPrefs.SetInt("basicCardsUnlocked", basic);
			PlayerPrefs.SetInt("silverCardsUnlocked", silver);
			PlayerPrefs.SetInt("goldCardsUnlocked", gold);
			PlayerPrefs.SetInt("unlockGame", paid);
		});
	}

	static void Tap(Component c) {
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		Game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y), "wait 0.6");
	}

	static string Sprite(Component c) => c.GetComponent<Image>().sprite.name;

	[Theory]
	[InlineData(25, 0, 1)]
	[InlineData(45, 1, 2)]
	public void ARoundChargesTheHeartAndShowsACardPer20Points(int points, int paid, int cards) {
		HideAndSeek.isFirstTimePlay = false;
		Engine.actualGameMode = Engine.GameMode.TIME;
		Load("HideAndSeek", paid: paid);
		// The round's finds, then its countdown ends it.
		Make.Set(HideAndSeek.sharedIstance(), "score", points);
		Game.Run("wait 79");
		Assert.Equal(5, PlayerPrefs.GetInt("Score"));
		Assert.Equal("0", GameObject.Find("Score").GetComponent<Text>().text);
		Assert.Equal(2 + cards, PlayerPrefs.GetInt("basicCardsUnlocked"));
		Transform places = GameObject.Find("CardsContainer").transform;
		Assert.Equal(cards, places.childCount);
		for (int i = 0; i < cards; i++)
			Assert.Equal("Cards/basic-cards/card_" + (3 + i), Sprite(places.GetChild(i)));
		Assert.True(Game.Active("Reward") && Game.Active("PlayAgain"));
		Game.Run("click Reward", "wait 2.5");
		Assert.Equal("MemoryCollector", Game.Scene);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TheCollectionShowsOwnedCardsAndATapZoomsOneUntilTheNextTap() {
		Load("MemoryCollector", basic: 3);
		Transform container = GameObject.Find("Container").transform;
		Assert.Equal(44, container.childCount);
		Assert.Equal(new[] { "Cards/basic-cards/card_1", "Cards/basic-cards/card_2", "Cards/basic-cards/card_3", "Cards/memory-cardback" },
			container.Cast<Transform>().Take(4).Select(Sprite));
		Transform first = container.GetChild(0);
		Assert.InRange(Camera.main.WorldToScreenPoint(first.position).x, 0, 200);
		Tap(first);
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
		Assert.True(Game.Active("Level1") && Game.Active("Level2") && !Game.Active("Level3"));
		Game.Run("click BackgroundLayer");
		Assert.False(Game.Active("Levels"));
		Game.Run("click Deck", "click Level2", "wait 1");
		Assert.Equal("Memory", Game.Scene);
		Assert.Equal(12, GameObject.Find("CardsPool").transform.childCount);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void InTheMemoryGameAPairScoresAWrongPairTurnsBackAndAllPairsWin() {
		Load("MemoryCollector", basic: 3);
		Game.Run("click Deck", "wait 1");
		Card[] cards = GameObject.Find("CardsPool").GetComponentsInChildren<Card>();
		Assert.Equal(6, cards.Length);
		Card a = cards[0], wrong = cards.First(c => c.index != a.index);
		Tap(a);
		Tap(wrong);
		Game.Run("wait 1");
		Assert.Equal("Cards/memory-cardback", Sprite(a));
		Assert.Equal("Cards/memory-cardback", Sprite(wrong));
		Assert.Equal("0", GameObject.Find("Score").GetComponent<Text>().text);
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

	[Fact]
	public void UnlocksGoBasicInOrderToTenThenSpillIntoTheNextTierAndEndEmpty() {
		Load("MemoryCollector");
		for (int i = 3; i <= 10; i++)
			Assert.Equal("Cards/basic-cards/card_" + i, CardsManager.UnlockNextCard());
		Load("MemoryCollector", basic: 27, silver: 11, gold: 5);
		Assert.Equal("Cards/gold-cards/card_g6", CardsManager.UnlockNextCard());
		Assert.True(CardsManager.isAllCardsUnlocked());
		Assert.Equal("", CardsManager.UnlockNextCard());
	}

	[Fact]
	public void BelowThreeBasicCardsARoundWithoutAFullHeartKeepsTheRewardButtonHidden() {
		HideAndSeek.isFirstTimePlay = false;
		Engine.actualGameMode = Engine.GameMode.TIME;
		Load("HideAndSeek");
		Make.Set(HideAndSeek.sharedIstance(), "score", 15);
		Game.Run("wait 75");
		Assert.True(Game.Active("PlayAgain"));
		Assert.False(Game.Active("Reward"));
		Assert.Equal(15, PlayerPrefs.GetInt("Score"));
	}
}
