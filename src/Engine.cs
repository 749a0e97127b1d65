/*
 * Base controller for a minigame scene. Start looks up the shared UI by scene object name, wires
 * the menu, play-again, next-game and reward buttons, hides the panels and sends a start event to
 * Mixpanel. In timed rounds, LevelCountDown ends play at zero: it turns input off, calls the
 * overridable DestroyLevel and runs ActiveWinScreen, which fills the heart bar with the score
 * before revealing the buttons. The level number and game mode are static, so they outlive the
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class Engine : InteractiveLayer {
	public enum GameMode {
		TIME,
		RELAX,
		TUTORIAL,
		// The name Plant and Vegetable use for the timed mode.
		MULTI_PLAYER = TIME
	};
	protected Text uiGameCounter;
	protected Text uiGameScore;
	protected GameObject panelMenu;
	protected GameObject comicPanel;
	protected GameObject winScreen;
	protected GameObject winNella;
	protected GameObject timeBar;
	protected GameObject darkPanelUI;
	protected int score;
	[HideInInspector]
	public static int actualLevel;
	[HideInInspector]
	public static GameMode actualGameMode = GameMode.TIME;
	protected IEnumerator corutineLevelCountDown;
	/// <summary>
	/// Set while a countdown runs, so a second LevelCountDown call exits at once instead of
	/// starting a second timer.
	/// </summary>
	protected bool levelCountDownIsPlay;

	// Use this for initialization
	protected virtual void Start () {
		// GameObject.Find only sees active objects, so these lookups must run before the panels
		// are hidden at the end of Start.
		uiGameCounter = GameObject.Find("Counter").GetComponent<Text>();
		uiGameScore = GameObject.Find("Score").GetComponent<Text>();
		panelMenu = GameObject.Find("PanelMenu");
		comicPanel = GameObject.Find("Comic");
		timeBar = GameObject.Find("Bar");
		winScreen = GameObject.Find("WinScreen");
		winNella = GameObject.Find("NellaWinScreen");
		darkPanelUI = GameObject.Find("UIDarkPanel");

		GameObject.Find("MenuButton").GetComponent<ButtonHandler>().AddActionButton(()=>{
			GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));

			mixpanel.Value gameDetail = new mixpanel.Value();
			gameDetail["Game Title"] = Menu.GetGameSelected();
			gameDetail["Source"] = "map";
			gameDetail["Mode"] = GetGameMode();
			gameDetail["Game Ending Level"] = actualLevel + 1;
			mixpanel.Mixpanel.Track("Minigame Closed", gameDetail);

			mixpanel.Value gameMapOpen = new mixpanel.Value();
			gameMapOpen["Game Title"] = Menu.GetGameSelected();
			gameMapOpen["Game Type"] = "minigame";
			mixpanel.Mixpanel.Track("Map Clicked", gameMapOpen);
		});

		GameObject.Find("MenuButton").GetComponent<ButtonHandler>().AddActionOnDownButton(()=>{
			SoundManager.sharedInstance.PlayFromContainerSounds("button_home");
		});

		foreach (ButtonHandler b in panelMenu.GetComponentsInChildren<ButtonHandler> ()) {

			if(b.name == "PlayAgain"){
				b.AddActionButton(()=>{

					activate();
					PlayAgain();

					mixpanel.Value gamePlayAgain = new mixpanel.Value();
					gamePlayAgain["Game Title"] = Menu.GetGameSelected();
					mixpanel.Mixpanel.Track("Play Again Clicked", gamePlayAgain);

					mixpanel.Value gameDetail = new mixpanel.Value();
					gameDetail["Game Title"] = Menu.GetGameSelected();
					gameDetail["Source"] = "play again";
					gameDetail["Mode"] = GetGameMode();
					mixpanel.Mixpanel.Track("Minigame Start", gameDetail);
				});
				b.AddActionOnDownButton (()=>{
					SoundManager.sharedInstance.PlayFromContainerSounds("button_rs02");

				});
			}
			if(b.name == "NextGame"){
				b.AddActionButton(NextGameCallback );
			}

			if(b.name == "Reward"){
				// Below three unlocked basic cards the reward button is hidden, so GameObject.Find
				// in ActiveWinScreen misses it and skips its pop-in animation.
				if(PlayerPrefs.GetInt("basicCardsUnlocked") < 3) {  
					b.gameObject.SetActive(false);	
				}
				b.AddActionButton(()=>{
					SoundManager.sharedInstance.PlayFromContainerSounds("button_rs02");
					GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
					StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Memory/MemoryCollector"));
					PlayerPrefs.SetString("Reward Opened Source", "win screen");

				});

			}


		}
			
		panelMenu.SetActive(false);
		comicPanel.SetActive(false);
		winScreen.SetActive(false);
		winNella.SetActive(false);
		darkPanelUI.SetActive(false);

		timeBar.SetActive(false);

		uiGameScore.transform.parent.gameObject.SetActive(false);
		actualLevel = 0 ;
		mixpanel.Value startGameDetail = new mixpanel.Value();
		startGameDetail["Game Title"] = Menu.GetGameSelected();
		// NextGameCallback stores this value for the next scene, for example "previous game".
		startGameDetail["Source"] = PlayerPrefs.GetString("Minigame Source");
		startGameDetail["Mode"] = GetGameMode();
		mixpanel.Mixpanel.Track("Minigame Start", startGameDetail);
	}

	void OnDestroy(){
		StopAllCoroutines();
		// KillAll stops every DOTween tween, not only this object's, so no tween outlives this
		// controller.
		DG.Tweening.DOTween.KillAll();
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// Escape goes to the menu through the loading screen without the analytics events the menu
		// button sends.
		if(Input.GetKeyDown(KeyCode.Escape)){
			GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));
		}
		
	}
	protected virtual void PlayAgain(){
		actualLevel = 0;
		// GetComponentInChildren skips inactive objects, so the heart's card status is reset only
		// while the win screen is still showing.
		if((winScreen.activeSelf))
		   winScreen.GetComponentInChildren<Heart>().ResetWinScreenCardStatus ();
		panelMenu.SetActive(false);
		winNella.SetActive (false);
		winScreen.SetActive(false);
		darkPanelUI.SetActive (false);
	}

	/// <summary>
	/// Counts whole seconds down from time, updating the counter and time bar; the loop ends only
	/// when the value reaches exactly zero, so time must not be negative. With time 3 the counter
	/// shows 3, 2, 1, 0 a second apart, then the round ends.
	/// </summary>
	protected IEnumerator LevelCountDown(int time){
		// Relax and tutorial rounds have no clock: the counter is blanked and the bar hidden.
		if(actualGameMode == GameMode.RELAX || actualGameMode == GameMode.TUTORIAL){
			uiGameCounter.text = string.Empty;
			timeBar.SetActive(false);
			yield break;
		}
		if(levelCountDownIsPlay){
			yield break;
		}
		timeBar.SetActive(true);
		levelCountDownIsPlay = true;
		timeBar.GetComponent<TimeBar> ().StartTimeBar (time);
		uiGameCounter.text = time.ToString();
		var wait = new WaitForSeconds(1);
		while(time != 0)
		{
			yield return wait;
			uiGameCounter.text = --time + string.Empty;
		}

		deactivate();
		uiGameCounter.text = "Time Out!";
		// Coroutines are stopped before ActiveWinScreen starts, so the win screen is not among
		// those stopped.
		StopAllCoroutines ();
		DestroyLevel();
		StartCoroutine(ActiveWinScreen());
		darkPanelUI.SetActive(true);
		levelCountDownIsPlay = false;
	}
	protected virtual void DestroyLevel(){
		
	}

	/// <summary>
	/// A positive value adds to the score and plays the points sound; zero or negative resets it.
	/// With score 5, RefreshScore(3) gives 8, then RefreshScore(0) gives 0.
	/// </summary>
	protected void RefreshScore(int scoreToAdd){
		if(scoreToAdd > 0 ){
			this.score  += scoreToAdd;
			SoundManager.sharedInstance.PlayFromContainerSounds("ws_gainpoints");
		}else{
			this.score  = 0;

		}
		uiGameScore.text = this.score.ToString();
	}

	protected virtual void SkipComic(){
		comicPanel.SetActive(false);
	}

	/// <summary>
	/// The next scene loads only when unlockGame is 1; the closed and next-game events are tracked
	/// either way.
	/// </summary>
	protected virtual void NextGameCallback(){
		SoundManager.sharedInstance.PlayFromContainerSounds("button_rs02");
		PlayerPrefs.SetString("Minigame Source", "previous game");
		if(PlayerPrefs.GetInt("unlockGame") == 1){
			GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene(
				Menu.NextGame()));
		}

		mixpanel.Value gameDetail = new mixpanel.Value();
		gameDetail["Game Title"] = Menu.GetGameSelected();
		gameDetail["Source"] = "map";
		gameDetail["Mode"] = GetGameMode();
		gameDetail["Game Ending Level"] = actualLevel + 1;
		mixpanel.Mixpanel.Track("Minigame Closed", gameDetail);

		mixpanel.Value gameDetailNG = new mixpanel.Value();
		gameDetailNG["Game Title"] = Menu.GetGameSelected();
		mixpanel.Mixpanel.Track("Next Game Clicked", gameDetailNG);
	}

	protected IEnumerator WaitAndDo(float time, System.Action action){
		yield return new WaitForSeconds(time);
		action ();
	}

	protected IEnumerator ActiveWinScreen(){

		if (score >= 20) { 
			mixpanel.Value gameDetail = new mixpanel.Value ();
			gameDetail ["Game Title"] = Menu.GetGameSelected ();

			mixpanel.Mixpanel.Track ("Reward Card Unlocked", gameDetail);
		}

	
		SoundManager.sharedInstance.PlayJingle("ws_music");
		SoundManager.sharedInstance.PlayFromContainerSounds("ws_nella");

		winNella.SetActive(true);
		winNella.GetComponent<NellaWinScreen>().NellaWinScreenAnimation();

		winScreen.SetActive(true);

		// Waits until the heart bar has filled with the score before showing the menu panel.
		yield return StartCoroutine (winScreen.GetComponentInChildren<Heart> ().ChargeBar (score));

		panelMenu.SetActive(true);
		// The panel must be active before these Find calls; the buttons start at zero scale so
		// they can pop in later.
		Transform playAgain = GameObject.Find("PlayAgain").transform;
		Transform nextGame = GameObject.Find("NextGame").transform;
		playAgain.localScale = Vector3.zero;
		nextGame.localScale = Vector3.zero;

		if(GameObject.Find("Reward")){
			Transform reward = GameObject.Find("Reward").transform;
			reward.localScale = Vector3.zero;
			reward.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack).OnComplete(() => {
				Transform rewardButtonLight = reward.transform.Find("RewardButtonLight");
				rewardButtonLight.GetComponent<Image>().DOColor(
					new Color(1,1,1,1), 0.2f
				).SetLoops(2, LoopType.Yoyo);
			});
		}

		// && binds before ||, so the one-second wait applies below 20 points, or at 20 or more
		// when unlockGame is 0 with over two basic cards, or all cards are unlocked. Example:
		// score 25, unlockGame 1, three basic cards and some cards still locked gives four
		// seconds.
		if (score < 20 || 
			(score >= 20 && (PlayerPrefs.GetInt ("unlockGame") == 0 && PlayerPrefs.GetInt ("basicCardsUnlocked") > 2 || CardsManager.isAllCardsUnlocked()))) {
			yield return new WaitForSeconds(1);
		}
		else {
			yield return new WaitForSeconds(4);
		}


		nextGame.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);
		playAgain.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);

		mixpanel.Value gameDetailWS = new mixpanel.Value();
		gameDetailWS["Game Title"] = Menu.GetGameSelected();
		gameDetailWS["Game Type"] = "minigame";
		mixpanel.Mixpanel.Track("Win Screen", gameDetailWS);
	}

	/// <summary>
	/// Half a second after the tutorial, starts a real round in the chosen mode.
	/// </summary>
	protected IEnumerator EndTutorial(){
		yield return new WaitForSeconds(0.5f);
		ChooseModeAndPlay();
	}

	protected void ChooseModeAndPlay(){
		uiGameScore.transform.parent.gameObject.SetActive(true);
		// isTrainingModeOn defaults to 0, which gives the timed mode; any other value picks relax.
		if(PlayerPrefs.GetInt("isTrainingModeOn", 0) == 0){
			timeBar.SetActive(true);
			actualGameMode = GameMode.TIME;
		}else{
			timeBar.SetActive(false);
			actualGameMode = GameMode.RELAX;
		}
		PlayAgain();
		
	}

	/// <summary>
	/// Analytics label for the mode; MULTI_PLAYER shares TIME's value and so reports "time".
	/// </summary>
	private string GetGameMode(){
		if (actualGameMode == GameMode.TUTORIAL) {
			return "tutorial";
		} else if (actualGameMode == GameMode.RELAX) {
			return "relax";
		} else if (actualGameMode == GameMode.TIME) {
			return "time";
		}
		return string.Empty;
	}

	/// <summary>
	/// Spawns a "+points" label under the foreground UI layer at the given world position; over one
	/// second it drifts 50 units right and up while fading.
	/// </summary>
	public void ShowScoredPointsNearObject(Vector3 position, int points){
		GameObject pointsImage = Instantiate (Resources.Load("PointsImage", typeof(GameObject)),
			                         GameObject.Find("GameUIForegroundLayer").transform) as GameObject;
		pointsImage.transform.position = position;
		pointsImage.GetComponent<Text>().text = "+" + points;
		float time = 1f;
		pointsImage.transform.DOLocalMove (new Vector3 (50, 50, 0) + pointsImage.transform.localPosition, time);
		pointsImage.GetComponent<Text>().DOFade(0, time);

		SoundManager.sharedInstance.PlayFromContainerSounds ("right");
	}

	/// <summary>
	/// True when the score is a multiple of three, including zero: 0, 3 and 6 qualify, 4 does not.
	/// </summary>
	public bool ShouldPlayNellaYesAnimation(){
		return this.score % 3 == 0;
	}
}
