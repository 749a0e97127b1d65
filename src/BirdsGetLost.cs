/*
 * Runs a color-matching memory round: colored birdhouses open, close after a countdown, and the
 * player must tap the house matching the bird that then appears. Start picks a level table by game
 * mode, rotates the background and helper character, then goes through SkipComic to the tutorial
 * or to the chosen mode via PlayAgain. SetLevel builds the houses and the bird and starts
 * StartCountDown. CheckHouse handles a tap, and on a match Win scores and schedules the next
 * layout for the current mode. The fields _houses, _bird, _arrow and isEntry carry state between
 * these steps, which are chained by timed WaitAndDo callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;



public class BirdsGetLost : Engine {



	public GameObject nella;
	public GameObject[] birds;
	public GameObject house;
	public GameObject arrow;
	public GameObject[] supportChars;

	/// <summary>
	/// The instantiated helper character; its object name is the prefix for the "_yes", "_nope" and
	/// "_idle" animation names.
	/// </summary>
	[HideInInspector]
	private SkeletonAnimationManager supportChar;

	[HideInInspector]
	public GameObject tutorialHand;

	/// <summary>
	/// Pool of colors still unused in the current layout, refilled by InitPreSetColors and drained
	/// by the two pickers, so no two houses share a color.
	/// </summary>
	private List<HouseInterior.HouseColors> presetColors = new List<HouseInterior.HouseColors>();
	/// <summary>
	/// Per-mode level table; TIME has four entries indexed by Engine.actualLevel, the other modes
	/// have one.
	/// </summary>
	private BGLLevel[] levels;
	private const int numberOfLevelsTimeMode = 4;
	/// <summary>
	/// Static, so the rotation carries on across new instances; starting from 0, the first
	/// background used is bg-1.
	/// </summary>
	private static int backgroundIndex;
	/// <summary>
	/// Static rotation index into supportChars, cycling 0, 1, 2, so at least three prefabs are
	/// needed.
	/// </summary>
	private static int supportCharIndex;

	/// <summary>
	/// Level settings: number of houses, seconds the houses stay open before closing, and a timer
	/// that defaults to -1 when not given.
	/// </summary>
	struct BGLLevel {

		public BGLLevel(int house, float startTime, int timer = -1)
		{
			_house = house;
			_startTime = startTime;
			_timer = timer;
		}

		int _house;
		float _startTime;
		int _timer;

		public int GetHouse() { return this._house; }
		public float GetStartTime() { return this._startTime; }
		public int GetTimer() { return this._timer; }
	}

	/// <summary>
	/// When true, houses slide in from below and slide out on exit; when false they are placed
	/// directly at their positions.
	/// </summary>
	bool isEntry = true;
	[HideInInspector]
	public static bool isFirstTimePlay = true;

	BGL_Nella _nella;
	Bird _bird;
	Arrow _arrow;
	BirdHouse[] _houses;
	/// <summary>
	/// Index picked for the bird's color and used to choose the bird prefab; the pool is full when
	/// it is picked, so it equals the color's enum value.
	/// </summary>
	int selectedColorIndex;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		// This is the only assignment, so sharedIstance() returns null before Start has run.
		privateSharedIstance = this;

		_nella = GameObject.Find("Nella").GetComponent<BGL_Nella>();

		// TIME ramps from 3 houses open 3.5 s to 4 houses open 2.5 s, each with a 70 s timer;
		// PlayAgain rebuilds this table, and its RELAX entry uses 5 s instead of 3.
		switch(Engine.actualGameMode)
		{
			case GameMode.TIME:
				levels = new BGLLevel[numberOfLevelsTimeMode];
				levels[0] = new BGLLevel(3, 3.5f, 70);
				levels[1] = new BGLLevel(3, 3f, 70);
				levels[2] = new BGLLevel(4, 3f, 70);
				levels[3] = new BGLLevel(4, 2.5f, 70);
				break;
			case GameMode.RELAX:
				levels = new BGLLevel[1];
				levels[0] = new BGLLevel(4, 3f);
				break;
			case GameMode.TUTORIAL:
				levels = new BGLLevel[1];
				levels[0] = new BGLLevel(2, 5f);
			break;
			default: Debug.Log("[INFO] We are not operating on Birds Get Lost game mode!");
			break;
		}

		tutorialHand = GameObject.Find("TutorialHand");

		UpdateBackground();
		UpdateSupportChar();

		deactivate();

		// Decides between the first-play tutorial and normal mode selection.
		SkipComic();
	}

	/// <summary>
	/// Advances the static index through 1, 2, 3 and back to 1, then loads the matching background
	/// and balcony sprites from Resources.
	/// </summary>
	private void UpdateBackground()
	{
		if(backgroundIndex == 3)
		{
			backgroundIndex = 1;
		} else {
			backgroundIndex++;
		}

		GameObject.Find("Background").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Birds/bg-" + backgroundIndex + "/background");
		GameObject.Find("Balcony").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Birds/bg-" + backgroundIndex + "/bgl-balcony");
	}

	/// <summary>
	/// Spawns the current helper prefab under CanvasFront and then advances the index 0, 1, 2, 0.
	/// </summary>
	private void UpdateSupportChar()
	{	
		GameObject _supportChar = Instantiate(supportChars[supportCharIndex], GameObject.Find("CanvasFront").transform);
		// Copying the prefab name drops Unity's "(Clone)" suffix, which would otherwise break the
		// animation names built from it.
		_supportChar.name = supportChars[supportCharIndex].name;
		supportChar = _supportChar.GetComponent<SkeletonAnimationManager>();
		// Returns the helper to its idle loop after a reaction animation.
		supportChar.OnCompleteCallBack(SupportCharOnCompleteCallback);

		if(supportCharIndex == 2)
		{
			supportCharIndex = 0;
		} else {
			supportCharIndex++;
		}
	}

	/// <summary>
	/// Builds the fixed two-house tutorial: the correct orange house at 90% of screen width and a
	/// cyan decoy at 75%, with heights stepping by Screen.height / 3 (360 then 720 on a 1080-pixel
	/// screen).
	/// </summary>
	private void RunTutorial(BGLLevel nextLvl)
	{
		InitPreSetColors();

		
		float height = 0;

		_houses = new BirdHouse[2];


		HouseInterior.HouseColors birdColor = HouseInterior.HouseColors.ORANGE;
		GameObject rightPole = Instantiate(house, base.transform.parent);
		_houses[0] = rightPole.GetComponentInChildren<BirdHouse>();

		GameObject wrongPole = Instantiate(house, base.transform.parent);
		_houses[1] = wrongPole.GetComponentInChildren<BirdHouse>();
		

		height += Screen.height / (nextLvl.GetHouse() + 1f);
		float width = (Screen.width * 0.9f);
		// A depth of 10 is the distance from the camera at which the screen point is placed in
		// world space.
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(width, height, 10));
		rightPole.transform.position = position;

		height += Screen.height / (nextLvl.GetHouse() + 1f);
		width = (Screen.width * 0.75f);
		position = Camera.main.ScreenToWorldPoint(new Vector3(width, height, 10));
		wrongPole.transform.position = position;


		_houses[0].SetColorHouse(birdColor);
		_houses[0].isRightHouse = true;

		// Bird prefabs are indexed by color enum value, so the birds array must follow the
		// HouseColors order.
		GameObject bird = Instantiate(birds[(int) birdColor], base.transform.parent);	
		Vector3 birdPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.25f, Screen.height * 0.8f, 10));
		bird.transform.position = birdPosition;

		_bird = bird.GetComponent<Bird>();

		_houses[1].SetColorHouse(HouseInterior.HouseColors.CYAN);
		_houses[1].isRightHouse = false;



		// The bird stays hidden until TutorialCoroutine shows it after the smoke.
		_bird.gameObject.SetActive(false);

		StartCoroutine(TutorialCoroutine());
	}

	/// <summary>
	/// Timeline: smoke, bird shown after 0.2 s, both houses open after 0.8 s more, tapping hand on
	/// the correct house after 2.5 s, then activate after 0.5 s. The houses stay open, unlike in
	/// SetLevel.
	/// </summary>
	IEnumerator TutorialCoroutine()
	{
		GameObject smoke = Instantiate(Resources.Load("Smoke", typeof(GameObject)), _bird.transform.position, Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(0.2f);

		_bird.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.8f);

		_houses[0].OpenAnim();
		_houses[1].OpenAnim();
		yield return new WaitForSeconds(2.5f);
		tutorialHand.transform.position = _houses[0].transform.position;
		tutorialHand.GetComponent<TutorialHand>().StartTapping();
		yield return new WaitForSeconds(0.5f);

		activate();
	}

	/// <summary>
	/// Lays out N houses diagonally: heights step by Screen.height/(N+1), and widths start at 45%
	/// and add 60%/(N+1). For N = 4 this gives widths 57, 69, 81, 93% and heights 20, 40, 60, 80%.
	/// </summary>
	private void SetLevel(BGLLevel nextLvl)
	{
		InitPreSetColors();

		float height = 0;

		_houses = new BirdHouse[nextLvl.GetHouse()];

		float width = (Screen.width * 0.45f);

		// Taken first from the full pool so that selectedColorIndex equals the enum value and no
		// decoy house can also get this color.
		HouseInterior.HouseColors birdColor = GetPreSetColorBirdHouse();

		for (int i = 0; i < nextLvl.GetHouse(); i++)
		{
			GameObject pole = Instantiate(house, base.transform.parent);
			// Later poles are higher and further right, and draw on top of earlier ones.
			pole.GetComponent<SpriteRenderer>().sortingOrder = 3 + i;
			_houses[i] = pole.GetComponentInChildren<BirdHouse>();

			height += Screen.height / (nextLvl.GetHouse() + 1f);
			width += (Screen.width * 0.6f) / (nextLvl.GetHouse() + 1f);
			Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(width, height, 10));
			// The start point sits a fifth of the screen width below the bottom edge, so the pole
			// rises into view.
			Vector3 initialPosition = Camera.main.ScreenToWorldPoint(new Vector3(width, -Screen.width * 0.2f, 10));

			pole.transform.position = initialPosition;

			if(isEntry)
			{
				SoundManager.sharedInstance.PlayFromContainerSounds("bgl_houseappear");
				// Durations are staggered at 0.4, 0.8, 1.2 and 1.6 s, so the poles arrive one
				// after another.
				pole.transform.DOMove(position, 0.4f * (i + 1)).SetEase(Ease.OutBack, 0.5f);
			} else {
				pole.transform.position = position;
			}


			// Mirrors every even-index pole's child "Pole" horizontally, so the poles alternate
			// direction.
			if(i % 2 == 0)
			{
				Vector3 newScale = pole.transform.Find("Pole").localScale;
				newScale.x *= -1;

				pole.transform.Find("Pole").localScale = newScale;
			}

			_houses[i].SetColorHouse(GetPreSetColors());
		}

		// One random house is repainted with the bird's color, and it is the only house with that
		// color because the decoys drew from the pool without it.
		int index = Random.Range(0, _houses.Length);
		_houses[index].SetColorHouse(birdColor);
		_houses[index].isRightHouse = true;

		Vector3 birdPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.3f, Screen.height * 0.65f, 10));
		SoundManager.sharedInstance.PlayFromContainerSounds("bgl_birdappear");
		GameObject smoke = (GameObject)Instantiate(Resources.Load("Smoke", typeof(GameObject)), birdPosition, Quaternion.identity);

		// The bird appears 0.2 s after its smoke puff.
		StartCoroutine(WaitAndDo(0.2f, () =>
		{
			GameObject g = Instantiate(birds[selectedColorIndex], this.transform.parent);
			g.transform.position = birdPosition;

			_bird = g.GetComponent<Bird>();
		}));
		

		if(isEntry)
		{
			// With entry animations the countdown starts 0.6 s later.
			StartCoroutine(WaitAndDo(0.6f, () =>
			{
				StartCoroutine(StartCountDown(nextLvl.GetStartTime()));
			}));
		} else {
			StartCoroutine(StartCountDown(nextLvl.GetStartTime()));
		}
	}

	/// <summary>
	/// Fills the pool with every color below size, six in all, in enum order.
	/// </summary>
	private void InitPreSetColors()
	{
		presetColors.Clear();

		for (int i = 0; i < (int)HouseInterior.HouseColors.size; i++)
		{
			presetColors.Add((HouseInterior.HouseColors)i);		
		}
	}

	/// <summary>
	/// Random pick without replacement; Random.Range's int maximum is exclusive, and the pool must
	/// not be empty.
	/// </summary>
	private HouseInterior.HouseColors GetPreSetColors()
	{
		HouseInterior.HouseColors colorToPreSet;
		
		int index = Random.Range(0, presetColors.Count);
		colorToPreSet = presetColors[index];
		presetColors.RemoveAt(index);

		return colorToPreSet;
	}

	/// <summary>
	/// Same as GetPreSetColors, but also records the picked index for choosing the bird prefab.
	/// </summary>
	private HouseInterior.HouseColors GetPreSetColorBirdHouse()
	{
		HouseInterior.HouseColors colorToPreSet;
		
		int index = Random.Range(0, presetColors.Count);
		colorToPreSet = presetColors[index];
		selectedColorIndex = index;
		presetColors.RemoveAt(index);

		
		
		return colorToPreSet;
	}

	/// <summary>
	/// Opens every house for time − 1 seconds, closes them, then reveals the bird one second later.
	/// For a start time of 3.5, the houses stay open for 2.5 s and the bird appears at 3.5 s.
	/// </summary>
	private IEnumerator StartCountDown(float time)
	{
		deactivate();
		
		for (int i = 0; i < _houses.Length; i++)
		{
			_houses[i].OpenAnim();
		}

		time--;
		yield return new WaitForSeconds(time);

		for (int i = 0; i < _houses.Length; i++)
		{
			_houses[i].CloseAnim();
		}

		yield return new WaitForSeconds(1f);
		_bird.gameObject.SetActive(true);

		activate();
	}

	/// <summary>
	/// Plays the success reactions, adds 2 points after 1.4 s, then schedules the next layout
	/// according to the game mode.
	/// </summary>
	private void Win(BirdHouse house)
	{
		_bird.BirdYesAnim();
		_bird.BirdToHouse(house.transform.position);
		_arrow.MoveArrow(house.transform.position);
		supportChar.RunAnimation(supportChar.name + "_yes");

		StartCoroutine(WaitAndDo(1.4f, () =>
		{
			RefreshScore(1 * 2);
			ShowScoredPointsNearObject(house.transform.position, 1 * 2);
		}));

		// After 2 s it compares this level's house count with the next one's (4 at the last
		// level). From level 1 (3 houses) to level 2 (4) the houses exit and new ones slide in;
		// from level 0 to 1 (3 and 3) the winning house closes and the new layout appears in
		// place.
		if(Engine.actualGameMode == GameMode.TIME)
		{
			StartCoroutine(WaitAndDo(2, () =>
			{
				int currentHouses = levels[Engine.actualLevel].GetHouse();
				int newHouses = 4;

				if(Engine.actualLevel < 3)
				{
					int nextLevel = Engine.actualLevel + 1;
					newHouses = levels[nextLevel].GetHouse();
				}

				isEntry = currentHouses != newHouses;
				

				Destroy(_arrow.gameObject);

				if(isEntry)
				{
					ExitHouses();					
				} else {
					house.CloseAnim();
				}


				// After another second, clears the old objects, advances the level and builds the
				// new layout.
				StartCoroutine(WaitAndDo(1, () =>
				{			
					DestroyGameobjectsLevel();
					NextLvl();
					SetLevel(levels[Engine.actualLevel]);
				}));
			}));

			
			Debug.Log("You win");
		} 
		else if(Engine.actualGameMode == GameMode.TUTORIAL)
		{
			// Ends first-play routing. After 4 s the houses exit, 1 s later everything is cleared
			// and EndTutorial runs, and isEntry is reset so the next level slides in.
			isFirstTimePlay = false;
			StartCoroutine(WaitAndDo(4f, () =>
			{
				ExitHouses();
				
				StartCoroutine(WaitAndDo(1, () =>
				{
					DestroyGameobjectsLevel();
					StartCoroutine(EndTutorial());
				}));

				isEntry = true;
			}));
				
		} else if(Engine.actualGameMode == GameMode.RELAX) {
			// RELAX repeats its single level after 3 s, rebuilt in place without entry animations.
			StartCoroutine(WaitAndDo(3, () =>
			{
				isEntry = false;
				DestroyGameobjectsLevel();

				house.CloseAnim();

				SetLevel(levels[Engine.actualLevel]);
			}));
		}

		// Reparents the arrow while keeping its world position, so it stays put when Nella rotates
		// back to zero.
		StartCoroutine(WaitAndDo(2f, () =>
		{
			Vector3 pos = _arrow.transform.position;
			_arrow.transform.SetParent(nella.transform.parent);
			_arrow.transform.position = pos;

			_nella.transform.DORotate(Vector3.zero, 0.5f);
		}));
	}

	/// <summary>
	/// Advances only in TIME mode and stops at index 3, the last TIME level.
	/// </summary>
	private void NextLvl()
	{
		if(Engine.actualGameMode == GameMode.TIME && Engine.actualLevel < 3)
		{
			Engine.actualLevel++;
		}
	}

	/// <summary>
	/// Drops each house's pole below the screen; the loop count comes from the level table, so it
	/// must match _houses.Length.
	/// </summary>
	private void ExitHouses()
	{
		Destroy(_arrow.gameObject);
		for (int i = 0; i < levels[Engine.actualLevel].GetHouse(); i++)
		{
			Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(
				_houses[i].transform.parent.transform.position.x, 
				-Screen.height * 0.3f, 
				10));
			
			_houses[i].transform.parent.transform.DOMoveY(end.y, 0.4f).SetEase(Ease.InBack, 0.5f);
			SoundManager.sharedInstance.PlayFromContainerSounds("bgl_houseappear");
		}
	}

	/// <summary>
	/// Turns off input handling first. A correct house triggers the bow shot and Win 1.1 s later; a
	/// wrong one plays the nope reactions, opens the house for 1 s, and reactivates 1 s after it
	/// closes.
	/// </summary>
	public void CheckHouse(BirdHouse house)
	{
		deactivate();
		
		if(house.isRightHouse)
		{
			_nella.BowShootingAnimation();

			// The arrow is spawned as a child of Nella at a fixed anchored offset, so it follows
			// her rotation until Win reparents it.
			_arrow = Instantiate(arrow, _nella.transform).GetComponent<Arrow>();
			_arrow.transform.localScale = Vector3.one;
			_arrow.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(51.0f, 1.5f, 0.0f);

			
			Vector3 dir = house.transform.position - base.transform.position;
			dir.Normalize();
			// Nella turns toward the house by a fifth of this angle; a house at 45° turns her 9°.
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

			_nella.transform.DORotate(Quaternion.Euler(0, 0, angle * 0.2f).eulerAngles, 1).SetEase(Ease.OutSine);
			house.OpenAnim();

			StartCoroutine(WaitAndDo(1.1f, () =>
			{
				Win(house);
			}));
		} else {
			_bird.BirdNopeAnim();

			_nella.NellaNopeAnimation();
			supportChar.RunAnimation(supportChar.name + "_nope");

			StartCoroutine(WaitAndDo(0, () =>
			{
				house.OpenAnim();
				StartCoroutine(WaitAndDo(1, () =>
				{
					house.CloseAnim();
					StartCoroutine(WaitAndDo(1, () =>
					{
						activate();
					}));
				}));
			}));
			
			Debug.Log("You lose");
		}
	}

	/// <summary>
	/// Clears the level objects and fades out Nella and the helper character, except in the
	/// tutorial.
	/// </summary>
	protected override void DestroyLevel()
	{
		base.DestroyLevel();

		DestroyGameobjectsLevel();

		if(Engine.actualGameMode != GameMode.TUTORIAL)
		{
			_nella.FadeOut(0.3f);
			supportChar.Fade(0, 0.3f);
		}
	}

	/// <summary>
	/// Rebuilds the level table for the current mode (TIME restarts at level 0). Outside the
	/// tutorial it builds the level, starts the level timer stored in corutineLevelCountDown and
	/// fades the characters in; in the tutorial it runs RunTutorial instead.
	/// </summary>
	protected override void PlayAgain()
	{
		base.PlayAgain();
		

		switch(Engine.actualGameMode)
		{
			case GameMode.TIME:
				Engine.actualLevel = 0;
				levels = new BGLLevel[numberOfLevelsTimeMode];
				levels[0] = new BGLLevel(3, 3.5f, 70);
				levels[1] = new BGLLevel(3, 3f, 70);
				levels[2] = new BGLLevel(4, 3f, 70);
				levels[3] = new BGLLevel(4, 2.5f, 70);
				break;
			case GameMode.RELAX:
				levels = new BGLLevel[1];
				levels[0] = new BGLLevel(4, 5f);
				break;
			case GameMode.TUTORIAL:
				levels = new BGLLevel[1];
				levels[0] = new BGLLevel(2, 5f);
			break;
			default: Debug.Log("[INFO] We are not operating on Birds Get Lost game mode!");
			break;
		}

		if(Engine.actualGameMode != GameMode.TUTORIAL)
		{
			SetLevel(levels[Engine.actualLevel]);
			corutineLevelCountDown = LevelCountDown(levels[Engine.actualLevel].GetTimer());
			_nella.FadeIn(0.2f);
			supportChar.Fade(1, 0.2f);
			StartCoroutine(corutineLevelCountDown);
			RefreshScore(0);			
		} else {
			RunTutorial(levels[0]);
		}
	}

	
	/// <summary>
	/// The first play forces TUTORIAL mode regardless of the mode chosen before.
	/// </summary>
	protected override void SkipComic() 
	{
		base.SkipComic();

		if(isFirstTimePlay)
		{
			Engine.actualGameMode = GameMode.TUTORIAL;
			PlayAgain();
		} else {
			ChooseModeAndPlay();
		}
	}

	/// <summary>
	/// Destroys the bird, the arrow if one exists, and each house together with its parent pole.
	/// </summary>
	void DestroyGameobjectsLevel()
	{
		Destroy(_bird.gameObject);

		if(_arrow != null)
		Destroy(_arrow.gameObject);

		for (int i = 0; i < _houses.Length; i++)
		{
			Destroy(_houses[i].gameObject);
			Destroy(_houses[i].transform.parent.gameObject);
		}
	}

	/// <summary>
	/// When a "_yes" or "_nope" reaction finishes, switches to the looping idle; other animations
	/// ending, idle included, are ignored.
	/// </summary>
	void SupportCharOnCompleteCallback(TrackEntry entry)
	{
		if(entry.animation.Name == supportChar.name + "_nope" || entry.animation.Name == supportChar.name + "_yes")
		{
			supportChar.RunAnimation(supportChar.name + "_idle", loop: true);
		}
	}

	/// <summary>
	/// Static access to the running instance, set in Start.
	/// </summary>
	private static BirdsGetLost privateSharedIstance;
	public static BirdsGetLost sharedIstance ()
	{
		return privateSharedIstance;
	}

}
