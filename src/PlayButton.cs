/*
 * Pulses the button forever: the sequence scales it to 1.2 over one second and back to 1, and a
 * loop count of -1 repeats it endlessly.
 */
using DG.Tweening;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	private void Awake()
	{
		Sequence sequence = DOTween.Sequence();
		Tween scaleUp = ShortcutExtensions.DOScale(base.transform, new Vector3(1.2f, 1.2f, 1.2f), 1f);
		Tween scaleDown = ShortcutExtensions.DOScale(base.transform, Vector3.one, 1f);
		TweenSettingsExtensions.Append(TweenSettingsExtensions.Append(sequence, scaleUp), scaleDown);
		TweenSettingsExtensions.SetLoops<Sequence>(sequence, -1);
	}
}
