/*
 * Runs the plant-watering minigame on top of Engine: it spawns pots from a prefab at anchor
 * positions read from the scene, copies each level's grow and lifetime values into Plant, counts
 * scored waterings and clears the board with smoke. Start caches scene objects, registers the
 * static shared instance that the watering can queries, and goes through SkipComic, which plays
 * the tutorial on the first run and otherwise lets the player choose a mode. PlayAgain builds the
 * level table for that mode; Score advances time-mode levels every five goals and steps the
 * tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class WillowNeedsSupport : Engine
{
    // Plant/vegetable prefab
    public GameObject plantPrefab;
    [HideInInspector]
    public static bool isFirstTimePlay = true;

    public enum TutorialStep
    {
        DRAG, POTION, SECOND_DRAG
    }
    [HideInInspector]
    public TutorialStep tutorialStep = TutorialStep.DRAG;
    
    /// <summary>
    /// Per-level settings: pot count, the countdown given to LevelCountDown (-1 in the relax and
    /// tutorial tables), and the grow and vegetable lifetime copied into Plant.
    /// </summary>
    private struct WNSLevel
    {
        private int _plant;
        // in second
        private int _timer;
        // in second, time to grow
        private float _plantGrowTime;
        // in second, times that a vegetable stands on the screen
        private float _vegLifeTime;
        public WNSLevel(int plant, int timer, float plantGrowTime, float vegLifeTime)
        {
            this._plant = plant;
            this._timer = timer;
            this._plantGrowTime = plantGrowTime;
            this._vegLifeTime = vegLifeTime;
        }
        
        public int GetPlant()
        {
            return _plant;
        }
        public int GetTimer()
        {
            return _timer;
        }
        public float GetPlantGrowTime()
        {
            return _plantGrowTime;
        }
        public float GetVegLifeTime()
        {
            return _vegLifeTime;
        }

    }

    private WNSLevel[] levels;
    
    /// <summary>
    /// Length of the time-mode table; Score stops advancing once actualLevel reaches the last
    /// index, 3.
    /// </summary>
    private const int numberOfLevelsTimeMode = 4;
    private const int numberOfGoalToNextLvl = 5;

    /// <summary>
    /// Static so the rotation carries over to the next instance; UpdateBackground moves it 1, 2, 3,
    /// 1, and so on.
    /// </summary>
    private static int backgroundIndex = 0;


    private GameObject plantsPool;
    private Vector3[] plantsPosition;
    private int goalCounter;

    // Willow Needs Support IP
    private WNS_Willow willow;
    private WNS_Nella nella;
    
    // watering-can IP button
    private GameObject potion;
    [HideInInspector]
    public GameObject tutorialHand;
    [HideInInspector]
    public GameObject tutorialCurrentPlant;

    private static WillowNeedsSupport privateSharedIstance;

    protected override void Start()
    {
        base.Start();
        nella = GameObject.Find("wns-nella").GetComponent<WNS_Nella>();
        willow = GameObject.Find("wns-willow").GetComponent<WNS_Willow>();
        privateSharedIstance = this;

        plantsPool = GameObject.Find("Plants pool");
        // The array starts with the Plants object's own RectTransform, which is why pots are
        // placed at index i + 1 further down.
        RectTransform[] plantTranforms = GameObject.Find("Plants").GetComponentsInChildren<RectTransform>();
        plantsPosition = new Vector3[plantTranforms.Length];
        for(int i = 0; i < plantTranforms.Length; i++){
            plantsPosition[i] = plantTranforms[i].position;
        }

        potion = GameObject.Find("Watering-can");
        if(actualGameMode != GameMode.TUTORIAL){
            var sprite = potion.GetComponent<SpriteRenderer>();
            var col = sprite.color;
            sprite.color = new Color(col.r, col.g, 1);
        }

        tutorialHand = GameObject.Find("TutorialHand");

        UpdateBackground();
        // Moves from the default DRAG to POTION before any step runs.
        tutorialStep++;

        // needed to avoid good/bad sprite on the screen change
        deactivate();

        // call this method to have the tutorial
        SkipComic();
    }
    private void UpdateBackground(){
        
        // Example: 0 on first load becomes 1, then 2 and 3, and the next call wraps 3 back to 1,
        // so bg-0 is never requested.
        if(backgroundIndex == 3)
            backgroundIndex = 1;
        else
            backgroundIndex++;
        
        GameObject.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Willow/bg-" + backgroundIndex);
    }

    private void SmokeAnimation(Vector3 position){
        GameObject smoke = Instantiate(Resources.Load("Smoke", typeof(GameObject)), position, Quaternion.identity) as GameObject;
        smoke.GetComponent<Animator>().speed = 2;
    }

    /// <summary>
    /// DRAG places one pot at the first anchor at once, POTION plays smoke and spawns the pot 0.2 s
    /// later, SECOND_DRAG adds nothing.
    /// </summary>
    private void RunTutorial(WNSLevel level)
    {
        deactivate();
        switch(tutorialStep){
            case TutorialStep.DRAG: {
                tutorialCurrentPlant = Instantiate(plantPrefab, plantsPool.transform);
                tutorialCurrentPlant.transform.position = plantsPosition[1];
                tutorialCurrentPlant.transform.localScale = Vector3.one;
                break;
            }
            case TutorialStep.POTION: {
                // make appear the pot
                this.SmokeAnimation(plantsPosition[1]);
                SoundManager.sharedInstance.PlayFromContainerSounds("something_disappear", false);
                StartCoroutine(WaitAndDo(0.2f, () => {
                        tutorialCurrentPlant = Instantiate(plantPrefab, plantsPool.transform);
                        tutorialCurrentPlant.transform.position = plantsPosition[1];
                        tutorialCurrentPlant.transform.localScale = Vector3.one;
                    }));
                
                break;
            }
            case TutorialStep.SECOND_DRAG: {
                break;
            }
        }
    }

    /// <summary>
    /// Adds pots only from the current level's count up to the new one, e.g. 3 to 5 adds pots at
    /// plantsPosition[4] and [5]; levels[actualLevel] must still be the old level during the loop,
    /// so the increment comes last.
    /// </summary>
    private void NextLvl(WNSLevel nextLvl)
    {
        goalCounter = 0;
       
        Debug.Log("actualLevel: " + actualLevel);

        Plant.growTime = nextLvl.GetPlantGrowTime();
        Plant.vegLifeTime = nextLvl.GetVegLifeTime();

        SoundManager.sharedInstance.PlayFromContainerSounds("something_disappear", false);
        for(int i = levels[actualLevel].GetPlant(); i < nextLvl.GetPlant(); i++){
            var go = Instantiate(plantPrefab, plantsPool.transform);
            go.transform.position = plantsPosition[i + 1];
            go.transform.localScale = Vector3.one;
            go.GetComponent<SpriteRenderer>().enabled = false;
            this.SmokeAnimation(plantsPosition[i + 1]);
            // Each pot stays hidden while its smoke plays for 0.2 s, and its plant reloads 0.3 s
            // after it appears.
            StartCoroutine(WaitAndDo(0.2f, () => {
                go.GetComponent<SpriteRenderer>().enabled = true;
                StartCoroutine(WaitAndDo(0.3f, () => {
                    go.GetComponentInChildren<Plant>().ReloadPlant();
                }));
            }));
        }

        actualLevel++;
    }

    /// <summary>
    /// Fills an empty board: starts the countdown, applies the level's plant timings and spawns
    /// every pot with the same smoke-then-show sequence as NextLvl but a 1.5 s wait before the
    /// plant reloads, then zeroes the score.
    /// </summary>
    private IEnumerator SetLevel(WNSLevel nextLvl)
    {
        StartCoroutine(LevelCountDown(nextLvl.GetTimer()));
        Plant.growTime = nextLvl.GetPlantGrowTime();
        Plant.vegLifeTime = nextLvl.GetVegLifeTime();

        GameObject[] pots = new GameObject[nextLvl.GetPlant()];
        SoundManager.sharedInstance.PlayFromContainerSounds("something_disappear", false);
        for(int i = 0; i < nextLvl.GetPlant(); i++){
            var go = Instantiate(plantPrefab, plantsPool.transform);
            go.transform.position = plantsPosition[i + 1];
            go.transform.localScale = Vector3.one;
            go.GetComponent<SpriteRenderer>().enabled = false;
            pots[i] = go;
            this.SmokeAnimation(plantsPosition[i + 1]);
            StartCoroutine(WaitAndDo(0.2f, () => {
                go.GetComponent<SpriteRenderer>().enabled = true;
                StartCoroutine(WaitAndDo(1.5f, () => {
                    go.GetComponentInChildren<Plant>().ReloadPlant();
                }));
            }));
        }
        RefreshScore(0);

        yield return null;
    }

    /// <summary>
    /// Start leaves the tutorial at POTION, so the first tutorial score moves to SECOND_DRAG and
    /// the next one waits 1.8 s, clears the board, marks the tutorial as seen and runs EndTutorial.
    /// </summary>
    private void CheckTutorial(){
        if(actualGameMode == GameMode.TUTORIAL){
            if(tutorialStep == TutorialStep.SECOND_DRAG){
                deactivate();
                StartCoroutine(WaitAndDo(1.8f, () => {
                    DestroyLevel();
                    isFirstTimePlay = false;
                    StartCoroutine(EndTutorial());
				}));
                
            }else{
                tutorialStep++;
                RunTutorial(levels[0]);
            }
        }
    }

    /// <summary>
    /// Sends the can home, stops this object's coroutines such as the countdown and delayed spawns,
    /// removes pots and loose vegetables, and outside the tutorial fades the characters, can, box
    /// and shield out.
    /// </summary>
    protected override void DestroyLevel()
    {
        base.DestroyLevel();
        potion.GetComponent<WateringCan>().ResetPosition();
        StopAllCoroutines();
        SoundManager.sharedInstance.PlayFromContainerSounds("something_disappear", false);

        foreach(Plant plnt in plantsPool.GetComponentsInChildren<Plant>()){
            // The smoke reads the plant's position after Destroy is called, which still works
            // because Unity destroys objects at the end of the frame.
            if(plnt.transform.parent.name.Contains("Pot")){
                Destroy(plnt.transform.parent.gameObject);
                this.SmokeAnimation(plnt.transform.position);
            }
        }

        foreach(Vegetable veg in plantsPool.GetComponentsInChildren<Vegetable>()){
            Destroy(veg.gameObject);
        }

        if(actualGameMode != GameMode.TUTORIAL){
            nella.FadeOut(0.3f);
            willow.FadeOut(0.3f);
            GameObject.Find("Watering-can").GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
            GameObject.Find("wns-box").GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
            GameObject shield = GameObject.Find("wns-shield");

            shield.GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
            // Index 1 is the shield's first child renderer; index 0 is the shield's own.
            shield.GetComponentsInChildren<SpriteRenderer>()[1].DOFade(0, 0.3f);
        }
    }

    /// <summary>
    /// Rebuilds the level table for actualGameMode; the tutorial only runs its current step, while
    /// the other modes start the level at actualLevel, fade the scene pieces in and call activate.
    /// </summary>
    protected override void PlayAgain()
    {
        base.PlayAgain();
        switch(actualGameMode){
            case GameMode.TIME: {
                actualLevel = 0;
                RefreshScore(0);
                goalCounter = 0;
                levels = new WNSLevel[numberOfLevelsTimeMode];
                // Time mode keeps a 70 s timer, grows from 3 to 5 pots on the third level and cuts
                // vegetable life from 20 s to 1.6 s.
                levels[0] = new WNSLevel(3, 70, 8.0f, 20);
                levels[1] = new WNSLevel(3, 70, 8.0f, 3);
                levels[2] = new WNSLevel(5, 70, 7.0f, 2);
                levels[3] = new WNSLevel(5, 70, 7.0f, 1.6f);
                break;
            }
            case GameMode.RELAX: {
                levels = new WNSLevel[1];
                levels[0] = new WNSLevel(5, -1, 6.0f, 4);
                break;
            }
            case GameMode.TUTORIAL: {
                levels = new WNSLevel[1];
                levels[0] = new WNSLevel(1, -1, 6.0f, 1.5f);
                break;
            }
            default:
                Debug.Log("[INFO] We are not operating on Willow Needs Support game mode!");
                break;
        }
        if(actualGameMode == GameMode.TUTORIAL)
            RunTutorial(levels[actualLevel]);
        else{
            StartCoroutine(SetLevel(levels[actualLevel]));

            nella.FadeIn(0.2f);
            willow.FadeIn(0.2f);
            GameObject.Find("Watering-can").GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
            GameObject.Find("wns-box").GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
            GameObject shield = GameObject.Find("wns-shield");

            shield.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
            shield.GetComponentsInChildren<SpriteRenderer>()[1].DOFade(1, 0.2f);
            
            activate();
        }
    }

    /// <summary>
    /// While isFirstTimePlay is still set, the tutorial is forced; CheckTutorial clears it when the
    /// tutorial ends.
    /// </summary>
    protected override void SkipComic()
    {
        base.SkipComic();

        if(isFirstTimePlay){
            actualGameMode = GameMode.TUTORIAL;
            PlayAgain();
        }
        else
            ChooseModeAndPlay();
    }

    /// <summary>
    /// In time mode the fifth goal on any level but the last calls NextLvl, which resets the
    /// counter: at actualLevel 2, goal 5 loads level 3, where goals only add score.
    /// </summary>
    public void Score(GameObject shield)
    {
        RefreshScore(1);
        ShowScoredPointsNearObject(shield.transform.position, 1);
        nella.NellaYesAnim();
        willow.WillowYesAnim();
        goalCounter++;
        if(actualGameMode == GameMode.TIME){
            if(actualLevel < numberOfLevelsTimeMode - 1){
                if(goalCounter == numberOfGoalToNextLvl)
                    NextLvl(levels[actualLevel + 1]);
            }
        }
        CheckTutorial();
    }

    public static WillowNeedsSupport sharedIstance()
    {
        return privateSharedIstance;
    }
}
