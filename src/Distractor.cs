/*
 * A coroutine repeatedly moves a random child character out from a hidden position and back, using
 * one of three hard-coded placements. Each pass places the character at the spawn point with that
 * placement's rotation and waits a random 4 to 7 seconds. It then tweens the character to the
 * move-to point in 1 second, holds for 1 second and tweens back in 1 second. The distractor
 * animation fires 0.8 seconds into the tween. StopDistractor clears the loop flag, parks every
 * character and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Distractor : MonoBehaviour
{
    SkeletonAnimationManager[] animationChars;

    private bool life;

    /// <summary>
    /// Only spawn position, move-to position and rotation are read here; scale and z-order go
    /// unused.
    /// </summary>
    private List<CharInfo.Info> infoList = new List<CharInfo.Info>();

    private void Awake()
    {
        animationChars = GetComponentsInChildren<SkeletonAnimationManager>();

        CharInfo.Info info = new CharInfo.Info(new Vector3(1638f, -378f, 0f), new Vector3(963f, -378f, 0f), new Vector3(60f, 60f, 60f), 1, new Vector3(0f, 0f, 90f));
        infoList.Add(info);
        info = new CharInfo.Info(new Vector3(-1700f, 94f, 0f), new Vector3(-1081f, 94f, 0f), new Vector3(60f, 60f, 60f), 1, new Vector3(0f, 0f, -90f));
        infoList.Add(info);
        info = new CharInfo.Info(new Vector3(67f, 1449f, 0f), new Vector3(67f, 520f, 0f), new Vector3(60f, 60f, 60f), 1, new Vector3(0f, 0f, 180f));
        infoList.Add(info);
    }

    public IEnumerator StartDistractor()
    {
        life = true;

        while (life)
        {
            int randomChar = Random.Range(0, animationChars.Length);
            int randomInfo = Random.Range(0, infoList.Count);
            // Integer Range excludes 8, so the pause is a whole number of seconds from 4 to 7.
            int randomTime = Random.Range(4, 8);

            animationChars[randomChar].transform.GetComponent<RectTransform>().anchoredPosition3D = infoList[randomInfo].GetSpawnPosition();
            animationChars[randomChar].transform.eulerAngles = infoList[randomInfo].GetRotation();

            yield return new WaitForSeconds(randomTime);

            Sequence seq = DOTween.Sequence();

            seq.Append(animationChars[randomChar].GetComponent<RectTransform>().DOAnchorPos3D(infoList[randomInfo].GetMoveToPos(), 1f));

            seq.AppendInterval(1f);

            seq.Append(animationChars[randomChar].GetComponent<RectTransform>().DOAnchorPos3D(infoList[randomInfo].GetSpawnPosition(), 1f));

            // Runs alongside the sequence, so the animation starts while the outbound tween is
            // still moving.
            yield return new WaitForSeconds(0.8f);

            animationChars[randomChar].RunAnimation("");
            animationChars[randomChar].RunAnimation("hes-distractor");

            // The loop condition is checked only after the full three-second sequence ends. A stop
            // request therefore never cuts an iteration short.
            yield return seq.WaitForCompletion();
        }

        yield return null;
    }

    public void StopDistractor()
    {
        life = false;

        foreach(SkeletonAnimationManager animChar in animationChars)
        {
            // Every character is parked at the first placement's spawn point, whichever placement
            // it last used.
            animChar.GetComponent<RectTransform>().anchoredPosition3D = infoList[0].GetSpawnPosition();
        }

        gameObject.SetActive(false);
    }
}
