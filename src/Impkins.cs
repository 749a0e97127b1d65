/*
 * A Spine-animated target that jumps between child positions of "ImpkinsPositionPool". It eats any
 * object that collides with it and plays an aim particle while visible triggers overlap it. The
 * Life coroutine waits waitTime seconds and then calls Move while the impkin is not static, paused
 * or moving. Move hides the impkin with smoke, shows smoke at the new spot after 1 second, and 0.1
 * seconds later relocates the impkin and restarts Life. A collision pauses it and starts the eat
 * animation. When that animation completes, IdleAnimation returns it to the looping ask animation
 * and calls ImpkinsGHungry.Strike. Each frame it also updates the alpha of the cannon's trajectory
 * points around the one it overlaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class Impkins : MonoBehaviour
{
    // LifeCycle Vars
    [HideInInspector] public bool isStaticImp = true;
    /// <summary>
    /// Seconds Life waits before each move; set by Create and by ImpkinsGHungry.SetLevel.
    /// </summary>
    [HideInInspector] public int waitTime = 4;
    /// <summary>
    /// Set by a collision so Life stops moving the impkin while it eats; cleared by SetLevel.
    /// </summary>
    [HideInInspector] public bool pause;
    /// <summary>
    /// While true, Move skips relocation; the next Move with the game active fades the impkin back
    /// in and clears this flag.
    /// </summary>
    [HideInInspector] public bool endGame;
    /// <summary>
    /// Keeps aimParticle.Play from restarting every frame while triggers stay overlapped.
    /// </summary>
    [HideInInspector] public bool lockPlayParticle;
    /// <summary>
    /// Handle to the running Life coroutine, so Move can stop and restart it.
    /// </summary>
    [HideInInspector] public Coroutine life;
    private bool lifeCycle = true;
    /// <summary>
    /// Index used by the last Move; starts at 0, which is never drawn, so the first draw accepts
    /// any candidate.
    /// </summary>
    private int positionIndex;

    // Components
    private SkeletonAnimation impkinAnim;
    private CannonScript cannon;

    // Particles
    private int numberOfTriggers;
    private GameObject currentCollider;
    private ParticleSystem aimParticle;

    // Movement
    private bool isMoving;
    /// <summary>
    /// GetComponentsInChildren includes the pool's own RectTransform at index 0, which is why Move
    /// draws from 1 upward.
    /// </summary>
    private RectTransform[] impkinsPosition;

    private void Awake() {
        impkinAnim = GetComponent<SkeletonAnimation>();
        aimParticle = GetComponentInChildren<ParticleSystem>();
    }

    private void Start() {
        impkinsPosition = GameObject.Find("ImpkinsPositionPool").GetComponentsInChildren<RectTransform>();
        cannon = GameObject.Find("IGH_Lance").GetComponent<CannonScript>();

        // IdleAnimation runs on every animation completion, not only on the eat and nope
        // animations.
        impkinAnim.AnimationState.Complete += IdleAnimation;

        transform.SetParent(impkinsPosition[0]);
        transform.localScale = new Vector3(30f, 30f, 30f);

        isMoving = false;
        // isMoving must be false first, because Move returns at once when it is true; isFirstMove
        // skips the smoke and hiding.
        Move(true);

        life = StartCoroutine(Life());
    }

    private void UpdateTrajectoryStatus() {
        bool found = false;
        // Points before the first one that intersects this collider are given full alpha, the
        // intersecting point is skipped, and every point after it is given zero alpha. For points
        // A, B, C and D with C overlapping, A and B are shown, C is untouched and D is hidden.
        foreach (GameObject trajectoryPoint in cannon.trajectoryPoints) {
            if (!found) {
                if (GetComponent<BoxCollider>().bounds.Intersects(trajectoryPoint.GetComponent<BoxCollider>().bounds)) {
                    found = true;
                    continue;
                }
            }

            // Takes the second SpriteRenderer among the point's children, so each point needs at
            // least two.
            Color color = trajectoryPoint.GetComponentsInChildren<SpriteRenderer>()[1].color;
            trajectoryPoint.GetComponentsInChildren<SpriteRenderer>()[1].color = found ? new Color(color.r, color.g, color.b, 0f) : new Color(color.r, color.g, color.b, 255f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders with a visible renderer are counted on entry, while every exit
        // decrements; the clamp below stops the count at 0.
        if (other.gameObject.GetComponent<Renderer>().enabled) { numberOfTriggers++; }
    }

    void OnTriggerExit(Collider other)
    {
        numberOfTriggers--;
        if (numberOfTriggers < 0) { numberOfTriggers = 0; }
    }

    private void Update() {
        // The particle is driven only during the ask and nope animations; in other animations it
        // is left as it is.
        if (impkinAnim.AnimationName == "impkin_ask" || impkinAnim.AnimationName == "impkin_nope") {
            if (numberOfTriggers > 0 && !lockPlayParticle) {
                aimParticle.Play();
                lockPlayParticle = true;
            } else if (numberOfTriggers <= 0) {
                aimParticle.Stop(true);
                lockPlayParticle = false;
            }
        }

        //Fix the trajectory point color based on impkin position
        UpdateTrajectoryStatus();
    }

    public void ResetAim()
    {
        numberOfTriggers = 0;
        aimParticle.Stop(true);
    }

    public void Fade(float value, float time)
    {
        // Each skeleton slot's alpha is tweened from its current value to value over time seconds.
        foreach (Slot slot in impkinAnim.skeleton.slots)
            DOTween.To(x => slot.a = x, slot.a, value, time);
    }

    private void OnCollisionEnter(Collision coll)
    {
        // Destroy carton box, wood box and icecream after collision
        cannon.IceCreamDestroy.Kill();
        Destroy(coll.collider.gameObject);

        // Recoil Effect
        Vector3 scale = transform.localScale;
        transform.DOScaleX(scale.x * 0.9f, 0.2f);
        transform.DOScaleY(scale.y * 1.1f, 0.2f).OnComplete(delegate {
            // Back to original scales
            transform.DOScale(scale, 0.2f);
        });

        // Pause state - avoid move impkin if is eating
        pause = true;

        // Disable impkin collider
        GetComponent<BoxCollider>().enabled = false;

        // Starting impkin Eating Anim
        ImpkinEatAnim();
    }

    public IEnumerator Life() {
        while(lifeCycle) {
            // The conditions are checked only before the wait, so a pause set during the wait does
            // not stop the Move that follows; Move then sets isMoving, which ends the inner loop.
            while(!isStaticImp && !pause && !isMoving) {
                
                // Wait before moving
                yield return new WaitForSeconds(waitTime);

                Move(false);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void IdleAnimation(TrackEntry entry) {
        // The non-looping nope and eat animations both fall back to the looping ask animation;
        // only eat also reports a strike.
        if(entry.animation.Name == "impkin_nope") {
            impkinAnim.loop = true;
            impkinAnim.AnimationName = "impkin_ask";
        } else if(entry.animation.Name == "impkin_eat") {
            impkinAnim.loop = true;
            impkinAnim.AnimationName = "impkin_ask";

            ImpkinsGHungry.sharedIstance().Strike();
        }
    }

    public void Move(bool isFirstMove) {
        // Block new impkin moves while one was moving
        if (isMoving) { return; }
        isMoving = true;

        int randomPositionIndex = 0;
        // Random.Range with ints excludes the upper bound, so with 5 entries the draw is 1 to 4,
        // repeated until it differs from the last index. This needs at least two candidates
        // besides index 0.
        do { randomPositionIndex = Random.Range(1, impkinsPosition.Length); } while (positionIndex == randomPositionIndex);

        // The tutorial overrides the draw with a fixed slot, so the pool needs at least four
        // entries.
        if(Engine.actualGameMode == Engine.GameMode.TUTORIAL){ randomPositionIndex = 3; }

        // Instantiate smoke animation in old position
        Vector3 smoke0Pos = GetComponent<RectTransform>().position;
        smoke0Pos.y = smoke0Pos.y + 1;

        // Instantiate smoke animation in new position
        Vector3 smoke1Pos = impkinsPosition[randomPositionIndex].position;
        smoke1Pos.y = smoke1Pos.y + 1;

        // Resetting aim and destroying all active particles
        ResetAim();

        // The first move and the tutorial skip the departure smoke and do not hide the impkin.
        if (Engine.actualGameMode != Engine.GameMode.TUTORIAL && !endGame && !isFirstMove) {
            // Making sound on move
            SoundManager.sharedInstance.PlayFromContainerSounds("igh_impkinappear", false);

            // Instantiate smoke animation (Index 0) with its properties
            GameObject smoke = Instantiate(Resources.Load("Smoke", typeof(GameObject)), smoke0Pos, Quaternion.identity) as GameObject;
            smoke.GetComponent<Animator>().speed = 2f;
            smoke.transform.localScale = smoke.transform.localScale * 0.8f;

            // Hide impkin
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
        }

        // Move animation schema
        if (!endGame) {

            // Stop life cycle to not movement new impkins while life coroutine is active
            if (life != null) { StopCoroutine(life); }

            // Timeline: after 1 s, smoke at the new spot; 0.1 s later, relocate, show and
            // re-enable.
            DOTween.Sequence()
            .AppendInterval(1f)
            .AppendCallback(delegate {
                // endGame is checked again because DestroyLevel can set it during the 1 second
                // wait.
                if (!endGame) {
                    // Making sound on appear
                    SoundManager.sharedInstance.PlayFromContainerSounds("igh_impkinappear", false);

                    // Instantiate smoke animation (Index 1) with its properties
                    GameObject smoke = Instantiate(Resources.Load("Smoke", typeof(GameObject)), smoke1Pos, Quaternion.identity) as GameObject;
                    smoke.transform.localScale = smoke.transform.localScale * 0.8f;
                    smoke.GetComponent<Animator>().speed = 2f;
                }
            })
            .AppendInterval(0.1f)
            .AppendCallback(delegate {
                if (!endGame) {
                    // Setting new random impkin position
                    GetComponent<RectTransform>().anchoredPosition3D = impkinsPosition[randomPositionIndex].anchoredPosition3D;

                    // Enabling impkin back again
                    GetComponent<MeshRenderer>().enabled = true;
                    GetComponent<BoxCollider>().enabled = true;

                    if (Engine.actualGameMode != Engine.GameMode.TUTORIAL) {
                        // Active Impkins G Hungry Again Because Tap Miss
                        ImpkinsGHungry.sharedIstance().activate();
                    }

                    // Allowing impkin to move again
                    isMoving = false;

                    // Restarts only if a Life was ever started, which keeps it stopped when none
                    // ran; the spawn's Life, started after its first move, is stopped first.
                    if (life != null) { StopCoroutine(life); life = StartCoroutine (Life()); }
                }            
            });
        } else if (endGame && ImpkinsGHungry.sharedIstance().isActive()) {
            // The impkin is restored in place without relocating, but positionIndex is still set
            // to the drawn index below.
            Fade(1, 0.3f);
            GetComponent<MeshRenderer>().enabled = true;
            GetComponent<BoxCollider>().enabled = true;
            endGame = false;
            isMoving = false;
        }

        positionIndex = randomPositionIndex;
    }

    /// <summary>
    /// The fields are set right after Instantiate and before Start runs, so Start's first Move and
    /// Life already see them.
    /// </summary>
    public static Impkins Create(GameObject prefabz,bool isStatic,int waitTime) {
        GameObject spine = Instantiate(prefabz);
        Impkins impkin = spine.GetComponent<Impkins> ();
        impkin.isStaticImp = isStatic;
        impkin.waitTime = waitTime;
        return impkin;
    }

    public void ImpkinEatAnim () {
        SoundManager.sharedInstance.PlayFromContainerSounds("igh_impkineat", false);
        SoundManager.sharedInstance.PlayFromContainerSounds("right", false);

        ImpkinsGHungry.sharedIstance().nella.NellaYesAnim();
        ImpkinsGHungry.sharedIstance().supportChar.RunAnimation(ImpkinsGHungry.sharedIstance().supportChar.name + "_yes", false);

        impkinAnim.loop = false;
        // The eat animation does not loop, so its completion reaches IdleAnimation, which calls
        // Strike.
        impkinAnim.AnimationName = "impkin_eat";

        // The score updates as soon as eating starts, before the animation finishes.
        ImpkinsGHungry.sharedIstance().RefreshScoreAndShowScoredPoints();
    }

    public void ImpkinNopeAnim () {
        impkinAnim.loop = false;
        impkinAnim.AnimationName = "impkin_nope";
    }

    public void ImpkinWaitingAnim () {
        SoundManager.sharedInstance.PlayFromContainerSounds("igh_impkinwaiting", false);

        impkinAnim.loop = false;
        // IdleAnimation has no branch for impkin_waiting, so completing it triggers nothing here.
        impkinAnim.AnimationName = "impkin_waiting";
    }

    public void ImpkinAskAnim () {
        impkinAnim.loop = true;
        impkinAnim.AnimationName = "impkin_ask";
    }

    /// <summary>
    /// Used by SetLevel to make an impkin that was hidden or eating visible and movable again.
    /// </summary>
    public void ImpkinReset() {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<BoxCollider>().enabled = true;
        ImpkinAskAnim();
        isMoving = false;
    }
}
