/*
 * Base for the memory game scene. Start finds the score text, win panel, characters and dark
 * panel, wires the Menu, Reward and PlayAgain buttons, and then hides the win screen pieces.
 * PlayAgain hides them again and zeroes the score, and subclasses override it to build a round.
 * RefreshScore keeps the score text current. ActiveWinScreen shows the panel, plays a jingle and
 * the win animations, and logs the win to Mixpanel. The static mode and level fields are set
 * before the scene loads and read by subclasses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MemoryEngine : InteractiveLayer
{
    // Mode
    public enum GameMode { TIME, RELAX, TUTORIAL };
    /// <summary>
    /// Static, so a value set before a scene load persists; it starts as TIME.
    /// </summary>
    [HideInInspector] static public GameMode actualGameMode = GameMode.TIME;

    /// <summary>
    /// Set by the level buttons before "Memory" loads; used as an index into the subclass's level
    /// table.
    /// </summary>
    [HideInInspector] static public int actualLevel;

    protected Text uiGameScore;

    protected GameObject panelMenu;
    protected GameObject garret;
    protected GameObject clod;

    /// <summary>
    /// Count of matched pairs, shown in uiGameScore.
    /// </summary>
    protected int score;

    protected IEnumerator corutineComicCountDown;
    protected IEnumerator corutineLevelCountDown;

    protected bool levelCountDownIsPlay = false;

    GameObject darkPanel;

    protected virtual void Start()
    {
        // Every Find here needs its object active at scene start; the objects are hidden only at
        // the end of Start.
        this.darkPanel = GameObject.Find("UIDarkPanel");

        this.uiGameScore = GameObject.Find("Score").GetComponent<Text>();

        this.panelMenu = GameObject.Find("PanelMenu");
        this.garret = GameObject.Find("rs-garret");
        this.clod = GameObject.Find("rs-clod");

        GameObject menu = GameObject.Find("Menu");
        GameObject reward = GameObject.Find("Reward");

        // Loads the Menu scene through the loading screen and tracks the click.
        menu.GetComponent<ButtonHandler>().AddActionButton( () =>
        {
            GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
            StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));

            // Track Map Clicked
            mixpanel.Value mixpanelEventParams = new mixpanel.Value();
            mixpanelEventParams["Game Title"] = "cards";
            mixpanelEventParams["Game Type"] = "memory";
            mixpanel.Mixpanel.Track("Map Clicked", mixpanelEventParams);
        });
        menu.GetComponent<ButtonHandler>().AddActionOnDownButton(() =>
        {
            //sounds
            SoundManager.sharedInstance.PlayFromContainerSounds("button_home");
        });

        // Waits 0.2 seconds through WaitAndDo, then loads the collector scene.
        reward.GetComponent<ButtonHandler>().AddActionButton( () =>
        {
            StartCoroutine(this.WaitAndDo(0.20f, () =>
            {
                SceneManager.LoadScene("MemoryCollector");
            }));
        });
        reward.GetComponent<ButtonHandler>().AddActionOnDownButton(() =>
        {
            //sounds
            SoundManager.sharedInstance.PlayFromContainerSounds("button_home");
        });

        foreach (ButtonHandler childButton in panelMenu.GetComponentsInChildren<ButtonHandler>())
        {
            // Only a child named exactly "PlayAgain" gets these actions; PlayAgain is virtual, so
            // a subclass's override runs.
            if (childButton.name == "PlayAgain")
            {
                childButton.AddActionButton( () =>
                {
                    // Track Play Again Clicked
                    mixpanel.Value mixpanelEventParams = new mixpanel.Value();
                    mixpanelEventParams["Game Title"] = "cards";
                    mixpanel.Mixpanel.Track("Play Again Clicked", mixpanelEventParams);

                    PlayAgain();
                });
                childButton.AddActionOnDownButton(() =>
                {
                    //sounds
                    SoundManager.sharedInstance.PlayFromContainerSounds("button_rs02");
                });
            }
        }

        this.panelMenu.SetActive(false);
        this.garret.SetActive(false);
        this.clod.SetActive(false);

        this.darkPanel.SetActive(false);
    }

    protected virtual void Update()
    {
        // Android back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
            // The back key here returns to "MemoryCollector", not to the Menu.
            StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("MemoryCollector"));
        }
    }

    /// <summary>
    /// Start must have run first, since this uses the references it found.
    /// </summary>
    protected virtual void PlayAgain()
    {
        this.panelMenu.SetActive(false);
        this.garret.SetActive(false);
        this.clod.SetActive(false);

        this.darkPanel.SetActive(false);

        this.RefreshScore(0);
    }

    protected virtual void DestroyLevel()
    {
    }

    protected void RefreshScore(int scoreToAdd)
    {
        // A positive value adds to the score and plays a sound; zero or a negative value sets it
        // to 0, so RefreshScore(-2) gives 0 rather than subtracting.
        if (scoreToAdd > 0)
        {
            this.score += scoreToAdd;

            SoundManager.sharedInstance.PlayFromContainerSounds("ws_gainpoints", false);
        } else
        {
            this.score = 0;
        }


        // The text updates in both branches.
        this.uiGameScore.text = this.score.ToString();
    }

    /// <summary>
    /// Must be started with StartCoroutine; it waits the given seconds of scaled game time, then
    /// runs the action once.
    /// </summary>
    protected IEnumerator WaitAndDo(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    protected IEnumerator ActiveWinScreen()
    {
        this.darkPanel.SetActive(true);

        this.panelMenu.SetActive(true);
        this.garret.SetActive(true);
        this.clod.SetActive(true);

        // jingle
        SoundManager.sharedInstance.PlayJingle("ws_music");

        this.garret.GetComponent<SkeletonAnimationManager>().RunAnimation("", false);
        this.clod.GetComponent<SkeletonAnimationManager>().RunAnimation("", false);

        this.garret.GetComponent<SkeletonAnimationManager>().RunAnimation("garret_win", false);
        this.clod.GetComponent<SkeletonAnimationManager>().RunAnimation("clod_win", false);

        // Track Win Memory
        mixpanel.Value args = new mixpanel.Value();
        args["Game Title"] = "cards";
        args["Game Type"] = "memory";
        mixpanel.Mixpanel.Track("Win Screen", args);

        // Everything above runs during StartCoroutine's first step; this single yield makes the
        // method a valid iterator.
        yield return null;
    }
}
