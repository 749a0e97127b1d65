/*
 * Shows one image for 1.5 s, swaps to the other for 1.5 s, then loads the title screen, all timed
 * by one DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Image norrevio = GameObject.Find ("Norrevio").GetComponent<Image>();
		Image quadevex = GameObject.Find ("Quadevex").GetComponent<Image>();

		// Hidden until the swap.
		norrevio.enabled = false;
		Sequence mySequence = DOTween.Sequence();
		mySequence.AppendInterval(1.5f);
		mySequence.AppendCallback(() => {quadevex.enabled = false; norrevio.enabled = true;});
		mySequence.AppendInterval(1.5f);
		mySequence.AppendCallback(() => {SceneManager.LoadScene("TitleScreen/TitleScreen");});
	}

}
