/*
 * Runs the impkin feeding game on top of Engine. Start registers the singleton, advances the
 * background and support-character rotation, and through SkipComic starts the tutorial on first
 * play or ChooseModeAndPlay otherwise. PlayAgain builds the level table for the current mode and
 * calls SetLevel. SetLevel spawns the impkin the first time and resets it on later calls. Each
 * Strike, called when the impkin finishes eating, counts a goal; in TIME mode every two goals
 * advance the level up to the third, and the tutorial ends after its first strike. DestroyLevel
 * stops tweens, resets the cannon and fades the characters out.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ImpkinsGHungry : Engine {
    public GameObject impkinsPrefab;
    public GameObject[] supportChars;
    /// <summary>
    /// Static, so it keeps its value across scene loads; cleared after the tutorial's strike.
    /// </summary>
    [HideInInspector] public static bool isFirstTimePlay = true;
    [HideInInspector] public GameObject tutorialHand;
    [HideInInspector] public Impkins impkin;

    /// <summary>
    /// A missing timer or waitTime defaults to -1; the timer goes to LevelCountDown and the wait
    /// time to the impkin.
    /// </summary>
    private struct IGHLevel {
        private bool _isStatic;
        private int _timer;
        private int _waitTime;

        public IGHLevel(bool isStatic, int timer = -1, int waitTime = -1) {
            this._isStatic = isStatic;
            this._timer = timer;
            this._waitTime = waitTime;
        }

        public bool IsStatic() { return _isStatic; }
        public int GetTimer() { return _timer; }
        public int GetWaitTime() { return _waitTime; }
    }

    private IGHLevel[] levels;
    private const int numberOfLevelsTimeMode = 3;
    private const int numberOfGoalToNextLvl = 2;

    /// <summary>
    /// Static, so each new scene load advances the rotation instead of starting over.
    /// </summary>
    private static int backgroundIndex = 0;
    private static int supportCharIndex = 0;
    private RectTransform[] impkinsPosition;
    private int goalCounter = 0;

    private CannonScript lance;
    [HideInInspector] public IGH_Nella nella;
    [HideInInspector] public SkeletonAnimationManager supportChar;

    protected override void Start() {
        base.Start();
        // sharedIstance returns null until this assignment runs.
        privateSharedIstance = this;
        lance = GameObject.Find("IGH_Lance").GetComponent<CannonScript>();
        tutorialHand = GameObject.Find("TutorialHand");
        nella = GameObject.Find("IGH_nella").GetComponent<IGH_Nella>();

        // Input stays off until SetLevel or the tutorial sequence calls activate.
        deactivate();
        UpdateBackground();
        UpdateSupportChar();

        SkipComic();
    }

    protected override void DestroyLevel() {
        base.DestroyLevel();
        // Disable Impkins Logic
        deactivate();

        // Killing Impkins Tweens
        DOTween.Kill(impkin);
        // DOTween.Kill stops tweens whose target or id is the given object.
        DOTween.Kill(lance);

        // Reset Impkin Lance State
        lance.Reset();
        impkin.ResetAim();

        // Destroying Ice Cream Sample
        if (lance.ball) { Destroy(lance.ball); }

        if (Engine.actualGameMode != Engine.GameMode.TUTORIAL) {
            // Hide Nella
            nella.Fade(0, 0.3f);

            // Hide Nerk
            supportChar.Fade(0, 0.3f);

            // Ending Impkin
            impkin.Fade(0, 0.3f);
            // With endGame set, the impkin's next Move restores it in place instead of relocating
            // it.
            impkin.endGame = true;

            // Disable Impkin Cannon
            lance.gameObject.SetActive(false);
        }
    }

    protected override void PlayAgain() {
        base.PlayAgain();

        switch(Engine.actualGameMode) {
            case Engine.GameMode.TIME:
            // TIME mode: three 70 second levels, the first static, then moves every 9 and every 8
            // seconds.
            Engine.actualLevel = 0;
            goalCounter = 0;
            levels = new IGHLevel[numberOfLevelsTimeMode];
            levels[0] = new IGHLevel(true, 70, -1);
            levels[1] = new IGHLevel(false, 70, 9);
            levels[2] = new IGHLevel(false, 70, 8);
            break;
            case Engine.GameMode.RELAX:
            levels = new IGHLevel[1];
            // RELAX mode: a single level with moves every 9 seconds and a timer of -1.
            levels[0] = new IGHLevel(false, -1, 9);
            break;
            case Engine.GameMode.TUTORIAL:
            levels = new IGHLevel[1];
            // TUTORIAL mode: a static impkin with both timer and wait time at -1.
            levels[0] = new IGHLevel(true);
            break;
            default:
            // In other modes, levels keeps whatever array it held before.
            Debug.Log("[INFO] We are not operating on Impkins Get Hungry game mode!");
            break;
        }

        if (Engine.actualGameMode != Engine.GameMode.TUTORIAL) {
            // Show Nella
            nella.Fade(1, 0.2f);

            // Show Nerk
            supportChar.Fade(1, 0.2f);

            // Show Impkin Lance
            lance.gameObject.SetActive(true);
        }

        // Set Current Level
        SetLevel(levels[Engine.actualLevel]);

        // Start countdown timer
        if (!levelCountDownIsPlay) {
            // The countdown starts only if one is not already running, using the current level's
            // timer.
            corutineLevelCountDown = LevelCountDown(levels[Engine.actualLevel].GetTimer());
            StartCoroutine(corutineLevelCountDown);
        }
        RefreshScore(0);
    }

    protected override void SkipComic() {
        base.SkipComic();
        // First play goes straight into the tutorial mode instead of choosing a mode.
        if(ImpkinsGHungry.isFirstTimePlay) {
            Engine.actualGameMode = Engine.GameMode.TUTORIAL;
            PlayAgain();
        } else {
            ChooseModeAndPlay();
        }
    }

    private void UpdateBackground() {
        // Cycles 1, 2, 3, 1 and so on; starting from 0, the first load shows bg-1.
        backgroundIndex = (backgroundIndex == 3) ? 1 : (backgroundIndex + 1);
        GameObject.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Impkins/bg-" + backgroundIndex);
    }

    private void UpdateSupportChar() {
        GameObject scCopy = Instantiate(supportChars[supportCharIndex], GameObject.Find("CanvasGame").transform);
        // The clone gets the prefab's name, because animation names such as name + "_yes" are
        // built from it.
        scCopy.name = supportChars[supportCharIndex].name;

        supportChar = scCopy.GetComponent<SkeletonAnimationManager>();
        supportChar.OnCompleteCallBack(SupportCharOnCompleteCallback);

        // Cycles 0, 1, 2, 0, so supportChars needs at least three entries.
        supportCharIndex = (supportCharIndex == 2) ? 0 : (supportCharIndex + 1);
    }

    private void SupportCharOnCompleteCallback(TrackEntry entry) {
        // After a one-shot nope or yes animation, the character goes back to its looping idle.
        if(entry.animation.Name == (supportChar.name + "_nope") || entry.animation.Name == (supportChar.name + "_yes")) {
            supportChar.RunAnimation(supportChar.name + "_idle", true);
        }
    }

    private void SetLevel (IGHLevel nextLvl) {
        lance.Reset();

        // Spawn Impkin
        if (!impkin) {

            // Instantiating New Impkin
            impkin = Impkins.Create(impkinsPrefab, nextLvl.IsStatic(), nextLvl.GetWaitTime());

            // Once the first delay fires, the ice cream entry plays, the hand slides 1.5 s later,
            // and activate runs 1.5 s after that.
            if (Engine.actualGameMode == Engine.GameMode.TUTORIAL) {
                GameObject lanceTutorial = GameObject.Find("IGH_LanceTutorial");
                StartCoroutine(WaitAndDo(1.5f, () => {
                    lance.EntryIcecreamAnimation();
                    DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() => {
                        tutorialHand.GetComponent<TutorialHand>().StartSliding(new Vector3(-3.74f, -1.0f, 0.0f), 1.5f, 0.5f);
                    }).AppendInterval(1.5f).AppendCallback(() => {
                        activate();
                    });
                    StartCoroutine(WaitAndDo(1.5f, () => {
                        // Rotates the tutorial lance to 24 degrees on Z over 1.5 s, pauses 0.5 s,
                        // and repeats forever. The "lanceTutorial" id lets it be killed by id; on
                        // kill it resets the angle and hides the sprite.
                        DOTween.Sequence().Append(lanceTutorial.transform.DORotate(new Vector3(0.0f, 0.0f, 24.0f), 1.50f)).AppendInterval(0.5f).SetLoops(-1, LoopType.Restart).SetId("lanceTutorial").OnKill(() => {
                            lanceTutorial.transform.eulerAngles = Vector3.zero;
                            lanceTutorial.GetComponent<SpriteRenderer>().DOFade(0, 0);
                        });
                    }));
                }));
            } else {
                // A fade with duration 0 hides the tutorial lance immediately.
                GameObject.Find("IGH_LanceTutorial").GetComponent<SpriteRenderer>().DOFade(0, 0);
                lance.EntryIcecreamAnimation();
            }

            
        } else {

            // Setting Impkin Current Values For Level
            impkin.ImpkinReset();
            impkin.isStaticImp = nextLvl.IsStatic();
            impkin.waitTime = nextLvl.GetWaitTime();
            // Stopping all coroutines ends the old Life before a fresh one is stored in life.
            impkin.StopAllCoroutines();
            impkin.life = impkin.StartCoroutine (impkin.Life());
            // Clears the pause set by the impkin's collision, so Life can move it again.
            impkin.pause = false;

            // Impkin First Move
            impkin.Move(false);
        }

        // In the tutorial, activation is left to the timed sequence; with endGame set, input stays
        // off.
        if (Engine.actualGameMode != Engine.GameMode.TUTORIAL && !impkin.endGame) {
            activate();
        }
    }

    private void NextLvl () {
        // Stops at index 2, the last TIME level; other modes never advance.
        if (Engine.actualGameMode == Engine.GameMode.TIME && (Engine.actualLevel < numberOfLevelsTimeMode - 1)) { Engine.actualLevel++;}
    }

    public void RefreshScoreAndShowScoredPoints() {
        RefreshScore(1);
        ShowScoredPointsNearObject(impkin.transform.position, 1);
    }

    public void Strike() {
        lance.TurnOffTrajectoryPoints();

        // Increasing counter to next lvl
        goalCounter++;

        // The tutorial ends on its first strike and does not set up another level.
        if (Engine.actualGameMode == Engine.GameMode.TUTORIAL) {
            DestroyLevel();
            ImpkinsGHungry.isFirstTimePlay = false;
            tutorialHand.GetComponent<TutorialHand>().Reset();
            Destroy(tutorialHand);
            StartCoroutine(EndTutorial());
        } else {
            // Next Level
            if (goalCounter == numberOfGoalToNextLvl) {
                // For example, in TIME mode goals 2 and 4 move to levels 1 and 2, and later goals
                // keep level 2.
                NextLvl();
                goalCounter = 0;
            }
            // Runs on every strike, even without a level change, so the impkin is reset and moved
            // after each hit.
            SetLevel(levels[Engine.actualLevel]);
        }
    }

    public void PauseImpkin(bool pause) {
        impkin.pause = pause;
    }

    public void StartNopeAnim () {
        nella.NellaNopeAnim();
        supportChar.RunAnimation(supportChar.name + "_nope", false);
    }

    private static ImpkinsGHungry privateSharedIstance;

    public static ImpkinsGHungry sharedIstance () {
        return privateSharedIstance;
    }
}
