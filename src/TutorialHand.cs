/*
 * Animates a tutorial hand sprite with looping DOTween sequences, all tagged "seq". Tapping pulses
 * the scale, sliding moves the hand to a goal and snaps it back while it fades in, and spline
 * movement runs horizontal and vertical moves side by side. Each start method records
 * startPosition. Reset kills every "seq" tween, makes the sprite transparent and returns the hand
 * to that position.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class TutorialHand : MonoBehaviour
{
    private Vector3 startPosition;

    public void StartTapping ()
    {
        startPosition = transform.position;
        float duration = 1f;

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(0.8f, duration * 0.7f));
        seq.Append(transform.DOScale(1.0f, duration * 0.3f));
        seq.SetLoops(-1);
        seq.SetId("seq");

        // This fade runs once and is not looped, so the hand stays visible while the scale pulse
        // repeats.
        GetComponent<SpriteRenderer>().DOFade(1f, duration * 0.2f).
            SetId("seq");
    }

    public void StartTapping (Vector3 startPosition)
    {
        // The position is only stored as Reset's target; the hand itself is not moved there.
        this.startPosition = startPosition;
        float duration = 1f;

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(0.8f, duration * 0.7f));
        seq.Append(transform.DOScale(1.0f, duration * 0.3f));
        seq.SetLoops(-1);
        seq.SetId("seq");

        GetComponent<SpriteRenderer>().DOFade(1f, duration * 0.2f).
        SetId("seq");
    }

    public void StartSliding (Vector3 goalPosition)
    {
        startPosition = transform.position;
        float duration = 1f;

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOMove(goalPosition, duration));
        // A zero-length move snaps the hand back instantly, so each loop restarts at the start
        // point.
        seq.Append(transform.DOMove(startPosition, 0));
        seq.SetLoops(-1);
        seq.SetId("seq");

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(GetComponent<SpriteRenderer>().DOFade(1f, duration).SetEase(Ease.OutSine));
        // The instant fade to zero hides the hand at the snap-back, so each pass fades in again.
        // Both sequences have equal length, so they stay in step.
        seq2.Append(GetComponent<SpriteRenderer>().DOFade(0f, 0f));
        seq2.SetLoops(-1);
        seq2.SetId("seq");
    }

    public void StartSliding (Vector3 goalPosition, float time, float pause = 0f)
    {
        startPosition = transform.position;
        float duration = time;

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOMove(goalPosition, duration));
        seq.AppendInterval(pause);
        seq.Append(transform.DOMove(startPosition, 0));
        seq.SetLoops(-1);
        seq.SetId("seq");

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(GetComponent<SpriteRenderer>().DOFade(1f, duration).SetEase(Ease.OutSine));
        seq2.AppendInterval(pause);
        seq2.Append(GetComponent<SpriteRenderer>().DOFade(0f, 0f));
        seq2.SetLoops(-1);
        seq2.SetId("seq");
    }

    public void StartSplineMovement(Vector3 goalPosition)
    {
        startPosition = transform.position;
        float duration = 1.5f;

        Sequence seq = DOTween.Sequence();
        // Horizontal travel takes 80% of the time (1.2 s) and vertical travel takes the full 1.5
        // s, so the path curves; blendable moves let both add to one transform.
        seq.Append(transform.DOBlendableMoveBy(new Vector3(goalPosition.x - startPosition.x, 0, 0), duration * 0.8f));
        seq.AppendInterval(duration * 0.2f);
        seq.SetLoops(-1);
        seq.SetId("seq");

        Sequence seq2 = DOTween.Sequence();
        seq2.Append(transform.DOBlendableMoveBy(new Vector3(0, goalPosition.y - startPosition.y, 0), duration));
        seq2.SetLoops(-1);
        seq2.SetId("seq");

        Sequence seq3 = DOTween.Sequence();
        seq3.Append(GetComponent<SpriteRenderer>().DOFade(1f, duration * 0.5f).SetEase(Ease.OutSine));
        seq3.AppendInterval(duration * 0.5f);
        seq3.Append(GetComponent<SpriteRenderer>().DOFade(0f, 0f));
        seq3.SetLoops(-1);
        seq3.SetId("seq");
    }

    public void Reset ()
    {
        DOTween.Kill("seq");
        Color transparency = GetComponent<SpriteRenderer>().color;
        transparency.a = 0;
        GetComponent<SpriteRenderer>().color = transparency;
        transform.position = startPosition;
    }
}
