/*
 * Sets up a timed minigame on top of Engine. Start registers the shared instance, turns off
 * collisions between layers 0 and 8, places a copy of the nella prefab at the bottom-right screen
 * corner, and builds the level list for the game mode already set. SkipComic and PlayAgain both go
 * through SetLevel, which starts the level countdown from the current level's timer.
 */
using UnityEngine;

public class SomeoneIsTrapped : Engine
{
    /// <summary>
    /// The new keyword hides the inherited member of the same name. This field holds the prefab,
    /// and _nella holds the spawned copy.
    /// </summary>
    public new GameObject nella;
    public GameObject gork;
    public GameObject rock;
    public GameObject bush;
    public GameObject leafs;

    private GameObject _nella;
    private static SomeoneIsTrapped privateSharedIstance;
    [HideInInspector] public static bool isFirstTimePlay = true;

    SITLevel[] levels;
    private const int numbersOfLevelsTimeMode = 2;

    // Use this for initialization
    protected override void Start() {
        base.Start();
        privateSharedIstance = this;
        //Game Object Init
        Physics2D.IgnoreLayerCollision(0,8,true);
        _nella = Instantiate(nella, transform.parent);
        // Screen point (Screen.width, 0) is the bottom-right corner, and z 10 is the depth in
        // front of the camera.
        _nella.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10));

        // The level list is built once, here, from the mode already set when Start runs.
        switch (actualGameMode)
        {
            case GameMode.TIME:
                levels = new SITLevel[numbersOfLevelsTimeMode];

                levels[0] = new SITLevel(4, 40);
                levels[1] = new SITLevel(6, 40);
                break;
            case GameMode.RELAX:
                levels = new SITLevel[1];

                levels[0] = new SITLevel(4, -1);
                break;
            case GameMode.TUTORIAL:
                levels = new SITLevel[1];

                levels[0] = new SITLevel(2, -1);
                break;
            default:
                Debug.Log("[INFO] We are not operating on Someone Is Trapped game mode!");
                break;
        }

        SkipComic();
    }

    private void SetLevel(SITLevel nextLvl)
    {
        // The timer comes from the current level entry, and RELAX and TUTORIAL pass -1. The
        // coroutine is kept in corutineLevelCountDown.
        corutineLevelCountDown = LevelCountDown(levels[actualLevel].GetTimer());
        StartCoroutine(corutineLevelCountDown);
    }

    protected override void PlayAgain()
    {
        base.PlayAgain();
        SetLevel(levels[actualLevel]);
    }

    protected override void DestroyLevel()
    {
        base.DestroyLevel();
    }

    protected override void SkipComic()
    {
        base.SkipComic();
        SetLevel(levels[actualLevel]);
    }

    public static SomeoneIsTrapped sharedIstance()
    {
        return privateSharedIstance;
    }

    private struct SITLevel
    {
        private int _obstacles;
        private int _timer;
        /// <summary>
        /// The timer defaults to -1, the value the RELAX and TUTORIAL entries use.
        /// </summary>
        public SITLevel(int obstacles, int timer=-1)
        {
            _obstacles = obstacles;
            _timer = timer;
        }
        public int GetObstacles()
        {
            return _obstacles;
        }
        public int GetTimer()
        {
            return _timer;
        }
    }
}
