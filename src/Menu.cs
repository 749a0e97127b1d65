/*
 * Runs the game-selection map. Start labels the analytics user as free or paid, finds its scene
 * objects, either slides the scroll background in or places it for the last chosen game, and sets
 * up the reward button and lock visuals. A game button records the choice and then either opens
 * the offer video for a locked game or saves the scroll position and loads that game. gameSelected
 * and scrollViewOffset are static, so they survive scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CompleteProject;
using mixpanel;

public class Menu : MonoBehaviour, ParentGateDelegate {
	
	const float scrollViewDefaultOffset = 550.0f;
	
	GameObject mainPanel, eventSystem;
	Image impkinsButtonLock, willowButtonLock, shapeButtonLock, birdsButtonLock;

	RectTransform scrollBackground;
	VideoPlayerOfferScreen videoPlayerOfferScreen;
	/// <summary>
	/// Set in Start, so SharedInstance returns null until a Menu has started.
	/// </summary>
	static Menu privateSharedInstance;


	public static Menu SharedInstance ()
	{
		return privateSharedInstance;
	}


	/// <summary>
	/// SettingsPage hides itself in Awake, and passing the parent gate shows it again.
	/// </summary>
	public void PerformParentGateAction(){
		SettingsPage.SharedInstance().gameObject.SetActive(true);
	}

	/// <summary>
	/// MENU is 1, so HIDEANDSEEK is 2 and SHAPEOBJECTSAREMIXED is 6. GameButtonCallback passes
	/// these numbers to scene loading, so renumbering changes the number passed.
	/// </summary>
	public enum Game {MENU = 1, HIDEANDSEEK, BIRDSGETLOST, IMPKINSGETHUNGRY, WILLOWNEEDSSUPPORT, SHAPEOBJECTSAREMIXED};
	static Game gameSelected;
	static float scrollViewOffset = scrollViewDefaultOffset;
	// Use this for initialization
	void Start () {
		privateSharedInstance = this;
		PlayerPrefs.SetInt ("unlockGame", PlayerPrefs.GetInt("unlockGame", 0));
		if(PlayerPrefs.GetInt("unlockGame") == 0){
			Mixpanel.Register("User Type", "free");
			Mixpanel.people.Set("User Type", "free");
		}else{
			Mixpanel.Register("User Type", "paid");
			Mixpanel.people.Set("User Type", "paid");
		}

		mainPanel = GameObject.Find("MainPanel");
		eventSystem = GameObject.Find("EventSystem");
		scrollBackground = GameObject.Find ("ScrollBackground").GetComponent<RectTransform>();
		videoPlayerOfferScreen = GameObject.Find("VideoPlayerOfferScreen").GetComponent<VideoPlayerOfferScreen>();

		Debug.Log ("YOLO" + PlayerPrefs.GetInt ("isShowMenu", 0));
		// A set flag makes the map slide in once, and ShowScrollMenu clears it. Otherwise the map
		// jumps straight to its position.
		if (PlayerPrefs.GetInt ("isShowMenu", 0) == 1) {
			ShowScrollMenu ();
		} else {
			SetPositionScrollMenu ();
		}



		ButtonHandler reward = GameObject.Find ("Reward").GetComponent<ButtonHandler> ();
		// CardsManager starts basic cards at 2, so the reward button appears only after at least
		// one card has been earned.
		if (PlayerPrefs.GetInt ("basicCardsUnlocked") < 3) {
			reward.gameObject.SetActive (false);
		}
		reward.AddActionButton (() => {
			GameObject LoadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(LoadingScreen.GetComponent<SceneLoader>().LoadScene("MemoryCollector"));
			PlayerPrefs.SetString("Reward Opened Source", "home reward button");
		});
		reward.GetComponent<ButtonHandler> ();
		reward.AddActionOnDownButton (() => {
			SoundManager.sharedInstance.PlayFromContainerSounds("button_rs02", false);
		});

		IAPUnlocker (PlayerPrefs.GetInt ("unlockGame") == 1);
		Input.multiTouchEnabled = false;
	}
		
	IEnumerator WaitAndDo(float time, System.Action action)
	{
		yield return new WaitForSeconds(time);
		action();
	}

	void Update(){
		// While the offer screen is showing, Escape is left to OfferScreen.Update, which closes
		// it.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!videoPlayerOfferScreen.offerScreen.activeInHierarchy)
				ReturnToTitleScreen();
		}
	}

	void ShowScrollMenu(){
		// Input is blocked for the whole slide, which is the 0.2 s wait plus the 3 s tween. The
		// callback then re-enables the event system.
		eventSystem.SetActive(false);
		Sequence m_seq = DOTween.Sequence ();
		m_seq.AppendInterval(0.2f);
		m_seq.Append (scrollBackground.DOAnchorPosX (scrollViewDefaultOffset, 3f));
		m_seq.AppendCallback (() => {
			eventSystem.SetActive (true);
		});
		PlayerPrefs.SetInt ("isShowMenu", 0);
		Debug.Log("leadlsllsl");
	}

	void SetPositionScrollMenu ()
	{
		// Each game maps to a fixed x: HIDEANDSEEK and BIRDSGETLOST to 750, IMPKINSGETHUNGRY to 0,
		// and the other two to -750. MENU, or the unset default of 0, falls through to the offset
		// saved by GameButtonCallback.
		if (gameSelected == Game.HIDEANDSEEK || gameSelected == Game.BIRDSGETLOST) {
			scrollBackground.anchoredPosition3D = new Vector3 (750, 0, 0);
			return;
		} else if (gameSelected == Game.IMPKINSGETHUNGRY) {
			scrollBackground.anchoredPosition3D = Vector3.zero;
			return;
		} else if (gameSelected == Game.SHAPEOBJECTSAREMIXED || gameSelected == Game.WILLOWNEEDSSUPPORT) {
			scrollBackground.anchoredPosition3D = new Vector3 (-750, 0, 0);
			return;
		}
		scrollBackground.anchoredPosition3D = new Vector3 (scrollViewOffset, 0, 0);
	}

	public void ReturnToTitleScreen(){
		GameObject LoadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
		StartCoroutine(LoadingScreen.GetComponent<SceneLoader>().LoadScene("TitleScreen/TitleScreen"));

		Mixpanel.Track ("Home Clicked");
	}

	public void IAPUnlocker(bool unlock){
		// GetComponentsInChildren puts the button's own Image at index 0. Only buttons with a
		// child Image are touched, and index 1 is the overlay toggled here. Each such button needs
		// a ParticleSystem.
		foreach (Button button in mainPanel.GetComponentsInChildren<Button>()) {
			if (button.GetComponentsInChildren<Image> ().Length > 1) {
				button.GetComponentsInChildren<Image> () [1].gameObject.SetActive (!unlock);
				if (unlock) {
					button.GetComponentsInChildren<ParticleSystem> () [0].Play ();
				} else {
					button.GetComponentsInChildren<ParticleSystem> () [0].Stop ();
				}
			}
		}
		GameObject.Find ("Unlock").SetActive (!unlock);
	
	}

	public void IAPUnlockerWithAnimation(){
		SoundManager.sharedInstance.PlayFromContainerSounds("select_game_release", false);

		foreach (Button button in mainPanel.GetComponentsInChildren<Button>()) {
			if (button.GetComponentsInChildren<Image>().Length > 1) {
				// Fades the overlay over 0.5 s instead of hiding it, and plays particle systems 0
				// and 2, so each matching button needs at least three.
				button.GetComponentsInChildren<Image> () [1].DOFade (0.0f, 0.5f);
				button.GetComponentsInChildren<ParticleSystem> () [0].Play ();
				button.GetComponentsInChildren<ParticleSystem> () [2].Play ();
			}
		}
		GameObject.Find ("Unlock").SetActive(false);
	}

	public static int NextGame ()
	{
		// Cycles through the games. For example, WILLOWNEEDSSUPPORT (5) goes to
		// SHAPEOBJECTSAREMIXED (6), and 6 wraps to HIDEANDSEEK (2).
		if(gameSelected < Game.SHAPEOBJECTSAREMIXED){
			gameSelected = gameSelected + 1;
		}else{
			gameSelected = Game.HIDEANDSEEK;
		}

		return (int)gameSelected;
	
	}

	public void MixPanelViewOfferScreenCallBack(){
		Value offerScreenViewedProperty = new Value();
		offerScreenViewedProperty ["Source"] = "home button";
		Mixpanel.Track ("Offer Screen Viewed", offerScreenViewedProperty);
		// OfferScreen reads this source when it tracks its buy and close taps.
		PlayerPrefs.SetString ("Offer Screen Source", "home button");
	}

	public void MixPanelSettingsCallBack(){
		Mixpanel.Track ("Settings");
	}

	public static string GetGameSelected(){
		if(gameSelected == Game.HIDEANDSEEK)
			return "hide and seek";
		if(gameSelected == Game.BIRDSGETLOST)
			return "birds";
		if(gameSelected == Game.IMPKINSGETHUNGRY)
			return "impkins";
		if(gameSelected == Game.WILLOWNEEDSSUPPORT)
			return "willow";
		if(gameSelected == Game.SHAPEOBJECTSAREMIXED)
			return "shapes";
		return string.Empty;
	}

	public void HideAndSeekCallback ()
	{
		// This is the only game that passes considerLock false, so it opens whether or not the
		// purchase was made.
		GameButtonCallback (Game.HIDEANDSEEK, false);
		if (HideAndSeek.isFirstTimePlay){
			Engine.actualGameMode = Engine.GameMode.TUTORIAL;
		}
	}

	public void BirdsGetLost ()
	{
		GameButtonCallback (Game.BIRDSGETLOST, true);
	}

	public void ImpkinGetHungryCallback ()
	{
		GameButtonCallback (Game.IMPKINSGETHUNGRY, true);
		if(ImpkinsGHungry.isFirstTimePlay){
			Engine.actualGameMode = Engine.GameMode.TUTORIAL;
		}
	}
		

	public void ShapeObjectsAreMixedCallback ()
	{
		GameButtonCallback (Game.SHAPEOBJECTSAREMIXED, true);
		if(ShapeObjectsAreMixed.isFirstTimePlay){
			Engine.actualGameMode = Engine.GameMode.TUTORIAL;
		}
	}

	public void WillowNeedsSupport ()
	{
		GameButtonCallback (Game.WILLOWNEEDSSUPPORT, true);
	}
		
	public void GameButtonCallback ( Game game, bool considerLock)
	{
		// The choice is stored before the lock check, so it is recorded even when the offer video
		// plays instead.
		gameSelected = game;

		SoundManager.sharedInstance.PlayFromContainerSounds("select_game_release", false);
		
		if (considerLock && PlayerPrefs.GetInt("unlockGame") == 0) {

			Value offerScreenViewedProperty = new Value();
			offerScreenViewedProperty ["Source"] = "locked games";
			Mixpanel.Track ("Offer Screen Viewed", offerScreenViewedProperty);
			PlayerPrefs.SetString ("Offer Screen Source", "locked games");
			videoPlayerOfferScreen.PlayOfferScreenVideo ();
		} else{
			PlayerPrefs.SetString("Minigame Source", "map");
			// Saves the current x into the static offset that SetPositionScrollMenu falls back to.
			scrollViewOffset = scrollBackground.anchoredPosition3D.x;

			GameObject LoadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(LoadingScreen.GetComponent<SceneLoader>().LoadScene((int) gameSelected));
		}
	}
}
