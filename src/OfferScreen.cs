/*
 * Runs the purchase offer screen. Tapped screenshots grow into view and shrink back, and buttons
 * buy, close or pass a parent gate to buy. One resting scale, taken from the first screenshot
 * picked, is reused for every later one. DOTween ids on the grow and shrink animations let taps be
 * ignored while one is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using CompleteProject;
using mixpanel;
using UnityEngine.UI;

public class OfferScreen : MonoBehaviour, ParentGateDelegate{
	public GameObject purchaseLabel;

	private Transform selectedTransform;
	private Vector3 originPosition;
	private Vector3 originScale = Vector3.zero;
	/// <summary>
	/// A screenshot counts as enlarged when its x scale equals originScale.x times this factor; for
	/// example, 0.4 becomes 1.0.
	/// </summary>
	private const float scaleFactor = 2.5f;


	// Use this for initialization
	void Start () { 
		Text label = purchaseLabel.GetComponent<Text>();
		// Appends the localized price and "!" to the label's existing text, so a Purchaser must be
		// in the scene.
		label.text = label.text + " " + FindObjectOfType<Purchaser>().GetLocalizedPrice() + "!";
	}

	public void SelectScreenshot(Transform screenTransform)
	{
		if (DOTween.IsTweening("maximizeScreenshot") || DOTween.IsTweening("minimizeScreenshot"))
			return;
		SoundManager.sharedInstance.PlayFromContainerSounds ("generic_back", false);
		// The previous selection is shrunk first. If the tapped screenshot was the enlarged one,
		// the check below returns after shrinking it.
		if (selectedTransform) {
			MinimizeScreenshot ();
		}
		selectedTransform = screenTransform;

		if (originScale != Vector3.zero) {
			/* If originScale is different than zero means
			 * that some image was minimized, if the selectedTransform is
			 * the image selected then MinimizeScreenshot() and return to do nothing
			 */
			if (selectedTransform.localScale.x == originScale.x * scaleFactor) {
				MinimizeScreenshot ();
				return;
			}

		}
		if (originScale == Vector3.zero) {
			originScale = selectedTransform.localScale;
		}
		originPosition = selectedTransform.localPosition;
		screenTransform.SetAsLastSibling ();
		SoundManager.sharedInstance.PlayFromContainerSounds ("ws_carddisappear", false);
		MaximizeScreenshot (screenTransform);


	}

	public void MaximizeScreenshot (Transform screenTransform)
	{
		// Stops running tweens on this transform so the new move and scale don't conflict. The
		// target scale is computed from the current scale.
		screenTransform.DOKill ();
		Sequence maximizeSequence = DOTween.Sequence ();

		maximizeSequence.Append (screenTransform.DOLocalMove (new Vector3 (50f, 185.6f, 0), 0.3f));
		maximizeSequence.Append (screenTransform.DOScale (screenTransform.localScale * scaleFactor, 0.18f).SetEase (Ease.OutBack));
		maximizeSequence.SetId ("maximizeScreenshot");
	}

	public void MinimizeScreenshot ()
	{
		if (DOTween.IsTweening ("minimizeScreenshot"))
			return;
		SoundManager.sharedInstance.PlayFromContainerSounds ("generic_back", false);
		selectedTransform.DOKill ();


		// The move (0.5 s) and the scale (0.3 s) run together under one id, so the guard above
		// holds until the longer move ends.
		selectedTransform.DOLocalMove (originPosition, 0.5f).SetId ("minimizeScreenshot");
		selectedTransform.DOScale (originScale, 0.30f).SetEase (Ease.OutBack).SetId ("minimizeScreenshot");
	}

	public void ReduceScreenButtonCallback()
	{
		if (selectedTransform) {
			// While a screenshot is enlarged, this button only shrinks it; otherwise it closes the
			// offer screen.
			if (selectedTransform.localScale.x == originScale.x * scaleFactor) {
				SelectScreenshot (selectedTransform);
				return;
			}

		}

		CloseButtonCallBack ();
	}
		
	public void BuyNonConsumableCallBack(){
		// The object is activated first because a coroutine can't start on an inactive object. The
		// tap is tracked at once, before the connection check returns.
		gameObject.SetActive(true);
		this.StartCoroutine (NetworkHelper.CheckInternetConnection ((bool isConnected) => {
			if (isConnected) {
				Purchaser _purcharser = GameObject.Find("IapPanel").GetComponent<Purchaser>();
				_purcharser.BuyNonConsumable();
			}
			else {
				AlertDialog.CreateLocalizedDialog("noInternet");
			}
		}));
		Value offerScreenTapProperty = new Value();
		offerScreenTapProperty ["Source"] = PlayerPrefs.GetString ("Offer Screen Source");
		offerScreenTapProperty ["Offer Screen Result"] = "button";
		Mixpanel.Track ("Offer Screen Tap", offerScreenTapProperty);
	}
		
	public void CloseButtonCallBack(){
		Value offerScreenTapProperty = new Value();
		offerScreenTapProperty ["Source"] = PlayerPrefs.GetString ("Offer Screen Source");
		offerScreenTapProperty ["Offer Screen Result"] = "exit";
		Mixpanel.Track ("Offer Screen Tap", offerScreenTapProperty);
		// Inside the menu the screen is only hidden; from any other scene the menu is loaded.
		if(SceneManager.GetSceneByName("Menu").isLoaded)
			gameObject.SetActive(false);
		else{
			GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen", typeof(GameObject))) as GameObject;
			StartCoroutine(loadingScreen.GetComponent<SceneLoader>().LoadScene("Menu/Menu"));
		}
	}
		

	public void PerformParentGateAction(){
		BuyNonConsumableCallBack ();
	}
	void Update(){

		if(Input.GetKeyDown(KeyCode.Escape)){
			// A hidden screen ignores Escape and leaves it to Menu.Update.
			if (isActiveAndEnabled) {
				CloseButtonCallBack();
			}
		}

	}
}
