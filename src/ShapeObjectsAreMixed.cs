/*
 * Runs a shape-matching minigame. Shapes spawn near the top left onto a slope whose
 * SurfaceEffector2D speed comes from the level, and a shape scores when CheckMove finds it
 * overlapping a goal with the same index. Start caches scene objects and calls SkipComic, which
 * runs a one-shape tutorial the first time and otherwise calls ChooseModeAndPlay. PlayAgain builds
 * the mode's level table and starts the spawner, goals and countdown. A match replaces the used
 * goal after two seconds and, in TIME mode, advances a level every three matches. DestroyLevel
 * stops coroutines and fades out shapes and goals.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShapeObjectsAreMixed : Engine
{
    public GameObject[] shapes;
    public GameObject[] shapesMono;
    public GameObject[] goals;
    /// <summary>
    /// _goals holds the live goal instances. goals holds the prefabs, and goals[i] is tagged with
    /// index i, the same index given to shapes[i] and shapesMono[i].
    /// </summary>
    private GameObject[] _goals;
    private GameObject shapesPool;
    private SurfaceEffector2D surface;
    private int goalCounter = 0;
    private Bigor bigor;
    private SOAM_Nella nella;
    [HideInInspector] public GameObject tutorialHand;
    private List<Vector3> waypoints = new List<Vector3>();
    private IEnumerator coroutineShapeSpowner;
    /// <summary>
    /// Set in Start and returned by sharedIstance. It is static, so it refers to the most recently
    /// started instance.
    /// </summary>
    private static ShapeObjectsAreMixed privateSharedIstance;
    /// <summary>
    /// Static, so it keeps its value across scene reloads. It is cleared when the tutorial match
    /// completes, after which SkipComic goes to mode choice.
    /// </summary>
    [HideInInspector] public static bool isFirstTimePlay = true;
    private const int numberOfLevelsTimeMode = 4;
    private const int numberOfGoalToNextLvl = 3;
    /// <summary>
    /// Static, so each Start moves on to the next background.
    /// </summary>
    private static int backGroundIndex = 0;

    SOAMLevel[] levels;

    protected override void Start()
    {
        base.Start();
        privateSharedIstance = this;
        // Lookups are by name. If any of the named objects is missing, the GetComponent call on
        // the null result throws.
        shapesPool = GameObject.Find("ShapePool");
        bigor = GameObject.Find("Bigor").GetComponent<Bigor>();
        nella = GameObject.Find("NellaSOAM").GetComponent<SOAM_Nella>();
        tutorialHand = GameObject.Find("TutorialHand");
        surface = GameObject.Find("Slope Back").GetComponent<SurfaceEffector2D>();
        UpdateBackground();
        // Deactivate runs before SkipComic. The tutorial calls activate only after its hint
        // starts, and SetLevel calls it at the end.
        deactivate();
        SkipComic();
    }

    void UpdateBackground(){
	// The index cycles 0, 1, 2, 3, 1, 2, 3, and so on. Index 0 exists only before the first call,
	// so only the bg-1 to bg-3 folders are loaded.
	if(backGroundIndex == 3){
		backGroundIndex = 1;
	}else{
		backGroundIndex++;
	}
	GameObject.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Shapes/bg-"+backGroundIndex+"/background");
	GameObject.Find("Slope Front").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Shapes/bg-"+backGroundIndex+"/slope");
	GameObject.Find("Rock").GetComponent<Image>().sprite = Resources.Load<Sprite>("Shapes/bg-"+backGroundIndex+"/rock");
    }

    #region Tutorial
    void RunTutorial(SOAMLevel nextLvl)
    {

        SetGoal(nextLvl.GetShape(), nextLvl.GetGoal());
        surface.speed = nextLvl.GetSurfaceVelocity();
        // 10% of the screen width left of the left edge, at the top, 10 units deep. For example,
        // on a 1000-pixel-wide screen x is -100.
        var spawnPosition = new Vector3(-Screen.width * 0.1f, Screen.height, 10f);
        spawnPosition = Camera.main.ScreenToWorldPoint(spawnPosition);
        var shapeObject = Instantiate(shapes[0], shapesPool.transform);
        shapeObject.transform.position = spawnPosition;
        // Index 0 matches the goal, because the tutorial level has one shape kind, so SetGoal's
        // Random.Range(0, 1) can only give 0.
        shapeObject.GetComponent<Shape>().index = 0;
        StartCoroutine(TutorialCoroutine(shapeObject));
    }

    IEnumerator TutorialCoroutine(GameObject shape)
    {
        // The shape travels on the slope for 3.5 s and is then made Static so it stays still while
        // the hand shows the move to the first goal.
        yield return new WaitForSeconds(3.5f);
        shape.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        yield return new WaitForSeconds(0.5f);
        tutorialHand.transform.position = shape.transform.position;
        tutorialHand.GetComponent<TutorialHand>().StartSliding(_goals[0].transform.position);
        yield return new WaitForSeconds(0.2f);
        activate();
    }
    #endregion

    #region Level Control
    private void SetLevel(SOAMLevel nextLvl)
    {
        // The handle is kept so DestroyLevel can stop this spawner. The countdown's handle is not
        // kept, and it ends through StopAllCoroutines.
        coroutineShapeSpowner = ShapeSpawner(nextLvl.GetShape());
        StartCoroutine(coroutineShapeSpowner);
        SetGoal(nextLvl.GetShape(), nextLvl.GetGoal());
        StartCoroutine(LevelCountDown(nextLvl.GetTimer()));
        surface.speed = nextLvl.GetSurfaceVelocity();
        RefreshScore(0);
		activate();
    
    }

    private void SetGoalPositions()
    {

        // At most two goals are positioned, at Goal1Transform and Goal2Transform.
        if(_goals.Length == 1)
        {
            _goals[0].transform.position = GameObject.Find("Goal1Transform").transform.position;
        }
        else
        {
            _goals[0].transform.position = GameObject.Find("Goal1Transform").transform.position;
            _goals[1].transform.position = GameObject.Find("Goal2Transform").transform.position;
        }
            
    }

    private void SetGoal(int maxRangeGoal, int numGoal)
    {
        // Each goal gets its own random index, so two goals can share one.
        _goals = new GameObject[numGoal];

        for (int i = 0; i < numGoal; i++)
        {
            var rnd = UnityEngine.Random.Range(0, maxRangeGoal);
            _goals[i] = Instantiate(goals[rnd],transform.parent);
            var goal = _goals[i].GetComponent<Goal>();
            goal.index = rnd;
            goal.GoalFadeIn();
        }
        SetGoalPositions();
    }

    private void SetGoal(int index)
    {
        int rnd;
        bool indexTaken;
        // Redraws until no current goal, including the one being replaced, holds the index, so the
        // replacement shows a new shape. This needs more shape kinds than goals.
        do
        {
            indexTaken = false;
            rnd = UnityEngine.Random.Range(0, levels[actualLevel].GetShape());
            for (int i = 0; i < _goals.Length; i++)
            {
                var goalObject = _goals[i].GetComponent<Goal>();
                if (goalObject.index == rnd)
                {
                    indexTaken = true;
                }
            }

        } while (indexTaken);
        // The position is read before Destroy so the new goal appears where the old one stood.
        var tempPosition = _goals[index].transform.position;
        Destroy(_goals[index]);
        _goals[index] = Instantiate(goals[rnd], transform.parent);
        _goals[index].transform.position = tempPosition;
        var goal = _goals[index].GetComponent<Goal>();
        goal.index = rnd;
        goal.GoalFadeIn();
    }

    IEnumerator ShapeSpawner(int maxRangeShape)
    {
        // Computed once: 7.5% of the screen width left of the edge, at 80% of the height.
        var spawnPosition = new Vector3(-Screen.width*0.075f, Screen.height*0.8f, 10f);
        spawnPosition = Camera.main.ScreenToWorldPoint(spawnPosition);
        int previousShape = -1; //If this goes unchanged it means it's the first time on loop
        while (true)
        {
            var randomShape = GetRandomIndexForShape();
            // A repeat of the previous shape is bumped to the next index, wrapping to 0. For
            // example, with 3 kinds a repeat of 2 becomes 0.
            if(previousShape == randomShape)
            {
                randomShape++;
                if(randomShape >= maxRangeShape)
                {
                    randomShape = 0;
                }
            }
            previousShape = randomShape;
            GameObject shape;
            if(!levels[actualLevel].GetShapeIsCromo())
            {
                shape = Instantiate(shapes[randomShape], shapesPool.transform);
            }
            else
            {
                shape = Instantiate(shapesMono[randomShape], shapesPool.transform);
            }
            shape.transform.position = spawnPosition;
            shape.GetComponent<Shape>().index = randomShape;
            // The current level is read on every pass, so after NextLvl the spawn interval and the
            // choice of the mono set follow the new level without a restart.
            yield return new WaitForSeconds(levels[actualLevel].GetSpawnShapeTime());
        }
    }

    private void SetWaypoints()
    {
        var from = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height*0.8f, 0));
        waypoints.Add(from);
        while (Vector2.Distance(from, new Vector2(0, 0)) > 0.5f)
        {
            var direction = new Vector2(0, 0) - from;
            direction.Normalize();
            direction *= 0.5f;
            direction +=  from;
            waypoints.Add(direction);
            from = direction;
        }
        var to = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*1.1f, Screen.height*0.5f, 0));
        while (Vector2.Distance(from, to) > 0.5f)
        {
            var direction = to - from;
            direction.Normalize();
            direction *= 0.5f;
            direction += from;
            waypoints.Add(direction);
            from = direction; 
        }

        Debug.Log(waypoints.Count);
    }

    private void CheckTutorial()
    {
        if (actualGameMode == GameMode.TUTORIAL)
        {
            // After 1.8 s the level is torn down and the tutorial flag cleared. EndTutorial starts
            // 0.2 s later.
            StartCoroutine(WaitAndDo(1.8f, () =>
            {
                DestroyLevel();
                isFirstTimePlay = false;
                StartCoroutine(WaitAndDo(0.2f, () =>
                {
                    StartCoroutine(EndTutorial());
                }));
            }));
        }
    }

    private void NextLvl(SOAMLevel nextLvl)
    {
        goalCounter = 0;
        surface.speed = nextLvl.GetSurfaceVelocity();
        // Handles the step from one goal to two. The existing goal is kept as _goals[0], and a
        // second one is added with a random index that may equal the first.
        if (nextLvl.GetGoal() > 1 && levels[actualLevel].GetGoal() < 2)
        {
            var tempGoal = _goals[0];
            _goals = new GameObject[nextLvl.GetGoal()];
            _goals[0] = tempGoal;
            var rnd = UnityEngine.Random.Range(0, nextLvl.GetShape());
            _goals[1] = Instantiate(goals[rnd], transform.parent);
            var goal = _goals[1].GetComponent<Goal>();
            goal.index = rnd;
            goal.GoalFadeIn();
        }
        SetGoalPositions();
        // Raised last, so the goal check above still compares against the level being left.
        actualLevel += 1;
    }
    #endregion

    #region System Methods
    protected override void DestroyLevel()
    {
        base.DestroyLevel();
        // No spawner is started in TUTORIAL, so the handle is stopped only in the other modes.
        // StopAllCoroutines below also ends the countdown and any pending WaitAndDo calls.
        if (actualGameMode != GameMode.TUTORIAL)
            StopCoroutine(coroutineShapeSpowner);
        //destroy all shapes created
        StopAllCoroutines();
        var shapes = shapesPool.GetComponentsInChildren<Shape>();
        foreach (var shape in shapes)
        {
            shape.DissolveShape();
        }
        for (int i = 0; i < _goals.Length; i++)
        {
            if (_goals[i] != null)
            {
                _goals[i].GetComponent<Goal>().GoalFadeOut();
                // Copied so each closure captures its own index. A lambda capturing i would read
                // its final value. These coroutines start after StopAllCoroutines, so the delayed
                // Destroy calls still run.
                int tempI = i;
                StartCoroutine(WaitAndDo(.5f, () =>
                {
                    Destroy(_goals[tempI]);
                }));
            }
        }
        if (actualGameMode != GameMode.TUTORIAL)
        {
			bigor.Fade(0, .3f);
			nella.Fade(0, .3f);
		}
    }

    protected override void PlayAgain()
    {
        base.PlayAgain();
        switch (actualGameMode)
        {
            case GameMode.TIME:
                actualLevel = 0;
                goalCounter = 0;
                // TIME mode has four 70-second levels with 3, 4, 6 and 6 shape kinds and 1, 1, 2
                // and 2 goals. The slope speeds up and spawns come faster from level to level, and
                // the last level uses the mono shapes.
                levels = new SOAMLevel[numberOfLevelsTimeMode];

                levels[0] = new SOAMLevel(3, 70, 1, 2.2f, 1.3f, false);
                levels[1] = new SOAMLevel(4, 70, 1, 2.4f, 1.2f, false);
                levels[2] = new SOAMLevel(6, 70, 2, 2.6f, 1.2f);
                levels[3] = new SOAMLevel(6, 70, 2, 3f, 1.1f, true);
                break;
            case GameMode.RELAX:
                levels = new SOAMLevel[1];

                levels[0] = new SOAMLevel(4, -1, 2, 2f, 1.6f);
                break;
            case GameMode.TUTORIAL:
                levels = new SOAMLevel[1];

                levels[0] = new SOAMLevel(1, -1, 1, 3f, 1.6f, false);
                break;
            default:
                Debug.Log("[INFO] We are not operating on Shape Objects Are Mixed game mode!");
                break;
        }

        if (actualGameMode == GameMode.TUTORIAL)
        {
            // The tutorial skips SetLevel, so no spawner or countdown runs, and RunTutorial spawns
            // its single shape itself.
            RunTutorial(levels[actualLevel]);
        }
        else
        {
			bigor.Fade(1, .2f);
			nella.Fade(1, .2f);
			SetLevel(levels[actualLevel]);
		}
    }

    protected override void SkipComic()
    {
        base.SkipComic();
        if (isFirstTimePlay)
        {
            actualGameMode = GameMode.TUTORIAL;
            PlayAgain();
        }
        else
        {
            ChooseModeAndPlay();
        }
    }
    #endregion

    public void CheckMove(Shape shape)
    {
        // Loops up to the level's goal count. A destroyed goal ends the check with neither a score
        // nor a penalty.
        for (int i = 0; i < levels[actualLevel].GetGoal(); i++)
        {
            if (_goals[i] == null)
            {
                return;
            }
            if (_goals[i].GetComponent<Collider2D>().bounds.Intersects(shape.GetComponent<Collider2D>().bounds)
                && _goals[i].GetComponent<Goal>().index == shape.index)
            {
                // The alpha test rejects a goal that is faded out or still fading in.
                if (_goals[i].GetComponent<SpriteRenderer>().color.a > 0.2f)
                {
                    shape.SetTouchEnabled(false);

                    shape.GetComponent<SpriteRenderer>().sortingOrder = _goals[i].GetComponent<SpriteRenderer>().sortingOrder;
                    shape.MoveToGoal(_goals[i].transform.position);
                    var goal = _goals[i].GetComponent<Goal>();
                    goal.GoalFadeOut();
                    StartCoroutine(WaitAndDo(1f, () =>
                    {
                        shape.DissolveShape();
                    }));
                    StartCoroutine(WaitAndDo(2f, () =>
                    {
                        // The lambda captures i. The return below ends the loop, so i keeps this
                        // goal's value.
                        SetGoal(i);
                    }));
                    RefreshScore(1);

                    // The score label is placed 40% of the goal sprite's width to the right of its
                    // centre and 90% of its height above it.
                    ShowScoredPointsNearObject(_goals[i].transform.position + new Vector3(_goals[i].GetComponent<SpriteRenderer>().size.x*0.40f, _goals[i].GetComponent<SpriteRenderer>().size.y*0.9f), 1);

                    if (actualGameMode == GameMode.TIME)
                    {
                        goalCounter++;
                        // Levels advance on the 3rd, 6th and 9th TIME matches, because NextLvl
                        // resets goalCounter. Advancing stops once actualLevel reaches 3.
                        if (actualLevel < numberOfLevelsTimeMode-1 && goalCounter == numberOfGoalToNextLvl)
                        {
                            NextLvl(levels[actualLevel + 1]);
                        }
                    }
                    CheckTutorial();
                    bigor.YesAnimation();
                    nella.NellaHappyAnim();
                    if(actualGameMode == GameMode.TUTORIAL)
                    {
                        deactivate();
                    }
                    return;
                }
            }
        }
        // Reached when no goal matched. The tutorial puts the shape back at the hand and replays
        // the hint, and other modes dissolve the shape.
        bigor.NopeAnimation();
        nella.NellaNopeAnim();
        if (actualGameMode == GameMode.TUTORIAL)
        {
            shape.transform.position = tutorialHand.transform.position;
            tutorialHand.GetComponent<TutorialHand>().StartSliding(_goals[0].transform.position);
        }
        else
        {
            shape.DissolveShapeWithParticleEffect();
        }
    }

    public static ShapeObjectsAreMixed sharedIstance()
    {
        return privateSharedIstance;
    }
}
