/*
 * Drives a player character sprite's standing, idle, blink, talking and sub-animation behaviour
 * from per-frame ticks and animation-end events. Setup configures the sprite and listens for
 * animation-handler end events, and StandStill arms an idle timer when a standing animation is
 * playing. That timer fires occasional blinks and, once idleTime has accumulated, plays a queued
 * idle animation; when the idle animation ends, its state is reset and StandStill runs again.
 * Entering the talking pose swaps the idle timer for DynamicsCounter, which blinks to match the
 * current eye layer, and leaving the pose swaps back. waitingForIdle and dynamicsCounterActive
 * record which timers are armed.
 */
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;

public class PlayerJump : RaltaVan.LocationScreen.PlayerSprite
{

	/// <summary>
	/// Accumulates PassedTime toward idleCounterMax and returns to 0 each time that limit is
	/// reached.
	/// </summary>
	private float idleCounter = 0;
	private float idleCounterMax = 0;
	/// <summary>
	/// Chosen by StandStill, played when the idle timer expires, then reset and cleared in
	/// IdleReachedEnd.
	/// </summary>
	private String queuedIdleAnimName = null;
	/// <summary>
	/// The last requested sub-animation key; StartTransFor compares against it to pick a
	/// transition, and TransReachedEnd plays it once the transition ends.
	/// </summary>
	private String playingSubAnim;
	private float dynCounter = 0;
	/// <summary>
	/// Stays 0 until the talking pose sets it to dynamicsDelta.
	/// </summary>
	private float dynCounterMax = 0;
	/// <summary>
	/// Setup assigns 2.6f to this field, so any inspector value is replaced when Setup runs.
	/// </summary>
	[SerializeField]
	private float dynamicsDelta;
	bool dynamicsCounterActive = false;

	private void Awake()
	{
		// Setup runs first so the handler already has "standFL" playing when StandStill decides
		// which idle animation to queue.
		Setup();
		StandStill();
	}
	
	public override void Setup()
	{
		base.Setup ();
		
		objectID = "CH_00";
		charHorizSpeed = 14.0f;
		charDiagSpeed = 9.0f;
		charVertSpeed = 8.0f;
		
		// All animation-end events from the handler are routed to RcvAnimationHandlerEvent.
		actAnimationHandler.AddEventListener<AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent);
        actAnimationHandler.x = -270;
		actAnimationHandler.y = 689;
		lastTimeStandingLeft = false;
		GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=OnEnterFrameHandler;
		
		SetOrientationTo(LEFT);
		actAnimationHandler.PlayAnimationWithKey("standFL", false);
		playingSubAnim = "default";
		// Measured in the same units as EnterFrameEvent.PassedTime, which IdleCounterFunc adds up.
		idleTime = 44.0f;
		dynamicsDelta = 2.6f;
		blinkTime = 5;
	}

	/// <summary>
	/// Blinks once per dynCounterMax interval. With a limit of 2.6, the counter grows each frame
	/// until it is at least 2.6, then resets to 0, discarding any overshoot. The "happy" layer gets
	/// no blink, and an unrecognised layer falls back to "upBlink".
	/// </summary>
	public void DynamicsCounter(EnterFrameEvent e)
	{
		if (dynCounter < dynCounterMax)
		{
			dynCounter += e.PassedTime;
			return;
		}
		dynCounter = 0;
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "toCam")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("toCamBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "up")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "middle")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("middleBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "down")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("downBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "happy")
		{
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "suspicious")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("suspiciousBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "mad")
		{
            actAnimationHandler.StartDynEyeAnimationWithKey("madBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "questioning")
		{
            actAnimationHandler.StartDynEyeAnimationWithKey("questioningBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "shocked")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("shockedBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "aside")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("asideBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "sad")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("sadBlink", false);
			return;
		}
		if (actAnimationHandler.GetCurrentPlayingEyelayer() == "upaside")
		{
			actAnimationHandler.StartDynEyeAnimationWithKey("upasideBlink", false);
			return;
		}
        actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
	}
	
	/// <summary>
	/// From the base position, SA01 and SA02 play a transition out of SA00, and TransReachedEnd
	/// plays the target afterwards. Asking for SA00 or "default" from SA01 or SA02 plays the
	/// reverse transition. Any other key plays directly, with no transition.
	/// </summary>
	public override void StartTransFor(String gPos)
	{
		if (gPos == "SA01")
		{
			if (playingSubAnim == gPos)
			{
				return;
			}
			playingSubAnim = gPos;
			StartSubAnimationWith("trans_P01_SA00-P01_SA01");
            AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
			return;
		}
		if (gPos == "SA02")
		{
			if (playingSubAnim == gPos)
			{
				return;
			}
			playingSubAnim = gPos;
			StartSubAnimationWith("trans_P01_SA00-P01_SA02");
            AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
			return;
		}
		// If the current key is neither SA01 nor SA02, nothing plays and playingSubAnim keeps its
		// old value.
		if (gPos == "SA00" || gPos == "default")
		{
			if (playingSubAnim == "SA01")
			{
				playingSubAnim = gPos;
				StartSubAnimationWith("trans_P01_SA01-P01_SA00");
                AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
				return;
			}
			if (playingSubAnim == "SA02")
			{
				playingSubAnim = gPos;
				StartSubAnimationWith("trans_P01_SA02-P01_SA00");
                AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
				return;
			}
		}
		else
		{
			Debug.Log("There is no Trans for this SubAction!");
			playingSubAnim = gPos;
			StartSubAnimationWith(gPos);
		}
	}

    public void TransReachedEnd(AnimationControlEvent e)
	{
        // The listener is removed first, so a later subanimation end does not replay the target
        // again.
        RemoveListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
		StartSubAnimationWith(playingSubAnim);
	}
	
    /// <summary>
    /// Arms the idle timer only when none is pending and the handler is playing "standBL" or
    /// "standFL". For example, "standFL" queues "idleFLaction02" to play after idleTime; any other
    /// animation leaves everything unchanged.
    /// </summary>
    public override void StandStill()
	{
		base.StandStill ();
		if (!waitingForIdle)
		{
			if (actAnimationHandler.GetCurrentPlayingAnim() == "standBL")
			{
				idleCounterMax = idleTime;
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
				queuedIdleAnimName = "idleBLaction01";
				waitingForIdle = true;
				inTalkingPos = false;
			}
			else
			{
				if (actAnimationHandler.GetCurrentPlayingAnim() == "standFL")
				{
					idleCounterMax = idleTime;
					GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
					queuedIdleAnimName = "idleFLaction02";
					waitingForIdle = true;
					inTalkingPos = false;
				}
			}
		}
	}

	public void IdleCounterFunc(EnterFrameEvent e)
	{
		if (idleCounter < idleCounterMax)
		{
			idleCounter += e.PassedTime;
			// The check uses the counter after it has been increased. On the first frame, 0 +
			// 0.016 gives 0.016 % 5, which is at most 0.1, so a blink starts almost at once.
			// Later, values such as 5.03 blink again. Depending on frame length, a window can be
			// hit on no frames, one frame or several frames.
			if (!actAnimationHandler.IsBusy && idleCounter % blinkTime <= 0.1f && actAnimationHandler.GetCurrentPlayingAnim() == "standFL")
			{
                AddEventListener<AnimationHandlerEvent>( "animHandlerAnimREnd", BlinkReachedEnd);
				actAnimationHandler.PlayAnimationWithKey("idleFLaction03", false);
			}
		}
		else
		{
			// If the handler is still busy, the timer stays subscribed and counts a full idleTime
			// again from 0.
			idleCounter = 0f;
			if (!actAnimationHandler.IsBusy)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=IdleCounterFunc;
				idleCounterMax = 0f;
				actAnimationHandler.PlayAnimationWithKey(queuedIdleAnimName, false);
				idlePlaying = true;
                AddEventListener<AnimationHandlerEvent>( "animHandlerAnimREnd", IdleReachedEnd);
			}
		}
	}

    public override void BlinkReachedEnd(AnimationHandlerEvent e)
	{
        // After the flute check, this calls base.StandStill instead of the override, so no second
        // idle timer is armed while the current one keeps running.
        RemoveListener<AnimationHandlerEvent>( "animHandlerAnimREnd", BlinkReachedEnd);
		if (actAnimationHandler.GetCurrentPlayingAnim() == "PlayFlute")
		{
			return;
		}
        actAnimationHandler.ResetAnimationWithKey(queuedIdleAnimName);
		base.StandStill();
	}
	
    public override void IdleReachedEnd(AnimationHandlerEvent e)
	{
        RemoveListener<AnimationHandlerEvent>( "animHandlerAnimREnd", IdleReachedEnd);
		idlePlaying = false;
        actAnimationHandler.ResetAnimationWithKey(queuedIdleAnimName);
		// Cleared before calling StandStill so the override arms a new idle cycle.
		waitingForIdle = false;
		queuedIdleAnimName = null;
		StandStill();
	}

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		if (e.AnimName == null)
		{
			return;
		}
		// Entering the talking pose removes the idle timer but leaves waitingForIdle as it is. It
		// then starts the talk loop and arms DynamicsCounter with dynamicsDelta, once only.
		if (e.AnimName == "trans_idle_P01")
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=IdleCounterFunc;
			actAnimationHandler.PlayAnimationWithKey("talk_P01", true);
			dynCounterMax = dynamicsDelta;
			actAnimationHandler.StartMoodAnimationWithKey("default", true);
			actAnimationHandler.PlaySubAnimationWithKey("default");
			
			if(!dynamicsCounterActive)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=DynamicsCounter;
				dynamicsCounterActive = true;
			}
			
			return;
		}
		// Leaving the talking pose swaps the timers back. A pending idle timer is re-added
		// directly here, without going through StandStill.
		if (e.AnimName == "trans_P01_idle")
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=DynamicsCounter;
			dynamicsCounterActive = false;
			if (waitingForIdle)
			{
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
			}
			actAnimationHandler.PlayAnimationWithKey("standFL", true);
			return;
		}
		// When a take, use or give action ends, the sprite returns to standing. This re-arms
		// idling only if nothing is pending and a standing animation is playing.
		if (e.AnimName == "take01")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "take02")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "take03")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "take04")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "take05")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "take06")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use01")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use02")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use03")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use04")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use05")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "use06")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "give_back")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "give_front")
		{
			StandStill();
			return;
		}
		if (e.AnimName == "StartFlute")
		{
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=IdleCounterFunc;
			// Setting the flag keeps StandStill from arming an idle timer while the flute plays.
			waitingForIdle = true;
			actAnimationHandler.PlayAnimationWithKey("PlayFlute", true);
			return;
		}
		if (e.AnimName == "StopFlute")
		{
			// Cleared before StandStill so the idle cycle can start again after the flute.
			waitingForIdle = false;
			StandStill();
			return;
		}
		if (e.AnimName == "ROLLINGPIN_ACTION")
		{
			StandStill();
		}
	}
}
