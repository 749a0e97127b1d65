using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Card places of the win screen, one per full heart, side by side around the container's centre.
/// </summary>
public class WinCardsContainer : MonoBehaviour {

	public Sprite cardBack;
	public float spacing = 260f;
	public Vector2 cardSize = new Vector2(220f, 300f);

	private List<Image> cards = new List<Image>();

	public IEnumerator SetLayoutCards(int count) {
		for (int i = 0; i < count; i++) {
			GameObject card = new GameObject("Card" + i, typeof(RectTransform), typeof(Image));
			card.transform.SetParent(transform, false);
			RectTransform rt = card.GetComponent<RectTransform>();
			rt.sizeDelta = cardSize;
			rt.anchoredPosition = new Vector2((i - (count - 1) * 0.5f) * spacing, 0f);

			Image image = card.GetComponent<Image>();
			image.sprite = cardBack;
			cards.Add(image);

			card.transform.localScale = Vector3.zero;
			card.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Half a turn to the edge, the face from its sprite path, and back with a short pop.
	/// </summary>
	public IEnumerator CardsAnimation(int index, string path) {
		Transform card = cards[index].transform;
		SoundManager.sharedInstance.PlayFromContainerSounds("rs_flipcard", false);

		yield return card.DORotate(new Vector3(0f, 90f, 0f), 0.25f).WaitForCompletion();
		cards[index].sprite = Resources.Load<Sprite>(path);
		card.DORotate(Vector3.zero, 0.25f);
		yield return card.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo).WaitForCompletion();
	}

	public void Destroy() {
		foreach (Image card in cards) {
			card.transform.DOKill();
			Destroy(card.gameObject);
		}
		cards.Clear();
	}
}
