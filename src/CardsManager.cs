/*
 * Tracks which collectible cards are unlocked in three tiers, persisting each card's flag and each
 * tier's count in PlayerPrefs. Awake loads the counts into static fields that the static unlock
 * methods share, so it must run before any unlock or the counts start from their field defaults.
 * UnlockNextCard picks a tier, and each tier method unlocks cards strictly in index order.
 */
using UnityEngine;

public class CardsManager : MonoBehaviour {

	public const int numBasicCards = 27;//27
	public const int numSilverCards = 11; 
	public const int numGoldCards = 6;

	static int basicCardsUnlocked = 2;
	static int silverCardsUnlocked = 0;
	static int goldCardsUnlocked = 0;


	// Use this for initialization
	void Awake () {
		// The flag defaults to 1 when absent and is cleared at the end, so the zeroing below runs
		// only on the first launch.
		if (PlayerPrefs.GetInt("CardsManagerFirstTime", 1) == 1) {
			for (int i = 0; i < numBasicCards; i++) {
				PlayerPrefs.SetInt ("card_" + (i + 1), 0);
			}	
			for (int i = 0; i < numSilverCards; i++) {
				PlayerPrefs.SetInt ("card_s" + (i + 1), 0);
			}	
			for (int i = 0; i < numGoldCards; i++) {
				PlayerPrefs.SetInt ("card_g" + (i + 1), 0);
			}	
		}
		// The first two basic cards are unlocked on every launch, which matches the default basic
		// count of 2.
		PlayerPrefs.SetInt ("card_1", 1);
		PlayerPrefs.SetInt ("card_2", 1);
		// Writing each count back with its default stores the key. Reads without a default, here
		// and in Menu, then see 2 rather than 0 on a fresh install.
		PlayerPrefs.SetInt ("basicCardsUnlocked", PlayerPrefs.GetInt("basicCardsUnlocked", 2));
		PlayerPrefs.SetInt ("silverCardsUnlocked", PlayerPrefs.GetInt("silverCardsUnlocked", 0));
		PlayerPrefs.SetInt ("goldCardsUnlocked", PlayerPrefs.GetInt("goldCardsUnlocked", 0));


		basicCardsUnlocked = PlayerPrefs.GetInt ("basicCardsUnlocked");
		silverCardsUnlocked = PlayerPrefs.GetInt ("silverCardsUnlocked", 0);
		goldCardsUnlocked =  PlayerPrefs.GetInt ("goldCardsUnlocked", 0);

		PlayerPrefs.SetInt ("CardsManagerFirstTime", 0);
		PlayerPrefs.Save ();
	}

	public static string UnlockNextCard(){
		// Until ten basic cards are unlocked, only basic cards are given: from the starting 2, the
		// next eight unlocks are cards 3 to 10.
		if (basicCardsUnlocked < 10) {
			return UnlockBasicCard ();
		}
		// The integer overload of Random.Range excludes its upper bound, so rand is 1 to 100.
		// Values 1 to 59 give basic (59%), 60 to 89 silver (30%), and 90 to 100 gold (11%).
		int rand = Random.Range (1, 101);
		if (rand < 60) {
			return UnlockBasicCard ();
		} else if (rand >= 60 && rand < 90) {
			return  UnlockSilverCard ();
		} else if (rand >= 90) {
			return  UnlockGoldCard ();
		}
		return string.Empty;
	}

	static string UnlockBasicCard(){
		// When a tier is full, the unlock spills over to the next tier, basic to silver to gold,
		// and a full gold tier to a basic or silver card still locked. An empty string means
		// every card is already unlocked.
		if (basicCardsUnlocked < numBasicCards) {
			basicCardsUnlocked += 1;
			PlayerPrefs.SetInt ("card_" + basicCardsUnlocked.ToString(), 1);
			PlayerPrefs.SetInt ("basicCardsUnlocked", basicCardsUnlocked);
			PlayerPrefs.Save ();
			return "Cards/basic-cards/card_" + (basicCardsUnlocked);
		}

		return UnlockSilverCard();		
	}

	static string UnlockSilverCard(){
		if (silverCardsUnlocked < numSilverCards) {
			silverCardsUnlocked += 1;
			PlayerPrefs.SetInt ("card_s" + silverCardsUnlocked, 1);
			PlayerPrefs.SetInt ("silverCardsUnlocked", silverCardsUnlocked);
			PlayerPrefs.Save ();
			return "Cards/silver-cards/card_s" + (silverCardsUnlocked);
		}


		return UnlockGoldCard();		
	}

	static string UnlockGoldCard(){
		if (goldCardsUnlocked < numGoldCards) {
			goldCardsUnlocked += 1;
			PlayerPrefs.SetInt ("card_g" + goldCardsUnlocked, 1);
			PlayerPrefs.SetInt ("goldCardsUnlocked", goldCardsUnlocked);
			PlayerPrefs.Save ();
			return "Cards/gold-cards/card_g" + (goldCardsUnlocked);
		}

		// Each fallback is guarded by a count check, so the basic, silver, gold chain stops here
		// instead of recursing forever.
		if (basicCardsUnlocked < numBasicCards) return UnlockBasicCard ();
		if (silverCardsUnlocked < numSilverCards) return UnlockSilverCard ();
		return string.Empty;		
	}

	public static bool isAllCardsUnlocked(){
		// Reads the persisted counts, not the static fields, and compares them with a total of 27
		// + 11 + 6 = 44.
		if (PlayerPrefs.GetInt ("basicCardsUnlocked") + PlayerPrefs.GetInt ("silverCardsUnlocked") + PlayerPrefs.GetInt ("goldCardsUnlocked")  == numBasicCards + numGoldCards + numSilverCards)
			return true;
		Debug.Log ((numBasicCards + numGoldCards + numSilverCards) + "    " + PlayerPrefs.GetInt ("basicCardsUnlocked") +  PlayerPrefs.GetInt ("silverCardsUnlocked") + PlayerPrefs.GetInt ("goldCardsUnlocked") );
		return false;
	}
}
