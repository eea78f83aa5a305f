/*
 * Runs a character with three idles, a special, two talk loops with their in and out transitions,
 * and mouth and eye clips. Start puts it into IDLE_WAITING. StartTalk picks an entry transition
 * from whichever idle is playing. RcvAnimationHandlerEvent chains each transition into its talk
 * loop or back to an idle, and StopTalk leaves from the current talk loop. Between StartTalk and
 * StopTalk, the overridden DynamicsCounter makes the eyes blink each time dynCounter reaches
 * dynCounterMax.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;
using Event = RaltaVan.Events.Event;

public class LS20Hempernickel : CharacterObject 
{
	public const string IDLE_WORKING= "ANI_20.160";
	public const string IDLE_WAITING= "ANI_20.180";
	public const string IDLE_PAUSE	 = "ANI_20.190";
	public const string SPECIAL01	= "ANI_20.200";
	
	public const string TALK01						= "talk01";
	public const string TALK02						= "talk02";
	public const string TRANS_IDLE01_TALK01         = "trans_idle01_talk01";
	public const string TRANS_TALK01_IDLE01         = "trans_talk01_idle01";
	public const string TRANS_IDLE03_TALK02			= "trans_idle03_talk02";
	public const string TRANS_TALK02_IDLE03			= "trans_talk02_idle03";
	
	public const string MOUTH_CLOSED_SERIOUS		= "default_closed";
	public const string MOUTH_TALK_SERIOUS			= "default_talk";

	public const string EYES_OPEN					= "default_open";
	public const string EYES_BLINK					= "default_blink";
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	private void Start ()
	{
		// Runs in Start, after Awake has registered the clips, so IDLE_WAITING is already known to
		// the handler.
		ActAnimationHandler.PlayAnimationWithKey (IDLE_WAITING, false, false);
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "CH_50";
		rootBoneName = "Hempn_root";
		BubbleAnchorPointL = new Vector2(0f, 280f);
		BubbleAnchorPointR = new Vector2(0f, 280f);
		DefaultBubblePos = 2;
		ActScale = 1.0f;
		
		// Blink threshold used by DynamicsCounter: once dynCounter reaches 4.0, a blink fires and
		// the counter restarts at zero.
		dynCounterMax = 4.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		// IDLE_WORKING is registered with false, and the handler hands it over to IDLE_WAITING.
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_WORKING, "Hempn_idle01_working", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_WAITING, "Hempn_idle02_waiting", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_PAUSE, "Hempn_idle03_pause", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Hempn_special_kaese_werfen", false, string.Empty);

		ActAnimationHandler.AddGeneralAnimationInfo( TALK01, "Hempn_talk01", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TALK02, "Hempn_talk02", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE01_TALK01, "Hempn_trans_idle02_talk01", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_IDLE01, "Hempn_trans_talk01_idle02", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE03_TALK02, "Hempn_trans_idle03_talk02", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK02_IDLE03, "Hempn_trans_talk02_idle03", false, string.Empty);

		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_SERIOUS, "Hempn_talk_mouth_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_SERIOUS, "Hempn_talk_mouth_loop", true, string.Empty);

		ActAnimationHandler.AddEyeAnimationInfo( EYES_OPEN, "Hempern_talk_eyes_open", true, string.Empty);
		ActAnimationHandler.AddEyeAnimationInfo( EYES_BLINK, "Hempern_talk_eyes_blink", false, string.Empty);
	}

	// ------------------------------------------------------------------------
	public override void StartTalk()
	{
		// Outside talking position, the entry transition depends on the current idle. From
		// IDLE_PAUSE the actor goes toward TALK02 via TRANS_IDLE03_TALK02, and from IDLE_WAITING
		// or IDLE_WORKING toward TALK01 via TRANS_IDLE01_TALK01. Any other current clip, for
		// example SPECIAL01, starts no transition.
		if(!InTalkingPos)
		{
			if (ActAnimationHandler.GetCurrentPlayingAnim () == IDLE_PAUSE)
			{
				ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE03_TALK02, false, false);
			}
			else if (ActAnimationHandler.GetCurrentPlayingAnim () == IDLE_WAITING
				|| ActAnimationHandler.GetCurrentPlayingAnim () == IDLE_WORKING)
			{
				ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE01_TALK01, false, false);
			}
			// Hooks the inherited ReadyToTalk onto the same end event, alongside
			// RcvAnimationHandlerEvent, and starts the blink counter.
			ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
			AddDynamicsCounter ();
		}
		else
		{
			// Already in position: report ready-to-talk at once without replaying a transition.
			Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
			DispatchEvent(evt);
		}
	}
	
	// ------------------------------------------------------------------------
	public override void StopTalk()
	{
		// StopTalk leaves through the transition that matches the current talk loop. If neither
		// loop is playing, no transition starts, but the flag is still cleared and the blink
		// counter removed.
		InTalkingPos = false;
		
		if (ActAnimationHandler.GetCurrentPlayingAnim () == TALK02)
		{
			ActAnimationHandler.PlayAnimationWithKey (TRANS_TALK02_IDLE03, false, false);
		}
		else if (ActAnimationHandler.GetCurrentPlayingAnim () == TALK01)
		{
			ActAnimationHandler.PlayAnimationWithKey (TRANS_TALK01_IDLE01, false, false);
		}

		RemoveDynamicsCounter();
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch (e.AnimName)
		{
			case TRANS_IDLE01_TALK01:
				ActAnimationHandler.PlayAnimationWithKey (TALK01, false, false);
			break;
			
			case TRANS_TALK01_IDLE01:
				PlayAnimationWithGivenKey(IDLE_WAITING, true);
				break;
			
			
			case TRANS_IDLE03_TALK02:
				// Sets DefaultBubblePos to 1 on entering TALK02, unlike the 2 set in Setup;
				// nothing in this class sets it back to 2.
				DefaultBubblePos = 1;
				ActAnimationHandler.PlayAnimationWithKey (TALK02, false, false);
			break;
			
			case TRANS_TALK02_IDLE03:
				// Each talk loop returns to the idle it came from: TALK01 to IDLE_WAITING, TALK02
				// to IDLE_PAUSE.
				PlayAnimationWithGivenKey(IDLE_PAUSE, true);
				break;
			
			case IDLE_WORKING:
				// The working clip hands over to waiting, and SPECIAL01 below settles in
				// IDLE_PAUSE.
				PlayAnimationWithGivenKey(IDLE_WAITING, true);
				break;
			
			case SPECIAL01:
				PlayAnimationWithGivenKey(IDLE_PAUSE, true);
			break;
		}
	}
	
	// ------------------------------------------------------------------------
	public override void DynamicsCounter (EnterFrameEvent e) 
	{
		// dynCounter is checked after the base call. At or above dynCounterMax the eyes blink and
		// the counter goes back to 0.0. For example, with a max of 4.0, a counter of 4.02 triggers
		// a blink and drops to 0.0, discarding the 0.02 overshoot.
		base.DynamicsCounter(e);

		if(dynCounter >= dynCounterMax)
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0.0f;
		}
	}
}
