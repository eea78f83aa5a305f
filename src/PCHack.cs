/*
 * Drives a flying player character through a small state machine over named animation clips.
 * Movement calls record a direction and start a one-shot transition clip only when the direction
 * changes. RcvAnimationHandlerEvent then moves each finished transition to its flight clip, and
 * moves finished landing and action clips to an idle. TakeOff clears IsOnGround, the end of the
 * landing clip sets it again, and StandStill picks landing or flight idle from it.
 * PlayScreenTransition scales the sprite with a DOTween tween; when the tween completes, the
 * character stands still and a synthetic end event is dispatched.
 */
using UnityEngine;

using DG.Tweening;

using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;
using RaltaVan;

public class PCHack : PlayerSprite
{
	public bool IsControllable { get; private set; }

	public bool IsOnGround { get; set; }

	/// <summary>
	/// COUNT serves as "no direction"; it is set at the start and by StandStill, so the next
	/// movement call always differs from it and plays its transition.
	/// </summary>
	enum WalkDirection
	{
		FQ,
		BQ,
		UP,
		SIDE,
		DOWN,
		COUNT
	}

	public const string CHAR_ID = "CH_20";

	public const string IDLE_FLIGHT = "P_idle02_flight";
	public const string IDLE_GROUND = "P_idle01_ground";
	public const string LIFTOFF = "P_liftoff";
	public const string LANDING = "P_landing";

	public const string FLIGHT_UP = "P_Flight_Up";
	public const string TRANS_FLIGHT_UP = "P_Flight_trans_Up";

	public const string FLIGHT_DOWN = "P_Flight_Down";
	public const string TRANS_FLIGHT_DOWN = "P_Flight_trans_Down";

	public const string FLIGHT_SIDE = "P_Flight_Side";
	public const string TRANS_FLIGHT_SIDE = "P_Flight_trans_Side";

	public const string FLIGHT_FQ = "P_Flight_FQ";
	public const string TRANS_FLIGHT_FQ = "P_Flight_trans_FQ";

	public const string FLIGHT_BQ = "P_Flight_BQ";
	public const string TRANS_FLIGHT_BQ = "P_Flight_trans_BQ";

	public const string USE = "P_USE";
	public const string TAKE = "P_TAKE";
	public const string GIVE = "P_GIVE";
	public const string NOPE = "P_NOPE";

	public Vector2 bubbleAnchorPointR;
	public Vector2 bubbleAnchorPointL;

	public int defaultBubblePos;

	/// <summary>
	/// Setup sets it to 2.5 when the inspector leaves it at 0.
	/// </summary>
	[SerializeField]
	private float dynamicsDelta;

	public string playingSubAnim;
	private WalkDirection currentWalkDirection = WalkDirection.COUNT;

	private float idleCounter;
	private float idleCounterMax;

	private const float DEFAULT_SCALE = 0.8f;
	private const float DEFAULT_SCREEN_CHANGE_TIME = 2.0f;

	private string queuedIdleAnimName;

	private bool dynamicsCounterActive = false;

	/// <summary>
	/// doScreenTransition blocks a second tween while one runs, and currentScale is read back from
	/// the transform when each tween ends.
	/// </summary>
	private float targetScale;
	private float currentScale;
	private float currentScreenChangeTime;
	private bool doScreenTransition = false;
	private bool doScreenTransitionFQ = false;
	private bool doLiftTransition = false;

	private Tween transitionTween;

	private void Awake ()
	{
		this.Setup ();
	}

	void Start ()
	{
		actAnimationHandler.PlayAnimationWithKey (IDLE_GROUND, false, false);
	}

	public override void Setup ()
	{
		this.SetupAnimations ();

		base.Setup ();

		orientation = 2;

		charHorizSpeed = 480.0f;
		charDiagSpeed = 960.0f;
		charVertSpeed = 240.0f;

		objectID = CHAR_ID;

		actAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);

		lastTimeStandingLeft = false;
		lastTimeStandingFront = true;

		SetOrientationTo (2);

		IsOnGround = true;

		// Anchors are base values scaled by 1.25; for example 546 * 1.25 gives 682.5. Both
		// bubbleAnchorPoint fields get the same point.
		bubbleAnchorPointR = new Vector2 (546 * 1.25f, -426 * 1.25f);
		bubbleAnchorPointL = new Vector2 (546 * 1.25f, -426 * 1.25f);

		charBubbleAnchorPointR = new Vector2 (135 * 1.25f, 495 * 1.25f);
		charBubbleAnchorPointL = new Vector2 (-120 * 1.25f, 495 * 1.25f);

		defaultBubblePos = 1;

		this.mcWidth = 0;

		if (dynamicsDelta == 0) {
			dynamicsDelta = 2.5f;
		}

		// Starts at 0.8 on x and y; currentScale copies the applied value.
		this.transform.localScale = new Vector3 (DEFAULT_SCALE, DEFAULT_SCALE, 1);
		currentScale = this.transform.localScale.x;
	}

	private void SetupAnimations ()
	{
		actAnimationHandler.AddGeneralAnimationInfo (IDLE_FLIGHT, IDLE_FLIGHT, true);
		actAnimationHandler.AddGeneralAnimationInfo (IDLE_GROUND, IDLE_GROUND, true);

		actAnimationHandler.AddGeneralAnimationInfo (LIFTOFF, LIFTOFF, false);
		actAnimationHandler.AddGeneralAnimationInfo (LANDING, LANDING, false);

		actAnimationHandler.AddGeneralAnimationInfo (FLIGHT_UP, FLIGHT_UP, true);
		actAnimationHandler.AddGeneralAnimationInfo (TRANS_FLIGHT_UP, TRANS_FLIGHT_UP, false);

		actAnimationHandler.AddGeneralAnimationInfo (FLIGHT_SIDE, FLIGHT_SIDE, true);
		actAnimationHandler.AddGeneralAnimationInfo (TRANS_FLIGHT_SIDE, TRANS_FLIGHT_SIDE, false);

		actAnimationHandler.AddGeneralAnimationInfo (FLIGHT_DOWN, FLIGHT_DOWN, true);
		actAnimationHandler.AddGeneralAnimationInfo (TRANS_FLIGHT_DOWN, TRANS_FLIGHT_DOWN, false);

		actAnimationHandler.AddGeneralAnimationInfo (FLIGHT_FQ, FLIGHT_FQ, true);
		actAnimationHandler.AddGeneralAnimationInfo (TRANS_FLIGHT_FQ, TRANS_FLIGHT_FQ, false);

		actAnimationHandler.AddGeneralAnimationInfo (FLIGHT_BQ, FLIGHT_BQ, true);
		actAnimationHandler.AddGeneralAnimationInfo (TRANS_FLIGHT_BQ, TRANS_FLIGHT_BQ, false);

		// The four action clips have upper-case keys such as P_USE but lower-case clip names such
		// as P_use, and their key is passed again as the last argument.
		actAnimationHandler.AddGeneralAnimationInfo (USE, "P_use", false, USE);
		actAnimationHandler.AddGeneralAnimationInfo (TAKE, "P_take", false, TAKE);
		actAnimationHandler.AddGeneralAnimationInfo (GIVE, "P_give", false, GIVE);
		actAnimationHandler.AddGeneralAnimationInfo (NOPE, "P_nope", false, NOPE);
	}

	/// <summary>
	/// Chains clips when one ends. Each transition clip hands over to its matching flight clip: for
	/// example, WalkBack plays P_Flight_trans_Up once and then P_Flight_Up. Landing ends in the
	/// ground idle, and only at that point does IsOnGround become true.
	/// </summary>
	public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
	{
		switch (e.AnimName) {
			case LIFTOFF:
				this.doLiftTransition = false;

				break;
			case LANDING:
				actAnimationHandler.PlayAnimationWithKey (IDLE_GROUND, false, false);
				IsOnGround = true;

				break;
			case TRANS_FLIGHT_BQ:
				actAnimationHandler.PlayAnimationWithKey (FLIGHT_BQ, false, false);

				break;
			case TRANS_FLIGHT_FQ:
				actAnimationHandler.PlayAnimationWithKey (FLIGHT_FQ, false, false);

				break;
			case TRANS_FLIGHT_UP:
				actAnimationHandler.PlayAnimationWithKey (FLIGHT_UP, false, false);

				break;
			case TRANS_FLIGHT_SIDE:
				actAnimationHandler.PlayAnimationWithKey (FLIGHT_SIDE, false, false);

				break;
			case TRANS_FLIGHT_DOWN:
				actAnimationHandler.PlayAnimationWithKey (FLIGHT_DOWN, false, false);

				break;
			// After these actions the character returns to the flight idle whether or not
			// IsOnGround is set; only NOPE checks it and lands instead.
			case USE:
			case TAKE:
			case GIVE:
				actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);

				break;
			case NOPE:
				if (IsOnGround) {
					actAnimationHandler.PlayAnimationWithKey (LANDING, false, false);
				}
				else {
					actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Resetting the direction lets the next walk call replay its transition. On the ground this
	/// replays the landing clip, which ends in the ground idle. In flight it restarts the flight
	/// idle only when another clip is playing, so repeated calls do not restart the loop.
	/// </summary>
	public override void StandStill ()
	{
		this.currentWalkDirection = WalkDirection.COUNT;
		if (lastTimeStandingLeft) {
			SetOrientationTo (1);
			if (IsOnGround) {
				actAnimationHandler.PlayAnimationWithKey (LANDING, false, false);
			}
			else {
				if (actAnimationHandler.GetCurrentPlayingAnim () != IDLE_FLIGHT) {
					actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);
				}
			}
		}
		else {
			SetOrientationTo (2);
			if (IsOnGround) {
				actAnimationHandler.PlayAnimationWithKey (LANDING, false, false);
			}
			else {
				if (actAnimationHandler.GetCurrentPlayingAnim () != IDLE_FLIGHT) {
					actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);
				}
			}
		}
	}

	/// <summary>
	/// The up flag is not read; left picks orientation 1, anything else picks 2, and the flight
	/// idle plays without checking IsOnGround.
	/// </summary>
	public override void TurnTo (bool up, bool left)
	{
		if (left) {
			SetOrientationTo (1);
			actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);
		}
		else {
			SetOrientationTo (2);
			actAnimationHandler.PlayAnimationWithKey (IDLE_FLIGHT, false, false);
		}
	}

	/// <summary>
	/// WalkLeft and both quarter-left methods share the SIDE direction, so switching between them
	/// skips the whole block; for example, WalkQuarterUpperLeft right after WalkLeft leaves
	/// lastTimeStandingFront true and replays no transition.
	/// </summary>
	public override void WalkLeft ()
	{
		if (this.currentWalkDirection != WalkDirection.SIDE) {
			this.currentWalkDirection = WalkDirection.SIDE;

			lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_SIDE, false, false);
		}
	}

	public override void WalkFront ()
	{
		if (this.currentWalkDirection != WalkDirection.DOWN) {
			this.currentWalkDirection = WalkDirection.DOWN;

			lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_DOWN, false, false);
		}
	}

	public override void WalkQuarterLowerLeft ()
	{
		if (this.currentWalkDirection != WalkDirection.SIDE) {
			this.currentWalkDirection = WalkDirection.SIDE;

			lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_SIDE, false, false);
		}
	}

	public override void WalkQuarterUpperLeft ()
	{
		if (this.currentWalkDirection != WalkDirection.SIDE) {
			this.currentWalkDirection = WalkDirection.SIDE;

			lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_SIDE, false, false);
		}
	}

	public override void WalkBack ()
	{
		if (this.currentWalkDirection != WalkDirection.UP) {
			this.currentWalkDirection = WalkDirection.UP;

			lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_UP, false, false);
		}
	}

	/// <summary>
	/// FlyFQ and FlyBQ only change the direction and start the transition; speed and
	/// lastTimeStandingFront keep their values.
	/// </summary>
	public void FlyFQ ()
	{
		if (this.currentWalkDirection != WalkDirection.FQ) {
			this.currentWalkDirection = WalkDirection.FQ;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_FQ, false, false);
		}
	}

	public void FlyBQ ()
	{
		if (this.currentWalkDirection != WalkDirection.BQ) {
			this.currentWalkDirection = WalkDirection.BQ;

			actAnimationHandler.PlayAnimationWithKey (TRANS_FLIGHT_BQ, false, false);
		}
	}

	/// <summary>
	/// Acts only while the direction is UP, that is, after WalkBack and before StandStill or any
	/// other direction; otherwise nothing changes, IsOnGround included.
	/// </summary>
	public void TakeOff ()
	{
		if (this.currentWalkDirection == WalkDirection.UP) {
			this.currentWalkDirection = WalkDirection.UP;

			lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charHorizSpeed;

			actAnimationHandler.PlayAnimationWithKey (LIFTOFF, false, false);

			IsOnGround = false;
		}
	}

	/// <summary>
	/// Acts only while the direction is DOWN; IsOnGround becomes true only when the landing clip's
	/// end event arrives.
	/// </summary>
	public void Land ()
	{
		if (this.currentWalkDirection == WalkDirection.DOWN) {
			actAnimationHandler.PlayAnimationWithKey (LANDING, false, false);
		}
	}

	/// <summary>
	/// Plays the TAKE clip and registers AnimCompleted on the handler's end event at every call;
	/// RcvAnimationHandlerEvent also receives that end and switches to the flight idle.
	/// </summary>
	public override void PlayTakeAnimWithState (string gState, bool followUp = true)
	{
		string newAnimToPlay = PCHack.TAKE;

		actAnimationHandler.PlayAnimationWithKey (newAnimToPlay, true, false);
		actAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", AnimCompleted);
	}

	/// <summary>
	/// Same pattern as PlayTakeAnimWithState, with the USE clip.
	/// </summary>
	public override void PlayUseAnimWithState (string gState, bool followUp = true)
	{
		string newAnimToPlay = PCHack.USE;

		actAnimationHandler.PlayAnimationWithKey (newAnimToPlay, true, false);
		actAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", AnimCompleted);
	}

	/// <summary>
	/// Same pattern as PlayTakeAnimWithState, with the GIVE clip.
	/// </summary>
	public override void PlayGiveAnimWithState (string gState, bool followUp = true)
	{
		string newAnimToPlay = PCHack.GIVE;

		actAnimationHandler.PlayAnimationWithKey (newAnimToPlay, true, false);
		actAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", AnimCompleted);
	}

	/// <summary>
	/// The FQ variant tweens the scale to 0.8 and the other variant tweens it to targetScale. For
	/// example, PlayScreenTransition(false) with the default 0 shrinks the sprite to zero over 2
	/// seconds. The float DOScale overload sets x, y and z alike.
	/// </summary>
	public void PlayScreenTransition (bool fq = true, float targetScale = 0)
	{
		this.doScreenTransitionFQ = fq;
		this.targetScale = targetScale;
		// The two fields above are written even while a tween runs, but the running tween keeps
		// its end value; only a call made while no transition is running starts a tween.
		if (!doScreenTransition) {
			doScreenTransition = true;
			currentScreenChangeTime = 0;

			if (doScreenTransitionFQ) {
				this.FlyFQ ();

				this.transitionTween = this.transform.DOScale (DEFAULT_SCALE, DEFAULT_SCREEN_CHANGE_TIME).OnComplete (OnHackTransitionEnd);
			}
			else {
				this.FlyBQ ();

				this.transitionTween = this.transform.DOScale (targetScale, DEFAULT_SCREEN_CHANGE_TIME).OnComplete (OnHackTransitionEnd);
			}
		}
	}

	/// <summary>
	/// StandStill lands or idles, and currentScale takes the final scale. The hackTransition event
	/// is dispatched on this sprite, not on actAnimationHandler, so RcvAnimationHandlerEvent does
	/// not receive it.
	/// </summary>
	private void OnHackTransitionEnd ()
	{
		this.StandStill ();
		currentScreenChangeTime = 0;
		currentScale = this.transform.localScale.x;
		doScreenTransition = false;

		AnimationHandlerEvent animEvent = new AnimationHandlerEvent ("animHandlerAnimREnd", "hackTransition", false);
		DispatchEvent (animEvent);
	}

	void OnDestroy ()
	{
		// Killing the tween on destroy keeps OnHackTransitionEnd from running on a destroyed
		// object.
		if (this.transitionTween != null) {
			this.transitionTween.Kill ();
		}
	}
}
