/*
 * Builds the card collection screen at start. For each of the basic, silver and gold sets it
 * creates one card per slot under "Container", tilted alternately left and right. A slot the
 * player owns, marked by a PlayerPrefs value of 1, shows that card's sprite and gets a
 * CardsAnimator so it can be zoomed. Any other slot shows the card back and has no animator. The
 * container grows wider with each card, UISettings wires the Menu and level buttons, and
 * ResetCards is what CardsAnimator calls to shrink every zoomable card before zooming one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Collector : MonoBehaviour
{	
	/// <summary>
	/// Tilt in degrees: even slot indices get +3.5, odd ones -3.5.
	/// </summary>
	private const float cardRotation = 3.5f;

	/// <summary>
	/// Must carry an Image component, since every card's sprite is set through it.
	/// </summary>
	public GameObject prefabCard;

	GameObject container;
	GameObject levelsPanel;

	void Start()
	{
		// Must run first: it assigns container, which the loops below use.
		this.UISettings();

        //sounds
        SoundManager.sharedInstance.PlayFromContainerSounds("ws_carddisappear");

        // Key for slot i is "card_" + (i+1), so i = 0 reads "card_1"; an unset key reads as 0 and
        // shows the card back.
        for (int i=0;i<CardsManager.numBasicCards;i++)
		{
            // If we have the card with index i
            if(PlayerPrefs.GetInt("card_" + (i+1)) == 1)
			{
				GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                // Only owned cards get the animator, so only they respond to taps and to
                // ResetCards.
                card.AddComponent<CardsAnimator>();
				// The sprite path uses the same number as the PlayerPrefs key, so "card_3" loads
				// "Cards/basic-cards/card_3".
				card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/basic-cards/card_"+(i+1));
			}
			else
			{
				// Show a gray card
				GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/memory-cardback");
			}
			RectTransform rectContainer = container.GetComponent<RectTransform>();
			Vector2 sizeDelta = rectContainer.sizeDelta;
			// Each basic card adds 220 to the container width, so three basic cards add 660; the
			// silver and gold loops add 210 per card.
			sizeDelta.x += 220f;
			rectContainer.sizeDelta = sizeDelta;
		}

		for (int i=0;i<CardsManager.numSilverCards;i++)
		{
            // If we have the card with index i
            if (PlayerPrefs.GetInt("card_s" + (i + 1)) == 1)
			{
				GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                card.AddComponent<CardsAnimator>();
				card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/silver-cards/card_s"+(i+1));
			}
			else
			{
                // Show a gray card
                GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/memory-cardback");
            }
			RectTransform rectContainer = container.GetComponent<RectTransform>();
			Vector2 sizeDelta = rectContainer.sizeDelta;
			sizeDelta.x += 210f;
			rectContainer.sizeDelta = sizeDelta;
		}

		for (int i=0;i<CardsManager.numGoldCards;i++)
		{
            // If we have the card with index i
            if (PlayerPrefs.GetInt("card_g" + (i + 1)) == 1)
			{
				GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                card.AddComponent<CardsAnimator>();
				card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/gold-cards/card_g"+(i+1));
			}
			else
			{
                // Show a gray card
                GameObject card = Instantiate(prefabCard, container.transform);
                if (i % 2 == 0)
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, cardRotation);
                }
                else
                {
                    card.transform.eulerAngles = new Vector3(0f, 0f, -1.0f * cardRotation);
                }
                card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/memory-cardback");
            }
			RectTransform rectContainer = container.GetComponent<RectTransform>();
			Vector2 sizeDelta = rectContainer.sizeDelta;
			sizeDelta.x += 210f;
			rectContainer.sizeDelta = sizeDelta;
		}

		Vector3 containerPosition = container.transform.position;
		containerPosition.x = 9999999.00f;
		container.transform.position = containerPosition;

        // Track Reward
        mixpanel.Value mixpanelEventParams = new mixpanel.Value();
        // The source string comes from PlayerPrefs; if the key was never set, GetString returns
        // its default.
        mixpanelEventParams["Source"] = PlayerPrefs.GetString("Reward Opened Source");
        mixpanel.Mixpanel.Track("Reward Opened", mixpanelEventParams);
	}

	void Update()
	{
        // Android back button
        if( Input.GetKeyDown(KeyCode.Escape) )
        {
            // Stops every running tween before leaving, so no card tween keeps running while the
            // loading screen takes over.
            DOTween.KillAll();
            // The LoadingScreen prefab must hold a SceneLoader; its LoadScene coroutine runs on
            // this Collector.
            GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
            StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));
        }
	}

	public void ResetCards()
	{		
		// Only owned cards carry a CardsAnimator, so card backs are never touched here.
		CardsAnimator[] cards = container.GetComponentsInChildren<CardsAnimator>();
		foreach(CardsAnimator card in cards)
		{
			card.Reset();
		}
	}

	private void UISettings()
	{

        // Both lookups must happen while the objects are active, because Find cannot see inactive
        // ones and the panel is hidden at the end.
        this.levelsPanel = GameObject.Find("Levels");
		this.container = GameObject.Find("Container");
		// Same action as the back key in Update: stop tweens and load the Menu scene.
		GameObject.Find("Menu").GetComponent<ButtonHandler>().AddActionButton( () =>
        {
            DOTween.KillAll();
            GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
            StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));
        });
		foreach( ButtonHandler childButton in levelsPanel.GetComponentsInChildren<ButtonHandler>() )
		{
            if(childButton.name == "Level1")
            {
                childButton.AddActionButton( () =>
                {
                    // actualLevel is static on MemoryEngine, so the chosen index, 0 to 2, survives
                    // the load of the "Memory" scene.
                    MemoryEngine.actualLevel = 0;
                    SceneManager.LoadScene("Memory");
                });
            } else if(childButton.name == "Level2")
            {
                // Total unlocked cards over all three sets; for example 4 + 1 + 0 = 5 hides
                // Level2, and Level3 needs 9.
                int numberOfCards = PlayerPrefs.GetInt("basicCardsUnlocked") + PlayerPrefs.GetInt("silverCardsUnlocked") + PlayerPrefs.GetInt("goldCardsUnlocked");
                if (numberOfCards < 6)
                {
                    childButton.gameObject.SetActive(false);
                }
                // The click action is added even when the button is hidden.
                childButton.AddActionButton( () =>
                {
                    MemoryEngine.actualLevel = 1;
                    SceneManager.LoadScene("Memory");
                });
            } else if(childButton.name == "Level3")
            {
                int numberOfCards = PlayerPrefs.GetInt("basicCardsUnlocked") + PlayerPrefs.GetInt("silverCardsUnlocked") + PlayerPrefs.GetInt("goldCardsUnlocked");
                if (numberOfCards < 9)
                {
                    childButton.gameObject.SetActive(false);
                }
                childButton.AddActionButton( () =>
                {
                    MemoryEngine.actualLevel = 2;
                    SceneManager.LoadScene("Memory");
                });
            }
		}
        // The panel starts hidden.
        this.levelsPanel.SetActive(false);
	}
}
