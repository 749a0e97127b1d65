using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Relax-mode memory game: it deals pairs from the unlocked cards into a grid and ends with the win
/// screen once every pair is matched.
/// </summary>
public class Memory : MemoryEngine
{
    public GameObject cardPrefab;
    public Sprite cardBack;

    private const int numbersOfLevelMemory = 3;
    GameObject cardsPool;
    private MemLevel[] levels;

    Card firstCard;

    private ParticleSystem firstCardParticleEffect;
    private ParticleSystem secondCardParticleEffect;

    private struct MemLevel
    {
        private int _card;
        private Vector2 _cardSize;
        private Vector2 _cardSpacing;
        private int _constraintRow;
        private Vector3 _gridPosition;
        private bool _pickSilver;
        private bool _pickGold;

        public MemLevel(int card,
                        Vector2 cardSize,
                        Vector2 cardSpacing,
                        int constraintRow,
                        Vector3 gridPosition,
                        bool pickSilver = false,
                        bool pickGold = false)
        {
            this._card = card;
            this._cardSize = cardSize;
            this._cardSpacing = cardSpacing;
            this._constraintRow = constraintRow;
            this._gridPosition = gridPosition;
            this._pickSilver = pickSilver;
            this._pickGold = pickGold;
        }

        public int GetCard() { return this._card; }
        public Vector2 GetCardSize() { return this._cardSize; }
        public Vector2 GetCardSpacing() { return this._cardSpacing; }
        public int GetConstraintRow() { return this._constraintRow; }
        public Vector3 GetGridPosition() { return this._gridPosition; }
        public bool GetIsPickSilver() { return this._pickSilver; }
        public bool GetIsPickGold() { return this._pickGold; }
    }

    protected override void Start()
    {
        base.Start();

        // Input stays off until the deal and shuffle finish in SetLevel.
        this.deactivate();

        // Single shared instance, reached through sharedIstance.
        privateSharedIstance = this;
        cardsPool = GameObject.Find("CardsPool");
        firstCardParticleEffect = GameObject.Find("CorrectFirstCardParticleEffect").GetComponent<ParticleSystem>();
        secondCardParticleEffect = GameObject.Find("CorrectSecondCardParticleEffect").GetComponent<ParticleSystem>();

        actualGameMode = GameMode.RELAX;

        PlayAgain();

    }

    protected override void PlayAgain()
    {
        base.PlayAgain();

        // Only RELAX fills the levels array; any other mode leaves it null, and the SetLevel call
        // below would then fail.
        switch (actualGameMode)
        {
            case GameMode.TIME:
                Debug.LogError("No time mode in Memory!");
                break;
            case GameMode.RELAX:
                {
                    // Inizializzazione variabili
                    levels = new MemLevel[numbersOfLevelMemory];
                    // Card counts must be even, and half the count is the number of distinct basic
                    // cards that have to be unlocked: 3, 6 and 9.
                    int card = 6;
                    Vector2 cardSize = new Vector2(400f, 400f);
                    Vector2 cardSpacing = new Vector2(100f, 20f);
                    int constraintRow = 2;
                    Vector3 gridPosition = new Vector3(0f, 636f, 0f);
                    bool pickSilver = false;
                    bool pickGold = false;
                    this.levels[0] = new MemLevel(card, cardSize, cardSpacing, constraintRow, gridPosition, pickSilver, pickGold);

                    card = 12;
                    cardSize = new Vector2(350f, 350f);
                    cardSpacing = new Vector2(30f, 20f);
                    constraintRow = 3;
                    gridPosition = new Vector3(0f, 570f, 0f);
                    pickSilver = true;
                    pickGold = false;
                    this.levels[1] = new MemLevel(card, cardSize, cardSpacing, constraintRow, gridPosition, pickSilver, pickGold);

                    card = 18;
                    cardSize = new Vector2(300f, 300f);
                    cardSpacing = new Vector2(-60f, 0f);
                    constraintRow = 3;
                    gridPosition = new Vector3(0f, 540f, 0f);
                    pickSilver = true;
                    pickGold = true;
                    this.levels[2] = new MemLevel(card, cardSize, cardSpacing, constraintRow, gridPosition, pickSilver, pickGold);
                }
                break;
            case GameMode.TUTORIAL:
                {
                    break;
                }
            default:
                Debug.Log("[INFO] We are not operating on Impkins Get Hungry game mode!");
                break;
        }

        // actualLevel is set by the collector or the deck before this scene loads, and must be 0
        // to 2.
        this.SetLevel(this.levels[actualLevel]);


        //mixpanel track event
        mixpanel.Value mixpanelEventParams = new mixpanel.Value();
        mixpanelEventParams["Level"] = actualLevel + 1;
        mixpanel.Mixpanel.Track("Memory Start", mixpanelEventParams);

    }

    /// <summary>
    /// The grid layout places the new cards first; after half a second the layout is switched off,
    /// so shuffling can swap positions without the layout undoing it.
    /// </summary>
    void SetLevel(MemLevel nextLvl)
    {
        cardsPool.GetComponent<GridLayoutGroup>().enabled = true;

        GridLayoutGroup cardsPoolStructure = cardsPool.GetComponent<GridLayoutGroup>();
        cardsPoolStructure.cellSize = nextLvl.GetCardSize();
        cardsPoolStructure.spacing = nextLvl.GetCardSpacing();
        cardsPoolStructure.constraintCount = nextLvl.GetConstraintRow();
        cardsPool.GetComponent<RectTransform>().anchoredPosition3D = nextLvl.GetGridPosition();

        int numberOfBasicCards = PlayerPrefs.GetInt("basicCardsUnlocked");
        // Creating the list of actives basic cards from 1 to numbersOfBasicCards
        List<int> basicCardsListIndex = new List<int>();
        // Basic cards are assumed to be unlocked in order, so the indexes 1 to N are the owned
        // ones.
        for (int i = 0; i < numberOfBasicCards; i++)
        {
            basicCardsListIndex.Add(i + 1);
        }

        // Assign a random sprite to couple of cards from the ReachableCard list vector
        for (int i = 0; i < (nextLvl.GetCard() / 2); i++)
        {
            // Generating the first card
            GameObject cardObject1 = Instantiate(this.cardPrefab, cardsPool.transform, false);
            // Extract a random int form 0 to basicCardsListIndex - 1 (last included)
            int indexInBasicList = Random.Range(0, basicCardsListIndex.Count);
            cardObject1.GetComponent<Card>().index = basicCardsListIndex[indexInBasicList];

            // Generating the second card
            GameObject cardObject2 = Instantiate(this.cardPrefab, cardsPool.transform, false);
            // Set the same sprite of the card just extracted
            cardObject2.GetComponent<Card>().index = basicCardsListIndex[indexInBasicList];

            // Remove the just extracted card from the list in order to don't pick more than twice
            basicCardsListIndex.RemoveAt(indexInBasicList);
        }

        int numberOfSilverCards = PlayerPrefs.GetInt("silverCardsUnlocked");
        if ( nextLvl.GetIsPickSilver() && numberOfSilverCards > 0)
        {
            // Generating the random index of the unlocked card
            int silverCardIndex = Random.Range(1, numberOfSilverCards + 1);

            // Get from the bottom of the pool (substitute one of the basic cards already generated) a silver pair
            Card[] cardsInTheGrid = cardsPool.GetComponentsInChildren<Card>();
            int cardCount = cardsInTheGrid.Length;

            // Overwrites the last dealt pair with the silver pair. The basic card it replaces
            // stays out of the deck, which still leaves exactly two of each card.
            cardsInTheGrid[cardCount - 1].isSilver = true;
            cardsInTheGrid[cardCount - 1].index = silverCardIndex;

            cardsInTheGrid[cardCount - 2].isSilver = true;
            cardsInTheGrid[cardCount - 2].index = silverCardIndex;
        }

        int numberOfGoldCards = PlayerPrefs.GetInt("goldCardsUnlocked");
        if (nextLvl.GetIsPickGold() && numberOfGoldCards > 0)
        {
            // Generating the random index of the unlocked card
            int goldCardIndex = Random.Range(1, numberOfGoldCards + 1);

            // Get from the bottom of the pool (substitute one of the basic cards already generated) a gold pair

            Card[] cardsInTheGrid = cardsPool.GetComponentsInChildren<Card>();
            int cardCount = cardsInTheGrid.Length;

            // Gold takes the second-to-last pair, the third and fourth card from the end, so it
            // never overlaps the silver pair.
            cardsInTheGrid[cardCount - 3].isGold = true;
            cardsInTheGrid[cardCount - 3].index = goldCardIndex;

            cardsInTheGrid[cardCount - 4].isGold = true;
            cardsInTheGrid[cardCount - 4].index = goldCardIndex;
        }

        StartCoroutine(WaitAndDo(0.50f, () => 
        {
            cardsPool.GetComponent<GridLayoutGroup>().enabled = false;
            // Uses the level's card count, so it assumes the pool holds exactly those cards.
            ShuffleCards(nextLvl.GetCard());

            // Activate the memory for playing
            this.activate();
        }));
    }

    void ShuffleCards(int numCards)
    {
        Card[] cards = cardsPool.GetComponentsInChildren<Card>();
        // 100 random swaps of anchored positions, not of child order. A swap of a card with itself
        // leaves it in place.
        for (int i = 0; i < 100; i++)
        {
            // Extracts two cards and exchanges them
            int i1 = Random.Range(0, numCards), i2 = Random.Range(0, numCards);
            Vector3 tmp = cards[i1].GetComponent<RectTransform>().anchoredPosition3D;
            cards[i1].GetComponent<RectTransform>().anchoredPosition3D = cards[i2].GetComponent<RectTransform>().anchoredPosition3D;
            cards[i2].GetComponent<RectTransform>().anchoredPosition3D = tmp;
        }
    }

    // Rivela la prima carta della griglia e quella con lo stesso indice
    void ShowTwoCards()
    {
        // Deactivate interaction with cards
        this.deactivate();

        StartCoroutine(WaitAndDo(0.50f, () =>
        {
            //sounds
            SoundManager.sharedInstance.PlayFromContainerSounds("rs_flipcard");

            // Cerco fra le carte nella griglia quella con lo stesso indice della prima
            Card[] cardsInTheGrid = cardsPool.GetComponentsInChildren<Card>();
            // The reveal works on sibling order, so it shows whichever card is first in the
            // hierarchy, together with its match.
            cardsInTheGrid[0].ShowCard(1);
            for (int i = 1; i < cardsInTheGrid.Length; i++)
            {
                // Matches index and kind, as CheckMove does, so only the card's real twin is shown.
                if (cardsInTheGrid[i].index == cardsInTheGrid[0].index && cardsInTheGrid[i].isSilver == cardsInTheGrid[0].isSilver && cardsInTheGrid[i].isGold == cardsInTheGrid[0].isGold)
                {
                    cardsInTheGrid[i].ShowCard(1);
                    break;
                }
            }
        }));
    }

    void ShowAllCards()
    {
        // Deactivate interaction with cards
        this.deactivate();

        StartCoroutine(WaitAndDo(0.50f, () =>
        {
            //sounds
            SoundManager.sharedInstance.PlayFromContainerSounds("rs_flipcard");

            Card[] cardsInTheGrid = cardsPool.GetComponentsInChildren<Card>();
            for (int i = 0; i < cardsInTheGrid.Length; i++)
            {
                cardsInTheGrid[i].ShowCard(3);
            }
        }));
    }

    /// <summary>
    /// Called after each card flip. The first flip is stored, and the second flip either clears the
    /// pair or turns both cards face down again.
    /// </summary>
    public void CheckMove(Card card)
    {
        // Attivo il gioco
        this.activate();

        // Non ho alcuna carta
        if (firstCard == null)
        {
            // Prima carta di una nuova coppia, dico quale è la prima carta
            firstCard = card;
        }
        else if (firstCard.index == card.index && firstCard.isSilver == card.isSilver && firstCard.isGold == card.isGold)
        {
            // Coppia!
            // Nascondo le due carte!
            card.FadeOut();
            firstCard.FadeOut();

            // Aumento il punteggio della partita
            this.RefreshScore(1);
            SoundManager.sharedInstance.PlayFromContainerSounds("right");

            //particles
            firstCardParticleEffect.transform.position = firstCard.transform.position;
            firstCardParticleEffect.Play();

            secondCardParticleEffect.transform.position = card.transform.position;
            secondCardParticleEffect.Play();

            if (firstCard.isSilver == true && card.isSilver == true)
            {
                this.ShowTwoCards();
            } else if ( firstCard.isGold == true && card.isGold == true)
            {
                this.ShowAllCards();
            }

            firstCard = null;

            Debug.Log(this.levels[MemoryEngine.actualLevel].GetCard() / 2 + " - " + this.score);
            // Score counts matched pairs, so the game is won when it reaches half the level's card
            // count: 3, 6 or 9.
            if (this.levels[MemoryEngine.actualLevel].GetCard() / 2 == this.score) {
                StartCoroutine(WaitAndDo(1.0f, () =>
                {
                    StartCoroutine(ActiveWinScreen());
                }));
            }
        }
        else
        {
            // Coppia sbagliata
            // Giro la seconda carta
            card.RotateToOrigin();
            // Giro la prima carta
            firstCard.RotateToOrigin();
            // Tolgo la prima carta che ho in memoria
            firstCard = null;
            //sound
            SoundManager.sharedInstance.PlayFromContainerSounds("wrong");
        }

    }

    private static Memory privateSharedIstance;
    public static Memory sharedIstance()
    {
        return privateSharedIstance;
    }

}
