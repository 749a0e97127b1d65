/*
 * Shows or hides the level selection panel together with its background. Awake finds both objects
 * before Start hides the background, so the later calls hold valid references. With fewer than 6
 * unlocked cards in total, ActivateUI skips the selection and loads "Memory" at level 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Deck : MonoBehaviour
{
    GameObject levelsPanel;
    GameObject buttonExit;
    GameObject backgroundLayer;

    void Awake()
    {
        this.levelsPanel = GameObject.Find("Levels");
        this.backgroundLayer = GameObject.Find("BackgroundLayer");
    }

    void Start()
    {
        this.backgroundLayer.SetActive(false);
    }

    public void ActivateUI()
    {
        int numberOfCards = PlayerPrefs.GetInt("basicCardsUnlocked") + PlayerPrefs.GetInt("silverCardsUnlocked") + PlayerPrefs.GetInt("goldCardsUnlocked");
        if (numberOfCards >= 6)
        {
            this.backgroundLayer.SetActive(true);
            this.levelsPanel.SetActive(true);
        }
        else {
            // If we don't have enough cards we go directly to the level for tutorial
            MemoryEngine.actualLevel = 0;
            SceneManager.LoadScene("Memory");
        }
    }

	public void DeactivateUI()
	{
        this.backgroundLayer.SetActive(false);
        this.levelsPanel.SetActive(false);
	}
}
