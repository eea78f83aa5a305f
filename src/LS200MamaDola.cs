/*
 * Runs a talking character as a small state machine of idle, a first and a second talk pose,
 * joined by transition clips. StartTalk, StopTalk and StartTransFor start a transition, and
 * RcvAnimationHandlerEvent, fed by end-of-animation events, plays the pose each transition leads
 * to. DynamicsCounter adds a blink on top of the base counter step.
 */
using UnityEngine;
using Rewired;
 
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

/* -------------------------------------------------- */
public class LS200MamaDola : CharacterObject 
{
    /* Animations */
    public const string IDLE = "ANI_200.300";
    public const string TRANS_IDLE_TALK01 = "ANI_200.302";
    public const string TRANS_TALK01_IDLE = "ANI_200.305";
    public const string TALK01 = "ANI_200.310";
    public const string TRANS_TALK01_TALK02 = "ANI_200.312";
    public const string TRANS_TALK02_TALK01 = "ANI_200.315";
    public const string TALK02 = "ANI_200.320";
    public const string MOUTH_HAPPY_CLOSED = "default_closed";
    public const string MOUTH_HAPPY_TALK = "default_talk";
    public const string MOUTH_SERIOUS_CLOSED = "serious_closed";
    public const string MOUTH_SERIOUS_TALK = "serious_talk";
    public const string TALKPOSE_TALK02 = "talk02";

    void Awake ()
    {
        Setup();
    }

    void OnDestroy () {}

    /* -------------------------------------------------- */
    public void Setup ()
    {
        SetupAnimations();

        base.objectID = "CH_40";
        base.rootBoneName = "dola_root";
        base.DefaultBubblePos = 2;
        base.BubbleAnchorPointL = new Vector2(-100f, 300f);
        base.ActScale = 1f;
        // Threshold for DynamicsCounter: once dynCounter reaches 4 the eyes blink and the counter
        // restarts at 0.
        base.dynCounterMax = 4f;

		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    /* -------------------------------------------------- */
    public void SetupAnimations ()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_TALK01, TRANS_IDLE_TALK01);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_IDLE, TRANS_TALK01_IDLE);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK02, TRANS_TALK01_TALK02);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK01, TRANS_TALK02_TALK01);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02);

        /* Mouth */
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_CLOSED, "dola_mouth_happy_closed");
        // Only the talking mouth clips get the true flag; the closed ones are registered without
        // it.
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_TALK, "dola_mouth_happy_talk", true);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_CLOSED, "dola_mouth_serious_closed");
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_TALK, "dola_mouth_serious_talk", true);
    }

    /* -------------------------------------------------- */
    public override void StartTransFor (string gPos)
    {
		// The only pose name handled is "talk02"; any other value, null included, falls to the
		// default and tries to return to the first talk pose.
		switch (gPos) 
		{
			case TALKPOSE_TALK02:
				PlayTalkPose(TRANS_TALK01_TALK02, TALK02);
				break;
			default:
				ReturnToTalkpose1();
				break;
		}
    }

	/* -------------------------------------------------- */
	private void ReturnToTalkpose1 ()
	{
		// Only TALK02 has a way back here; if any other clip is playing, nothing is started.
		switch (ActAnimationHandler.GetCurrentPlayingAnim()) 
		{
			case TALK02:
				ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_TALK01);
				break;
		}
	}

    /* -------------------------------------------------- */
    public override void StartTalk ()
    {
        if (!InTalkingPos) 
        {
            ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE_TALK01);
			// The base ReadyToTalk is hooked onto the same end event as RcvAnimationHandlerEvent,
			// which starts TALK01 when this transition ends.
			ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
            
        }
        else 
        {
            RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
            DispatchEvent(e);
        }
    }

    /* -------------------------------------------------- */
    public override void StopTalk ()
    {
        // Clearing the flag before the transition plays means a StartTalk during the walk back to
        // idle takes the transition path again.
        InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_IDLE);
    }

    /* -------------------------------------------------- */
    public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
	{
		switch (e.AnimName) 
		{
			// Coming back from the second pose and coming from idle both end in TALK01.
			case TRANS_TALK02_TALK01:
			case TRANS_IDLE_TALK01:
				ActAnimationHandler.PlayAnimationWithKey(TALK01);
				break;

			case TRANS_TALK01_TALK02:
				ActAnimationHandler.PlayAnimationWithKey(TALK02);
				break;

			case TRANS_TALK01_IDLE:
				// Idle is entered through the base helper with true, while the talk poses are
				// played directly on ActAnimationHandler.
				base.PlayAnimationWithGivenKey(IDLE, true);
				break;
		}
	}

	/* -------------------------------------------------- */
    public override void DynamicsCounter (EnterFrameEvent e)
    {
        // The base step runs first, so the check below sees dynCounter as the base left it.
        base.DynamicsCounter(e);

        if (dynCounter >= dynCounterMax) 
        {
            // Example: with dynCounterMax 4, a count of 4.2 blinks once and drops back to 0, not
            // 0.2, so any overshoot is discarded.
            ActAnimationHandler.BlinkWithEyes();
            dynCounter = 0f;
        }
    }

}
