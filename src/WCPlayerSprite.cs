/*
 * Drives a player sprite's idle, blink and talk behaviour from a per-frame dispatcher found by
 * tag. StandStill picks an idle animation from the standing pose and subscribes IdleCounterFunc,
 * which adds up frame time until idleTime and then plays that idle. IdleReachedEnd clears the idle
 * state and calls StandStill again, so idles repeat. RcvAnimationHandlerEvent switches between
 * talking, where DynamicsCounter blinks the current eye layer every dynamicsDelta seconds, and
 * idling. StartTransFor plays a transition sub-animation, and TransReachedEnd then starts the
 * target stored in playingSubAnim.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.LocationScreen;
using RaltaVan.Events;
using RaltaVan.Animation;

public class WCPlayerSprite : PlayerSprite {


	/// <summary>
	/// Seconds added toward idleCounterMax; set back to zero each time it reaches the limit.
	/// </summary>
	private float idleCounter = 0f;
	private float idleCounterMax = 0f; 
	/// <summary>
	/// Idle key chosen by StandStill from the pose; IdleReachedEnd sets it back to null.
	/// </summary>
	private string queuedIdleAnimName = null;
	/// <summary>
	/// Target sub-animation that TransReachedEnd plays once a transition ends.
	/// </summary>
	private string playingSubAnim = null;
	
	private float dynCounter = 0f;
	/// <summary>
	/// Stays zero until talking starts. With zero, DynamicsCounter takes the blink branch on every
	/// frame.
	/// </summary>
	private float dynCounterMax = 0f; 
	[SerializeField]
	private float dynamicsDelta;
	
	/// <summary>
	/// Keeps DynamicsCounter from being added to the dispatcher twice.
	/// </summary>
	private bool dynamicsCounterActive = false;

    void Awake() {
 
        // Setup leaves "standFL" playing, so the following StandStill queues the front idle.
        Setup();
        StandStill ();
	}
	
	public override void Setup() {
		mcWidth = 270f;

		
		base.Setup ();
		
		objectID = "CH_00";
		charHorizSpeed = 14f;
		charDiagSpeed = 9f;
		charVertSpeed = 8f;
	
		actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		lastTimeStandingLeft = false;

		

		GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=OnEnterFrameHandler;
		
		SetOrientationTo(2);
		actAnimationHandler.PlayAnimationWithKey("standFL", false, false);

		playingSubAnim = "default";

		// These assignments overwrite any serialized dynamicsDelta value. Times are in the same
		// units as EnterFrameEvent.PassedTime.
		idleTime = 29f;
		dynamicsDelta = 2.6f;
		blinkTime = 5;

	}
	
	
	/// <summary>
	/// Blinks once the counter passes dynCounterMax. For example, at 2.6 with 0.02 s frames, the
	/// counter passes 2.6 after 130 frames and the next frame blinks. "happy" gets no blink, and
	/// unknown layers fall back to "upBlink".
	/// </summary>
	public void DynamicsCounter(EnterFrameEvent e) {
		if(dynCounter < dynCounterMax) {
			dynCounter += e.PassedTime;
		} else {
			dynCounter = 0f;
			if(actAnimationHandler.GetCurrentPlayingEyelayer() == "toCam") {
				actAnimationHandler.StartDynEyeAnimationWithKey("toCamBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "up") {
				actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "middle") {
				actAnimationHandler.StartDynEyeAnimationWithKey("middleBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "down") {
				actAnimationHandler.StartDynEyeAnimationWithKey("downBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "happy") {
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "suspicious") {
				actAnimationHandler.StartDynEyeAnimationWithKey("suspiciousBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "mad") {
				actAnimationHandler.StartDynEyeAnimationWithKey("madBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "questioning") {
				actAnimationHandler.StartDynEyeAnimationWithKey("questioningBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "shocked") {
				actAnimationHandler.StartDynEyeAnimationWithKey("shockedBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "aside") {
				actAnimationHandler.StartDynEyeAnimationWithKey("asideBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "sad") {
				actAnimationHandler.StartDynEyeAnimationWithKey("sadBlink", false);
			} else if(actAnimationHandler.GetCurrentPlayingEyelayer() == "upaside") {
				actAnimationHandler.StartDynEyeAnimationWithKey("upasideBlink", false);
			}else {
				actAnimationHandler.StartDynEyeAnimationWithKey("upBlink", false);
			}
		}
	}
	
	/// <summary>
	/// SA01 and SA02 do nothing when already active. SA00 and "default" play a transition back only
	/// from SA01 or SA02; from any other state nothing happens and playingSubAnim keeps its value.
	/// Other names are played directly, with no transition.
	/// </summary>
	public override void StartTransFor(string gPos) {
		if(gPos == "SA01") {
			if(playingSubAnim == gPos) {
				return;
			}
			playingSubAnim = gPos;
			StartSubAnimationWith("trans_P01_SA00-P01_SA01");
			this.AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
		} else if(gPos == "SA02") {
			if(playingSubAnim == gPos) {
				return;
			}
			playingSubAnim = gPos;
			StartSubAnimationWith("trans_P01_SA00-P01_SA02");
			this.AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
		} else if(gPos == "SA00" || gPos == "default") {
			if(playingSubAnim == "SA01") {
				playingSubAnim = gPos;
				StartSubAnimationWith("trans_P01_SA01-P01_SA00");
				this.AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
			} else if(playingSubAnim == "SA02") {
				playingSubAnim = gPos;
				StartSubAnimationWith("trans_P01_SA02-P01_SA00");
				this.AddEventListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
			}
		} else {
			playingSubAnim = gPos;
			StartSubAnimationWith(gPos);
		}
	}
	
	
	public void TransReachedEnd(AnimationControlEvent e) {
		// Removing the listener first makes this run once per transition.
		this.RemoveListener<AnimationControlEvent>("subanimationReachedEnd", TransReachedEnd);
		StartSubAnimationWith(playingSubAnim);
	}
	
	
	public override void StandStill() {
		base.StandStill ();
		// Queues only when no idle is pending. "standBL" queues "idleBLaction01" and "standFL"
		// queues "idleFLaction02"; any other pose queues nothing.
		if(!waitingForIdle) {
			if(actAnimationHandler.GetCurrentPlayingAnim() == "standBL") {
				
				idleCounterMax = idleTime;
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
				queuedIdleAnimName = "idleBLaction01";
				waitingForIdle = true;
				
			} else if(actAnimationHandler.GetCurrentPlayingAnim() == "standFL") {
				
				idleCounterMax = idleTime;
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
				queuedIdleAnimName = "idleFLaction02";
				waitingForIdle = true;
			}
		}
	}
	
	
	public void IdleCounterFunc(EnterFrameEvent e) {
		if(idleCounter < idleCounterMax) {
			idleCounter += e.PassedTime;
			
			// The modulo is at most 0.1 in the first 0.1 s of each blinkTime window. For example,
			// 10.05 % 5 = 0.05 plays the blink, while 12.3 % 5 = 2.3 does not. Without the IsBusy
			// test, every frame in that window would start it again.
			if(!actAnimationHandler.IsBusy && idleCounter % blinkTime <= 0.1 && actAnimationHandler.GetCurrentPlayingAnim() == "standFL") {
				this.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", BlinkReachedEnd);
				actAnimationHandler.PlayAnimationWithKey("idleFLaction03", false, false);
			}
		} else {
			// The counter restarts from zero before the busy check. If the handler is busy, the
			// idle waits a full idleTime again.
			idleCounter = 0f;		
			if(!actAnimationHandler.IsBusy ) {
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=IdleCounterFunc;
				idleCounterMax = 0f;
				this.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", IdleReachedEnd);
				idlePlaying = true;
				actAnimationHandler.PlayAnimationWithKey(queuedIdleAnimName, false, false);
			}
		}
	}
	
	public override void  BlinkReachedEnd(AnimationHandlerEvent e)
	{
		this.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd", BlinkReachedEnd);
		actAnimationHandler.ResetAnimationWithKey(queuedIdleAnimName);
		// Calls the base StandStill, not this override, so no new idle countdown is queued.
		base.StandStill();
	}
	
	public override void IdleReachedEnd(AnimationHandlerEvent e) {
		this.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd", IdleReachedEnd);
		actAnimationHandler.ResetAnimationWithKey(queuedIdleAnimName);
		// Flags are cleared before StandStill so it queues the next idle again.
		waitingForIdle = false;
		idlePlaying = false;
		queuedIdleAnimName = null;
		StandStill();
		
	}
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		// Events without a name are ignored.
		if(e.AnimName == null) {
			return;
		}
		// At the end of the idle-to-talk transition, the idle countdown stops, the talk loop
		// starts and the blink counter begins.
		if(e.AnimName == "trans_idle_P01") {
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=IdleCounterFunc;
			actAnimationHandler.PlayAnimationWithKey("talk_P01", true, false);
			
			dynCounterMax = dynamicsDelta;
			
			actAnimationHandler.StartMoodAnimationWithKey(("default"), true);
			actAnimationHandler.PlaySubAnimationWithKey("default");
			
			if(!dynamicsCounterActive) {
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=DynamicsCounter;
				dynamicsCounterActive = true;
			}
		} else if(e.AnimName == "trans_P01_idle") {

			// Ending talk stops blinks so they don't run during idle.
			GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent-=DynamicsCounter;
			dynamicsCounterActive = false;
			// Resubscribes a pending idle countdown before StandStill. If waitingForIdle is false,
			// StandStill itself subscribes when the pose queues an idle.
			if(waitingForIdle) {
				GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent+=IdleCounterFunc;
			}
			StandStill();
		} else if(e.AnimName == "take01") {
			StandStill();
		} else if(e.AnimName == "take02") {
			StandStill();
		} else if(e.AnimName == "take03") {
			StandStill();
		} else if(e.AnimName == "take04") {
			StandStill();
		} else if(e.AnimName == "take05") {
			StandStill();
		} else if(e.AnimName == "take06") {
			StandStill();
		} else if(e.AnimName == "use01") {
			StandStill();
		} else if(e.AnimName == "use02") {
			StandStill();
		} else if(e.AnimName == "use03") {
			StandStill();
		} else if(e.AnimName == "use04") {
			StandStill();
		} else if(e.AnimName == "use05") {
			StandStill();
		} else if(e.AnimName == "use06") {
			StandStill();
		} else if(e.AnimName == "give_back") {
			StandStill();
		} else if(e.AnimName == "give_front") {
			StandStill();
		} else if(e.AnimName == "pressPuppet") {
			StandStill();
		}
		
	}
	
}
