/*
 * A draggable watering can: a touch that lands on its own collider picks it up, moves follow the
 * finger with the grab offset kept, and release tweens it back to its start point and stops the
 * water particles. Its child Rigidbody2D is simulated only while held, and every touch handler
 * does nothing unless the game's shared instance is active. In the tutorial's watering step, a
 * pickup clears the guide hand, hint particles and seed bag hint, and release replays them after
 * one second under a tween id that the next pickup kills.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Collider2D))]
public class WateringCan : TouchableObject
{
    [HideInInspector]
    public ParticleSystem water;
    private Rigidbody2D wateringCanRigidBody;
    private Vector3 originPosition;
    private Sequence startWater;
    /// <summary>
    /// Set by ResetPosition so the rest of a drag already in progress, its moves and its release,
    /// is ignored; the next accepted touch clears it.
    /// </summary>
    private bool invalidTouch;

    protected void Awake(){
        water = GetComponentInChildren<ParticleSystem>();
        wateringCanRigidBody = GetComponentInChildren<Rigidbody2D>();
        // Physics stays off until a touch grabs the can, and release turns it off again.
        wateringCanRigidBody.simulated = false;
    }

    protected void Start(){
        // Home point that every release tween and ResetPosition return to.
        originPosition = transform.position;
    }

    public void FadeIn(){
        GetComponent<SpriteRenderer>().DOFade(1, 0.8f).SetEase(Ease.OutSine);
    }

    #region touchable overload
    protected override bool OnTouchBegan(Vector3 touchPosition)
    {
        if(! WillowNeedsSupport.sharedIstance().isActive())
            return false;

        invalidTouch = false;

        var convertedTouch = Camera.main.ScreenToWorldPoint(touchPosition);
        // The touch counts only when the collider found at that world point is this can's own; a
        // touch anywhere else returns false and the drag does not start.
        if(GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(convertedTouch.x, convertedTouch.y))){
            // Keeps the distance between finger and can centre, so grabbing near an edge does not
            // snap the centre under the finger.
            offset = (Vector2)transform.position - (Vector2)Camera.main.ScreenToWorldPoint(touchPosition);
            wateringCanRigidBody.simulated = true;

            if(Engine.actualGameMode == Engine.GameMode.TUTORIAL && 
            WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.POTION){
                // Reset hand position
                WillowNeedsSupport.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
                     
                // Reset particle system
                transform.Find("RipeParticleEffectTutorial").GetComponent<ParticleSystem>().Stop();
     
                DOTween.Kill("tutorialSequence");
                 // make the seed bag invisible again
                GameObject.Find("BagSeedTutorial").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }

            return true;
        }
        
        return false;
    }

    protected override void OnTouchMoved(Vector3 touchPosition)
    {
        if(! WillowNeedsSupport.sharedIstance().isActive() || invalidTouch)
            return;

        var convertedTouch = (Vector2)Camera.main.ScreenToWorldPoint(touchPosition);
       
        transform.position = convertedTouch + offset;
    }

    protected override void OnTouchEnded(Vector3 touchPosition)
    {
        if(! WillowNeedsSupport.sharedIstance().isActive() || invalidTouch)
            return;
        

        this.DOKill();
        wateringCanRigidBody.simulated = false;
        transform.DORotate(new Vector3(0,0,0), 1).SetEase(Ease.OutBack);
        transform.DOMove(originPosition, 1);

        if(Engine.actualGameMode == Engine.GameMode.TUTORIAL && 
            WillowNeedsSupport.sharedIstance().tutorialStep == WillowNeedsSupport.TutorialStep.POTION){
            Sequence tutorialSequence = DOTween.Sequence();
            tutorialSequence.AppendInterval(1.0f);
            tutorialSequence.AppendCallback(() => {
                WillowNeedsSupport.sharedIstance().tutorialHand.transform.position = transform.position;
                WillowNeedsSupport.sharedIstance().tutorialHand.GetComponent<TutorialHand>().StartSplineMovement(
                    WillowNeedsSupport.sharedIstance().tutorialCurrentPlant.transform.position);

                // Start the particle system
                transform.Find("RipeParticleEffectTutorial").GetComponent<ParticleSystem>().Play();
     
                // make the seed bag visible
                GameObject.Find("BagSeedTutorial").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }).SetId("tutorialSequence");
        }
        water.Stop(true);
    }

    /// <summary>
    /// Sends the can home at once and marks the current touch invalid, so a drag cut off by a level
    /// reset cannot keep moving it.
    /// </summary>
    public void ResetPosition(){
        transform.position = originPosition;
        water.Stop();
        invalidTouch = true;
    }
    #endregion
}
