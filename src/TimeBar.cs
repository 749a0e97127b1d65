/*
 * Runs a countdown bar on the object named BarColor. StartTimeBar resets the bar to green at x = 0
 * and slides it left at a steady speed over the given seconds. It turns yellow at half the time
 * and red at three quarters, then blinks until the next start; for example, with time 10 it turns
 * yellow at 5 s and red at 7.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimeBar : MonoBehaviour
{

    private GameObject bar;
    private const string green = "#30b838";
    private const string yellow = "#fdc400";
    private const string red = "#f33537";

    void Awake()
    {
        bar = GameObject.Find("BarColor"); 
    }

    public void StartTimeBar(int time)
    {

        // Stops any blink left from a previous run, which would otherwise keep fading the new
        // green bar.
        DOTween.Kill("blinking");
        // The last bar's slide and colour steps stop too, so they don't reach the new bar.
        DOTween.Kill(this);

        Color barColor;

        ColorUtility.TryParseHtmlString(green, out barColor);
        bar.GetComponent<Image>().color = barColor;


        RectTransform rectTransform;
        rectTransform = bar.GetComponent<RectTransform>();

        rectTransform.anchoredPosition3D = new Vector3(0, rectTransform.anchoredPosition3D.y, 0);

        // The bar travels 98% of its own width; for example, width 200 ends at x = -196.
        rectTransform.DOAnchorPosX(-rectTransform.rect.width * 0.98f, time).SetEase(Ease.Linear).SetId(this);

        Sequence s = DOTween.Sequence().SetId(this);

        s.AppendInterval(time * 0.5f);
        s.AppendCallback(() =>
        {
            ColorUtility.TryParseHtmlString(yellow, out barColor);
            bar.GetComponent<Image>().color = barColor;

        });

        Sequence s2 = DOTween.Sequence().SetId(this);
        s2.AppendInterval(time * 0.75f);
        s2.AppendCallback(() =>
        {
            ColorUtility.TryParseHtmlString(red, out barColor);
            bar.GetComponent<Image>().color = barColor;

            DOTween.Sequence()
            .Append(bar.GetComponent<Image>().DOFade(1, 0.1f))
            .AppendInterval(0.2f)
            .Append(bar.GetComponent<Image>().DOFade(0.4f, 0.1f))
            .AppendInterval(0.2f)
            .SetLoops(-1)
            .SetId("blinking");

        });
    }
}
