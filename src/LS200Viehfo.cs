/*
 * Runs a character's body clips and mouth states: twelve clips and four mouth keys are registered
 * in Awake, and end-of-animation events drive the follow-ups. The idle-to-talk transition leads
 * into TALK, while the suspicious, word-reaction and talk-to-idle clips all settle in IDLE.
 * StartTalk either plays the transition and lets the base ReadyToTalk answer when a clip ends, or
 * reports readiness at once; StopTalk plays the way back. Hidden, appear and disappear clips get
 * no follow-up here.
 */
using UnityEngine;
using Rewired;
 
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

/* -------------------------------------------------- */
public class LS200Viehfo : CharacterObject 
{
    /* Animations */
    public const string HIDDEN01 = "ANI_200.92";
    public const string HIDDEN02 = "ANI_200.112";
    public const string APPEAR = "ANI_200.122";
    public const string SUSPICIOUS = "ANI_200.132";
    public const string IDLE = "ANI_200.142";
    public const string TRANS_IDLE_TALK = "ANI_200.152";
    public const string TRANS_TALK_IDLE = "ANI_200.172";
    public const string TALK = "ANI_200.162";
    public const string WRONG_WORD = "ANI_200.202";
    public const string CORRECT_WORD_HALF = "ANI_200.192";
    public const string CORRECT_WORD_FULL = "ANI_200.182";
    public const string DISAPPEAR = "ANI_200.212";
    public const string MOUTH_CLOSED_HAPPY = "default_closed";
    public const string MOUTH_TALK_HAPPY = "default_talk";
    public const string MOUTH_CLOSED_ANGRY = "angry_closed";
    public const string MOUTH_TALK_ANGRY = "angry_talk";

    void Awake ()
    {
        Setup();
    }

    /// <summary>
    /// Empty; all setup runs from Awake.
    /// </summary>
    void Start ()
    {
        
    }

	/* -------------------------------------------------- */
    public void Setup ()
    {
        SetupAnimations();

        base.objectID = "CH_330";
        // Position 2 is paired here with a left-side anchor; BubbleAnchorPointR keeps whatever the
        // base holds.
        base.DefaultBubblePos = 2;
        base.BubbleAnchorPointL = new Vector2(80f, -550f);
        base.ActScale = 1f;

		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    /* -------------------------------------------------- */
    public void SetupAnimations ()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(HIDDEN01, HIDDEN01);
        ActAnimationHandler.AddGeneralAnimationInfo(HIDDEN02, HIDDEN02);
        ActAnimationHandler.AddGeneralAnimationInfo(APPEAR, APPEAR);
        ActAnimationHandler.AddGeneralAnimationInfo(SUSPICIOUS, SUSPICIOUS);
        // IDLE and TALK are the only body clips given the true flag, and they are the only targets
        // the handler below plays.
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_TALK, TRANS_IDLE_TALK);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_IDLE, TRANS_TALK_IDLE);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK, TALK, true);
        ActAnimationHandler.AddGeneralAnimationInfo(WRONG_WORD, WRONG_WORD);
        ActAnimationHandler.AddGeneralAnimationInfo(CORRECT_WORD_HALF, CORRECT_WORD_HALF);
        ActAnimationHandler.AddGeneralAnimationInfo(CORRECT_WORD_FULL, CORRECT_WORD_FULL);
        ActAnimationHandler.AddGeneralAnimationInfo(DISAPPEAR, DISAPPEAR);

        /* Mouth */
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed");
        // Only the two talking mouth clips get the true flag.
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_ANGRY, "mouth_angry_closed");
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_ANGRY, "mouth_angry_loop", true);
    }

	/* -------------------------------------------------- */
    public override void StartTalk ()
    {
        if (!InTalkingPos) 
        {
			ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE_TALK);
			// Added only when a transition is played; RcvAnimationHandlerEvent and ReadyToTalk
			// then both receive the end event, the first starting TALK.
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
        // The flag is cleared before the transition plays, so a StartTalk while TRANS_TALK_IDLE is
        // still running goes through TRANS_IDLE_TALK again.
        InTalkingPos = false;
        ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK_IDLE);
    }

    /* -------------------------------------------------- */
    public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
	{
		switch (e.AnimName) 
		{
			// Kept as its own case though it ends in IDLE by the same call as the group below.
			case SUSPICIOUS:
				PlayAnimationWithGivenKey(IDLE, true);
				break;
			case TRANS_IDLE_TALK:
				ActAnimationHandler.PlayAnimationWithKey(TALK);
				break;
			// Leaving the talk pose and each word reaction, wrong, half or full, all return to
			// IDLE.
			case TRANS_TALK_IDLE:
			case WRONG_WORD:
			case CORRECT_WORD_HALF:
			case CORRECT_WORD_FULL:
				PlayAnimationWithGivenKey(IDLE, true);
				break;
		}
	}

}
