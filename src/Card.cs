/*
 * A UI card that fades in on start and flips when touched, gated by the shared Memory object's
 * active flag. A touch that hits this card's collider turns off touch, deactivates Memory, rotates
 * the card 180 degrees on Y, swaps in its face sprite halfway through, and passes the card to
 * Memory.CheckMove when the flip ends. RotateToOrigin turns the card back to face-down and
 * re-enables input. MatchCard flips the card, fades it out and destroys it. ShowCard shows the
 * face for a while and then calls RotateToOrigin itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Card : TouchableObject {
    /// <summary>
    /// Appended to the sprite path; for example, index 4 on a plain card loads
    /// "Cards/basic-cards/card_4".
    /// </summary>
    [HideInInspector] public int index;
    [HideInInspector] public bool isSilver;
    [HideInInspector] public bool isGold;
    Image cardImage;
    /// <summary>
    /// ShowSpriteCard overwrites this prefix for silver or gold cards, and the new prefix stays for
    /// every later call.
    /// </summary>
    string cardResPath = "Cards/basic-cards/card_";

    protected override void Start() {
        cardImage = GetComponent<Image>();

        // Setting alpha channel Color to zero (Needed for fade animation)
        Color color = cardImage.color;
        // Alpha starts at 0 so the DOFade below animates from transparent to opaque over 0.7
        // seconds.
        color.a = 0;
        cardImage.color = color;

        // Starting fade animation
        cardImage.DOFade(1, 0.7f);
    }

    /* Touch Methods */

    protected override bool OnTouchBegan(Vector3 touchPosition) {
        if(!Memory.sharedIstance().isActive()) { return false; }

        Vector3 touchPosition_world = Camera.main.ScreenToWorldPoint(touchPosition);
        // OverlapPoint returns a single collider at the touch's world point, so the touch counts
        // only when that collider is this card's own.
        if (this.GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(new Vector2(touchPosition_world.x, touchPosition_world.y))) {
            // Block interaction on this card
            SetTouchEnabled(false);
            // Deactivating Memory makes every card's touch handler return early until the flip
            // sequence calls activate again.
            Memory.sharedIstance().deactivate();

            // Making sound on touch card
            SoundManager.sharedInstance.PlayFromContainerSounds("rs_flipcard", false);

            // Get Animation Duration
            float duration = Rotate ().OnComplete (delegate {
                // Runs only after the full 0.5 second rotation, so CheckMove sees the card
                // face-up.
                Memory.sharedIstance().CheckMove(GetComponent<Card>());
            }).Duration (true);

            // Run Sprite Changer Halfway Of Card Rotating
            Sequence animationSequence = DOTween.Sequence ();
            // Rotate lasts 0.5 seconds, so the sprite changes at 0.25 seconds, when the card is
            // edge-on.
            animationSequence.AppendInterval(duration * 0.5f);
            animationSequence.AppendCallback (ShowSpriteCard);

            return true;
        }

        return false;
    }

    protected override void OnTouchMoved(Vector3 touchPosition) {
        if(!Memory.sharedIstance().isActive()) { return; }
    }

    protected override void OnTouchEnded(Vector3 touchPosition) {
        if(!Memory.sharedIstance().isActive()) { return; }
    }
    /* Touch Methods */

    void ShowSpriteCard() {
        // If both flags are set, the silver path wins.
        if(isSilver) { cardResPath = "Cards/silver-cards/card_s"; }
        else if (isGold) { cardResPath = "Cards/gold-cards/card_g"; }

        cardImage.sprite = Resources.Load<Sprite>(cardResPath + index);
    }

    Tweener Rotate() {
        Vector3 rotation = transform.rotation.eulerAngles;
        // The flip adds 180 degrees to the current Y angle, so each call is relative to where the
        // card already is.
        rotation.y += 180;
        return transform.DORotate(rotation, 0.5f, RotateMode.Fast);
    }

    public void FadeOut () {
        cardImage.DOFade(0, 1).OnComplete(delegate {
            Destroy(this.gameObject);
        });
    }

    public void RotateToOrigin () {
        // Input is re-enabled only after the 1 second rotation back to zero finishes.
        transform.DORotate(new Vector3(0, 0, 0), 1, RotateMode.Fast).OnComplete(delegate {
            SetTouchEnabled(true);
            Memory.sharedIstance().activate();
        });
        
        Sequence animationSequence = DOTween.Sequence ();
        // 0.5 seconds is half of the 1 second return rotation, so the back sprite appears when the
        // card is edge-on.
        animationSequence.AppendInterval(0.5f);
        animationSequence.AppendCallback (delegate {
            cardImage.sprite = Memory.sharedIstance().cardBack;
        });
    }

    /// <summary>
    /// timeShowing is the number of seconds the face stays up; with the default, the card flips for
    /// 0.5 s, holds for 1 s and turns back for 1 s.
    /// </summary>
    public void ShowCard(int timeShowing = 1) {
        // Block interaction on this card
        SetTouchEnabled(false);
        Memory.sharedIstance().deactivate();

        Rotate().OnComplete(delegate {
            Sequence animationSequence = DOTween.Sequence ();
            animationSequence.AppendInterval(timeShowing);
            animationSequence.AppendCallback(RotateToOrigin);
        });

        // Run Sprite Changer Halfway Of Card Rotating
        Sequence animationSequenceSpriteShow = DOTween.Sequence ();
        animationSequenceSpriteShow.AppendInterval(0.25f);
        animationSequenceSpriteShow.AppendCallback (ShowSpriteCard);
    }

    public void MatchCard() {
        // Block interaction on this card
        SetTouchEnabled(false);
        Memory.sharedIstance().deactivate();

        // Making sound on card match
        SoundManager.sharedInstance.PlayFromContainerSounds("rs_flipcard", false);

        // After the flip, Memory is reactivated but this card's own touch stays off, and FadeOut
        // then destroys it.
        Rotate().OnComplete(delegate {
            SetTouchEnabled(false);
            Memory.sharedIstance().activate();
            FadeOut();
        });
        
        Sequence animationSequenceSpriteShow = DOTween.Sequence ();
        // Here the face sprite is set after 0.5 seconds, the full length of Rotate, not halfway
        // through.
        animationSequenceSpriteShow.AppendInterval(0.5f);
        animationSequenceSpriteShow.AppendCallback(ShowSpriteCard);
    }
}
