/*
 * Runs hide and seek on the Engine base. Start looks up the scene objects, ignores input and goes
 * through SkipComic, which runs the tutorial on first play and otherwise lets the player pick a
 * mode. PlayAgain builds the level table for the mode and fills the scene with characters. Update
 * checks each tap against hiddenChars, the shared map from a character to the placement it holds.
 * Found scores the tap, and after a second it refills the level and hands the freed placement back
 * to CharInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Game controller for hide and seek: characters peek out at the CharInfo placements and a tap on
/// one finds it. A found character hides again and another one peeks out somewhere else.
/// </summary>
public class HideAndSeek : Engine {

	/// <summary>
	/// The tutorial always uses the first prefab; the other modes pick one at random.
	/// </summary>
	public GameObject[] characters;

	/// <summary>
	/// Static, so it outlives a reload of the scene; it is cleared only when the tutorial character
	/// is found.
	/// </summary>
	[HideInInspector]
	public static bool isFirstTimePlay = true;
	[HideInInspector]
	public GameObject tutorialHand;

	private struct HASLevel {
		private int _chars;
		private int _timer;

		/// <summary>
		/// chars is how many characters hide at once. A timer of -1 means no countdown.
		/// </summary>
		public HASLevel(int chars, int timer = -1) {
			this._chars = chars;
			this._timer = timer;
		}

		public int GetChars() { return _chars; }
		public int GetTimer() { return _timer; }
	}

	private HASLevel[] levels;
	/// <summary>
	/// In time mode, every three finds move the game up one level, up to the third (index 2). For
	/// example, 3 finds give two characters and 6 finds give three; after that, goalCounter keeps
	/// growing and the level stays.
	/// </summary>
	private const int numberOfLevelsTimeMode = 3;
	private const int numberOfGoalToNextLvl = 3;
	private int goalCounter;

	private HAS_Nella nella;
	private CharInfo charInfo;
	private Distractor distractor;
	private Transform charactersPool;
	// each character still hidden, with the placement it holds
	private Dictionary<GameObject, CharInfo.Info> hiddenChars = new Dictionary<GameObject, CharInfo.Info>();

	/// <summary>
	/// The lookups must come before SkipComic, because PlayAgain uses nella and distractor right
	/// away; deactivate keeps taps ignored until a level activates.
	/// </summary>
	protected override void Start () {
		base.Start();
		privateSharedIstance = this;

		nella = GameObject.Find("HAS_Nella").GetComponent<HAS_Nella>();
		charInfo = GameObject.Find("CharInfo").GetComponent<CharInfo>();
		distractor = GameObject.Find("Distractor").GetComponent<Distractor>();
		charactersPool = GameObject.Find("CharactersPool").transform;
		tutorialHand = GameObject.Find("TutorialHand");

		UpdateBackground();
		deactivate();

		SkipComic();
	}

	/// <summary>
	/// CharInfo has already moved on to this round's layout in its Awake, so the background follows it.
	/// </summary>
	private void UpdateBackground() {
		GameObject.Find("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("HideAndSeek/bg-" + CharInfo.charInfoIndex);
	}

	protected override void Update () {
		base.Update();

		if (!isActive()) {
			return;
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 touchPos = new Vector2(wp.x, wp.y);

			// The return after Found matters: Found removes the key from hiddenChars, and
			// continuing the loop over the changed dictionary would throw.
			foreach (GameObject character in hiddenChars.Keys) {
				if (character.GetComponent<Collider2D>().OverlapPoint(touchPos)) {
					Found(character);
					return;
				}
			}
			nella.NellaNopeAnim();
		}
	}

	/// <summary>
	/// Fills only the gap up to count. With two characters per level and one found, a single
	/// character spawns. Each one takes a placement from CharInfo and slides from its spawn point
	/// to its peek point in one second.
	/// </summary>
	private void SpawnCharacters(int count) {
		while (hiddenChars.Count < count) {
			CharInfo.Info info;
			GameObject prefab;
			if (actualGameMode == GameMode.TUTORIAL) {
				info = charInfo.GetInfoForTutorial();
				prefab = characters[0];
			} else {
				info = charInfo.GetInfo();
				prefab = characters[Random.Range(0, characters.Length)];
			}

			GameObject character = Instantiate(prefab, charactersPool);
			RectTransform rt = character.GetComponent<RectTransform>();
			rt.anchoredPosition3D = info.GetSpawnPosition();
			character.transform.localScale = info.GetScale();
			character.transform.eulerAngles = info.GetRotation();
			character.GetComponent<Renderer>().sortingOrder = info.GetZOrder();
			rt.DOAnchorPos3D(info.GetMoveToPos(), 1f);

			hiddenChars.Add(character, info);
		}
	}

	private void SetLevel(HASLevel nextLvl) {
		nella.NellaStartAnim();
		SpawnCharacters(nextLvl.GetChars());
		activate();
	}

	private void RunTutorial(HASLevel nextLvl) {
		nella.NellaStartAnim();
		SpawnCharacters(nextLvl.GetChars());
		StartCoroutine(TutorialCoroutine());
	}

	/// <summary>
	/// The hand taps on the character once it has peeked out.
	/// </summary>
	IEnumerator TutorialCoroutine() {
		// Waits a bit longer than the one-second peek slide. Only the tutorial's single character
		// is in the map, so the hand ends on it, and taps count only after this.
		yield return new WaitForSeconds(1.2f);
		foreach (GameObject character in hiddenChars.Keys) {
			tutorialHand.transform.position = character.transform.position;
		}
		tutorialHand.GetComponent<TutorialHand>().StartTapping();
		activate();
	}

	private void Found(GameObject character) {
		CharInfo.Info info = hiddenChars[character];
		hiddenChars.Remove(character);

		RefreshScore(1);
		ShowScoredPointsNearObject(character.transform.position, 1);
		nella.NellaYesAnim();

		// The found character slides back into hiding in half a second and is destroyed only then.
		character.GetComponent<RectTransform>().DOAnchorPos3D(info.GetSpawnPosition(), 0.5f).OnComplete(() => {
			Destroy(character);
		});

		// The tutorial ends after one find: the next play skips it, and after 1.5 s the level is
		// cleared and EndTutorial runs.
		if (actualGameMode == GameMode.TUTORIAL) {
			deactivate();
			tutorialHand.GetComponent<TutorialHand>().Reset();
			isFirstTimePlay = false;
			StartCoroutine(WaitAndDo(1.5f, () => {
				DestroyLevel();
				StartCoroutine(EndTutorial());
			}));
			return;
		}

		if (actualGameMode == GameMode.TIME) {
			goalCounter++;
			if (actualLevel < numberOfLevelsTimeMode - 1 && goalCounter == numberOfGoalToNextLvl) {
				goalCounter = 0;
				actualLevel++;
			}
		}

		// The freed placement comes back only after the new characters took theirs, so nobody
		// peeks out again at the same place at once.
		StartCoroutine(WaitAndDo(1f, () => {
			SpawnCharacters(levels[actualLevel].GetChars());
			charInfo.AddInfo(info);
		}));
	}

	/// <summary>
	/// Empties the pool and the map, and resets CharInfo, so the next round starts with every
	/// placement free; the distractor and Nella are left alone during the tutorial.
	/// </summary>
	protected override void DestroyLevel() {
		base.DestroyLevel();

		foreach (Transform character in charactersPool) {
			character.DOKill();
			Destroy(character.gameObject);
		}
		hiddenChars.Clear();
		charInfo.ResetCharInfo();

		if (actualGameMode != GameMode.TUTORIAL) {
			distractor.StopDistractor();
			nella.FadeOut(0.3f);
		}
	}

	protected override void PlayAgain() {
		base.PlayAgain();

		// Time mode has three levels of 70 seconds each with one to three characters. Relax mode
		// has two characters and no timer. The tutorial has one character.
		switch (actualGameMode) {
			case GameMode.TIME:
				actualLevel = 0;
				goalCounter = 0;
				levels = new HASLevel[numberOfLevelsTimeMode];
				levels[0] = new HASLevel(1, 70);
				levels[1] = new HASLevel(2, 70);
				levels[2] = new HASLevel(3, 70);
				break;
			case GameMode.RELAX:
				levels = new HASLevel[1];
				levels[0] = new HASLevel(2);
				break;
			case GameMode.TUTORIAL:
				levels = new HASLevel[1];
				levels[0] = new HASLevel(1);
				break;
			default:
				Debug.Log("[INFO] We are not operating on Hide And Seek game mode!");
				break;
		}

		// The tutorial has no distractor, score reset or countdown; the other modes start all
		// three, along with the current level.
		if (actualGameMode == GameMode.TUTORIAL) {
			RunTutorial(levels[0]);
		} else {
			nella.FadeIn(0.2f);
			distractor.gameObject.SetActive(true);
			distractor.StartCoroutine(distractor.StartDistractor());
			RefreshScore(0);
			SetLevel(levels[actualLevel]);
			corutineLevelCountDown = LevelCountDown(levels[actualLevel].GetTimer());
			StartCoroutine(corutineLevelCountDown);
		}
	}

	protected override void SkipComic() {
		base.SkipComic();

		// The first play ever forces tutorial mode, whatever mode was set before.
		if (isFirstTimePlay) {
			actualGameMode = GameMode.TUTORIAL;
			PlayAgain();
		} else {
			ChooseModeAndPlay();
		}
	}

	/// <summary>
	/// Set in Start; it is null until then.
	/// </summary>
	private static HideAndSeek privateSharedIstance;
	public static HideAndSeek sharedIstance () {
		return privateSharedIstance;
	}
}
