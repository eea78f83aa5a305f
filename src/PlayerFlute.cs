/*
 * Drives a location-screen player character's animation state. Setup fixes movement speeds and the
 * start pose, and standing arms an idle timer that plays a queued idle animation after idleTime
 * seconds. Blinks play during the standFL wait, eye-layer blinks play in the talking pose, and
 * sub-animation transitions and flute play are also handled. Per-frame work comes from handlers
 * added to and removed from the EnterFrameEvent of the DispatchEnterFrame on the object tagged
 * "EnterFrameDispatcher". Finished animations reach RcvAnimationHandlerEvent, which switches
 * state, while waitingForIdle keeps StandStill from arming a second idle timer.
 */
using System;
using Galaxy;
using Rewired;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.LocationScreen;
using RaltaVan.Animation;
using RaltaVan;

public class PlayerFlute : RaltaVan.LocationScreen.PlayerSprite
{
	/// <summary>
	/// Seconds counted by IdleCounterFunc; set back to 0 each time it reaches idleCounterMax.
	/// </summary>
	private float idleCounter;
	/// <summary>
	/// Set to idleTime when StandStill arms a wait, and to 0 once the queued idle animation starts.
	/// </summary>
	private float idleCounterMax;
	/// <summary>
	/// Key played when the idle wait expires; it is also the key reset after a blink or idle ends,
	/// and is null after IdleReachedEnd.
	/// </summary>
	private string queuedIdleAnimName;
	/// <summary>
	/// Target sub-animation, stored before a transition starts so TransReachedEnd knows what to
	/// play next.
	/// </summary>
	private string playingSubAnim;
	private float dynCounter;
	/// <summary>
	/// Receives dynamicsDelta when the talking pose starts, just before DynamicsCounter is
	/// attached.
	/// </summary>
	private float dynCounterMax;
	/// <summary>
	/// Setup assigns 2.6, replacing any serialized value when it runs.
	/// </summary>
	[SerializeField] private float dynamicsDelta;
	/// <summary>
	/// Guards against attaching DynamicsCounter twice, which would make it run twice per frame.
	/// </summary>
	private bool dynamicsCounterActive;
	private void Awake()
	{
		// Setup must come first: it starts standFL and sets idleTime, which StandStill reads when
		// it arms the idle timer.
		this.Setup();
		this.StandStill();
	}
	public override void Setup()
	{
		base.Setup();
		this.mcWidth = 270f;
		this.objectID = "CH_00";
		this.charHorizSpeed = 14f;
		this.charDiagSpeed = 9f;
		this.charVertSpeed = 8f;
		this.actAnimationHandler.AddEventListener("animHandlerAnimREnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
		this.actAnimationHandler.x = 270f;
		this.actAnimationHandler.y = 689f;
		this.lastTimeStandingLeft = false;
		// Each call of Setup adds one more subscription of OnEnterFrameHandler.
		GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += new Action<RaltaVan.Events.EnterFrameEvent>(this.OnEnterFrameHandler);
		this.SetOrientationTo(2);
		this.actAnimationHandler.PlayAnimationWithKey("standFL", false, false);
		this.playingSubAnim = "default";
		this.idleTime = 44f;
		this.dynamicsDelta = 2.6f;
		this.blinkTime = 5f;
	}
	/// <summary>
	/// Adds frame time until dynCounterMax is reached, then on the next frame resets and starts the
	/// blink that matches the current eye layer. With 0.5 s frames and a 2.6 s limit, six frames
	/// bring the counter to 3.0 and the seventh blinks, so blinks come every 3.5 s. The happy layer
	/// gets no blink.
	/// </summary>
	public void DynamicsCounter(RaltaVan.Events.EnterFrameEvent e)
	{
		if (this.dynCounter < this.dynCounterMax)
		{
			this.dynCounter += e.PassedTime;
		}
		else
		{
			this.dynCounter = 0f;
			if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "toCam")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("toCamBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "up")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "middle")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("middleBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "down")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("downBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "happy")
			{
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "suspicious")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("suspiciousBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "mad")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("madBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "questioning")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("questioningBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "shocked")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("shockedBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "aside")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("asideBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "sad")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("sadBlink", false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingEyelayer() == "upaside")
			{
				this.actAnimationHandler.StartDynEyeAnimationWithKey("upasideBlink", false);
			}
			else
			{
				// Any unlisted layer, including a null one, falls back to upBlink.
				this.actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
			}
		}
	}
	/// <summary>
	/// SA01 and SA02 play a transition out of SA00, then the target, even when the current state is
	/// the other one of the pair. SA00 or default transitions back only from SA01 or SA02; from any
	/// other state the call does nothing and leaves playingSubAnim unchanged. Other keys play
	/// directly, with no transition.
	/// </summary>
	public override void StartTransFor(string gPos)
	{
		if (gPos == "SA01")
		{
			if (this.playingSubAnim == gPos)
			{
				return;
			}
			this.playingSubAnim = gPos;
			this.StartSubAnimationWith("trans_P01_SA00-P01_SA01");
			// The listener added here is removed in TransReachedEnd, so one is added per
			// transition.
			this.AddEventListener("subanimationReachedEnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationControlEvent>(this.TransReachedEnd));
		}
		else if (gPos == "SA02")
		{
			if (this.playingSubAnim == gPos)
			{
				return;
			}
			this.playingSubAnim = gPos;
			this.StartSubAnimationWith("trans_P01_SA00-P01_SA02");
			this.AddEventListener("subanimationReachedEnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationControlEvent>(this.TransReachedEnd));
		}
		else if (gPos == "SA00" || gPos == "default")
		{
			if (this.playingSubAnim == "SA01")
			{
				// Stores gPos as passed, so TransReachedEnd plays either "SA00" or "default".
				this.playingSubAnim = gPos;
				this.StartSubAnimationWith("trans_P01_SA01-P01_SA00");
				this.AddEventListener("subanimationReachedEnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationControlEvent>(this.TransReachedEnd));
			}
			else if (this.playingSubAnim == "SA02")
			{
				this.playingSubAnim = gPos;
				this.StartSubAnimationWith("trans_P01_SA02-P01_SA00");
				this.AddEventListener("subanimationReachedEnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationControlEvent>(this.TransReachedEnd));
			}
		}
		else
		{
			UnityEngine.Debug.Log("There is no Trans for this SubAction!");
			this.playingSubAnim = gPos;
			this.StartSubAnimationWith(gPos);
		}
	}
	public void TransReachedEnd(RaltaVan.Animation.AnimationControlEvent e)
	{
		// Removed first, so the end of the sub-animation started next does not call this again.
		this.RemoveListener("subanimationReachedEnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationControlEvent>(this.TransReachedEnd));
		this.StartSubAnimationWith(this.playingSubAnim);
	}
	public override void StandStill()
	{
		base.StandStill();
		// Without this guard, each call would add another IdleCounterFunc subscription.
		if (this.waitingForIdle)
		{
			return;
		}
		// Only standBL and standFL arm a wait; any other current animation leaves the timer off.
		if (this.actAnimationHandler.GetCurrentPlayingAnim() == "standBL")
		{
			this.idleCounterMax = this.idleTime;
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
			this.queuedIdleAnimName = "idleBLaction01";
			this.waitingForIdle = true;
			this.inTalkingPos = false;
		}
		else if (this.actAnimationHandler.GetCurrentPlayingAnim() == "standFL")
		{
			this.idleCounterMax = this.idleTime;
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
			this.queuedIdleAnimName = "idleFLaction02";
			this.waitingForIdle = true;
			this.inTalkingPos = false;
		}
	}
	/// <summary>
	/// Blinks fire on frames where the counter lies within 0.1 s past a multiple of blinkTime, such
	/// as 10.05 with blinkTime 5. This includes the first frame, where the counter is only one
	/// frame's time. Frames longer than 0.1 s can step past a multiple with no blink.
	/// </summary>
	public void IdleCounterFunc(RaltaVan.Events.EnterFrameEvent e)
	{
		if (this.idleCounter < this.idleCounterMax)
		{
			this.idleCounter += e.PassedTime;
			if (!this.actAnimationHandler.IsBusy && (this.idleCounter % this.blinkTime <= 0.1f) && this.actAnimationHandler.GetCurrentPlayingAnim() == "standFL")
			{
				this.AddEventListener("animHandlerAnimREnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationHandlerEvent>(this.BlinkReachedEnd));
				this.actAnimationHandler.PlayAnimationWithKey("idleFLaction03", false, false);
			}
		}
		else
		{
			// If the handler is busy, the subscription stays and idleCounterMax is still idleTime,
			// so a new full wait begins.
			this.idleCounter = 0f;
			if (!this.actAnimationHandler.IsBusy)
			{
				// Detaches before the idle plays, so no timer runs during it.
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
				this.idleCounterMax = 0f;
				this.actAnimationHandler.PlayAnimationWithKey(this.queuedIdleAnimName, false, false);
				this.idlePlaying = true;
				this.AddEventListener("animHandlerAnimREnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationHandlerEvent>(this.IdleReachedEnd));
			}
		}
	}
	/// <summary>
	/// Leaves PlayFlute untouched. Otherwise it calls base.StandStill, not this class's override,
	/// so no second idle timer is armed.
	/// </summary>
	public override void BlinkReachedEnd(RaltaVan.Animation.AnimationHandlerEvent e)
	{
		this.RemoveListener("animHandlerAnimREnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationHandlerEvent>(this.BlinkReachedEnd));
		if (this.actAnimationHandler.GetCurrentPlayingAnim() == "PlayFlute")
		{
			return;
		}
		this.actAnimationHandler.ResetAnimationWithKey(this.queuedIdleAnimName);
		base.StandStill();
	}
	public override void IdleReachedEnd(RaltaVan.Animation.AnimationHandlerEvent e)
	{
		this.RemoveListener("animHandlerAnimREnd", new EventDispatcher.EventDelegate<RaltaVan.Animation.AnimationHandlerEvent>(this.IdleReachedEnd));
		this.actAnimationHandler.ResetAnimationWithKey(this.queuedIdleAnimName);
		this.waitingForIdle = false;
		this.idlePlaying = false;
		this.queuedIdleAnimName = null;
		// Flags are cleared first so StandStill arms a fresh wait, and idle animations repeat
		// while the character stands.
		this.StandStill();
	}
	public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
	{
		if (e.AnimName == null)
		{
			return;
		}
		// Entering the talking pose: idle counting stops, talk_P01 plays and the blink timer
		// starts at dynamicsDelta.
		if (e.AnimName == "trans_idle_P01")
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
			this.actAnimationHandler.PlayAnimationWithKey("talk_P01", true, false);
			this.dynCounterMax = this.dynamicsDelta;
			this.actAnimationHandler.StartMoodAnimationWithKey("default", true);
			this.actAnimationHandler.PlaySubAnimationWithKey("default");
			if (!this.dynamicsCounterActive)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += new Action<RaltaVan.Events.EnterFrameEvent>(this.DynamicsCounter);
				this.dynamicsCounterActive = true;
			}
		}
		else if (e.AnimName == "trans_P01_idle")
		{
			// Leaving the talking pose stops eye blinks and restarts idle counting, if an idle wait
			// is armed, without touching waitingForIdle.
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= new Action<RaltaVan.Events.EnterFrameEvent>(this.DynamicsCounter);
			this.dynamicsCounterActive = false;
			if (this.waitingForIdle)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
			}
			// Back in standFL, IdleCounterFunc can start blinking again.
			this.actAnimationHandler.PlayAnimationWithKey("standFL", true, false);
		}
		else if (e.AnimName == "take01")
		{
			// Each take, use and give animation returns to standing, which arms idle only if no
			// wait is armed yet.
			this.StandStill();
		}
		else if (e.AnimName == "take02")
		{
			this.StandStill();
		}
		else if (e.AnimName == "take03")
		{
			this.StandStill();
		}
		else if (e.AnimName == "take04")
		{
			this.StandStill();
		}
		else if (e.AnimName == "take05")
		{
			this.StandStill();
		}
		else if (e.AnimName == "take06")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use01")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use02")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use03")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use04")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use05")
		{
			this.StandStill();
		}
		else if (e.AnimName == "use06")
		{
			this.StandStill();
		}
		else if (e.AnimName == "give_back")
		{
			this.StandStill();
		}
		else if (e.AnimName == "give_front")
		{
			this.StandStill();
		}
		else if (e.AnimName == "StartFlute")
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= new Action<RaltaVan.Events.EnterFrameEvent>(this.IdleCounterFunc);
			// Setting waitingForIdle stops StandStill calls during play from arming the idle
			// timer.
			this.waitingForIdle = true;
			this.actAnimationHandler.PlayAnimationWithKey("PlayFlute", true, false);
		}
		else if (e.AnimName == "StopFlute")
		{
			// Cleared before StandStill, so the call can arm the idle wait again.
			this.waitingForIdle = false;
			this.StandStill();
		}
	}
}
