using UnityEngine;
using DG.Tweening;

/// <summary>
/// The ice-cream cannon of the impkins game. A drag that starts on the cannon aims: the cannon turns
/// toward the finger and the trajectory points show the arc. The release shoots the ice cream so it
/// flies through the release point flightTime seconds later: on the path P0 + v t + g t^2 / 2 from
/// its position P0, the velocity toward the release point B is (B - P0) / flightTime - g *
/// flightTime / 2, with g = (0, -9.81). So a drag from the cannon onto the impkin hits it; a shot
/// that hits nothing ends after missTime in the nope reactions and a new ice cream.
/// </summary>
public class CannonScript : TouchableObject {
	public GameObject trajectoryPointPrefab;
	public int numberOfTrajectoryPoints = 15;
	/// <summary>
	/// Sits in the barrel as a child of the cannon, at the prefab's position; gets a Rigidbody when
	/// shot.
	/// </summary>
	public GameObject iceCreamPrefab;
	[HideInInspector] public GameObject[] trajectoryPoints;
	[HideInInspector] public GameObject ball;
	/// <summary>
	/// Started by a shot; a hit kills it, otherwise it ends the missed shot.
	/// </summary>
	[HideInInspector] public Sequence IceCreamDestroy;

	private const float flightTime = 1f;
	private const float missTime = 2f;
	// Seconds of flight the trajectory points show, a bit past the release point.
	private const float trajectoryTime = 1.5f;
	private const float gravity = -9.81f;
	private bool isShot;

	void Awake() {
		// Made here, before any impkin reads them in its Update.
		trajectoryPoints = new GameObject[numberOfTrajectoryPoints];
		for (int i = 0; i < numberOfTrajectoryPoints; i++) {
			trajectoryPoints[i] = Instantiate(trajectoryPointPrefab);
		}
		TurnOffTrajectoryPoints();
	}

	protected override bool OnTouchBegan(Vector3 touchPosition) {
		if (!ImpkinsGHungry.sharedIstance().isActive() || !ball || isShot) {
			return false;
		}
		Vector3 point = Camera.main.ScreenToWorldPoint(touchPosition);
		if (GetComponent<Collider2D>() != Physics2D.OverlapPoint(new Vector2(point.x, point.y))) {
			return false;
		}
		if (Engine.actualGameMode == Engine.GameMode.TUTORIAL) {
			// Killing the guide cannon's loop also resets and hides it.
			DOTween.Kill("lanceTutorial");
			ImpkinsGHungry.sharedIstance().tutorialHand.GetComponent<TutorialHand>().Reset();
		}
		// The impkin stays where it is while the player aims.
		ImpkinsGHungry.sharedIstance().PauseImpkin(true);
		ImpkinsGHungry.sharedIstance().impkin.ImpkinWaitingAnim();
		Aim(touchPosition);
		return true;
	}

	protected override void OnTouchMoved(Vector3 touchPosition) {
		Aim(touchPosition);
	}

	protected override void OnTouchEnded(Vector3 touchPosition) {
		Vector3 velocity = Aim(touchPosition);
		isShot = true;
		ball.transform.SetParent(null);
		ball.AddComponent<Rigidbody>().velocity = velocity;
		IceCreamDestroy = DOTween.Sequence();
		IceCreamDestroy.AppendInterval(missTime).AppendCallback(MissedShot);
	}

	/// <summary>
	/// Turns the cannon toward the touch and lays the points along the arc through it; returns the
	/// shot's velocity.
	/// </summary>
	private Vector3 Aim(Vector3 touchPosition) {
		Vector3 target = Camera.main.ScreenToWorldPoint(touchPosition);
		Vector3 direction = target - transform.position;
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);

		Vector3 start = ball.transform.position;
		target.z = start.z;
		Vector3 velocity = (target - start) / flightTime - new Vector3(0f, 0.5f * gravity * flightTime, 0f);
		for (int i = 0; i < trajectoryPoints.Length; i++) {
			float t = trajectoryTime * (i + 1) / trajectoryPoints.Length;
			trajectoryPoints[i].transform.position = start + velocity * t + new Vector3(0f, 0.5f * gravity * t * t, 0f);
			trajectoryPoints[i].GetComponent<TrajectoryPoint>().SetEnabled(true);
		}
		return velocity;
	}

	private void MissedShot() {
		isShot = false;
		Destroy(ball);
		ball = null;
		TurnOffTrajectoryPoints();
		ImpkinsGHungry.sharedIstance().StartNopeAnim();
		ImpkinsGHungry.sharedIstance().impkin.ImpkinNopeAnim();
		ImpkinsGHungry.sharedIstance().PauseImpkin(false);
		EntryIcecreamAnimation();
	}

	public void EntryIcecreamAnimation() {
		if (!ball) {
			ball = Instantiate(iceCreamPrefab, transform);
			ball.name = iceCreamPrefab.name;
		}
		ball.transform.localScale = Vector3.zero;
		ball.transform.DOScale(iceCreamPrefab.transform.localScale, 0.5f).SetEase(Ease.OutBack);
	}

	public void TurnOffTrajectoryPoints() {
		foreach (GameObject trajectoryPoint in trajectoryPoints) {
			trajectoryPoint.GetComponent<TrajectoryPoint>().SetEnabled(false);
		}
	}

	/// <summary>
	/// Stops aiming and any shot; once an impkin is in play, a missing ice cream (eaten or
	/// flying) is replaced. The first one enters by EntryIcecreamAnimation.
	/// </summary>
	public void Reset() {
		isTouch = false;
		transform.eulerAngles = Vector3.zero;
		TurnOffTrajectoryPoints();
		if (isShot) {
			isShot = false;
			IceCreamDestroy.Kill();
			if (ball) { Destroy(ball); }
			ball = null;
		}
		if (!ball && ImpkinsGHungry.sharedIstance().impkin) {
			EntryIcecreamAnimation();
		}
	}
}
