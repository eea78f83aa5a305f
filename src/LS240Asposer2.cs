/*
 * Drives the talking character with id CH_450 through four talk poses linked by transition
 * animations. StartTalk enters TALK01 and always dispatches EVENT_TYPE_READY_TO_TALK.
 * StartTransFor then moves between poses, and ReturnToTalkPose1 inspects the pose now playing to
 * pick the way back. RcvAnimationHandlerEvent finishes each transition or special by playing the
 * pose or IDLE01 that follows it, so a pose change takes two steps: start the transition, then
 * land on the pose when the handler reports it. InTalkingPos is the state shared by StartTalk and
 * StopTalk.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

using Event = RaltaVan.Events.Event;

/*
======================================================================
Class: LS240Asposer2
Filepath: Scripts/CharacterScript_LS240_Lanzenspitzen/LS240Asposer2.cs
----------------------------------------------------------------------

----------------------------------------------------------------------
Method list:
		StopTalk()
		StartTransFor()
		ReturnToTalkPose1()
======================================================================
*/


public class LS240Asposer2 : CharacterObject {

	/// <summary>
	/// Each key is passed as both name arguments of AddGeneralAnimationInfo, so changing a value
	/// here changes both at once.
	/// </summary>
	new public const string       IDLE01                = "ANI_220.3080";
	new public const string       IDLE02                = "ANI_220.3090";
	new public const string       TALK01                = "ANI_220.2080";
	new public const string       TALK02                = "ANI_220.3060";
	new public const string       TALK03                = "ANI_220.3000";
	new public const string       TALK04                = "ANI_220.3030";
	new public const string       SPECIAL01             = "ANI_220.4010";
	new public const string       SPECIAL02             = "ANI_220.4020";
	new public const string       SPECIAL03             = "ANI_220.4000";
	new public const string       SPECIAL04             = "ANI_220.4030";
	new public const string       SPECIAL05             = "ANI_220.4040";
	new public const string       SPECIAL06             = "ANI_220.4050";
	new public const string       SPECIAL07             = "ANI_220.4060";
	new public const string       SPECIAL08             = "ANI_220.4061";
	/// <summary>
	/// Transition keys are named FROM_TO; the handler event for each one plays its TO pose, e.g.
	/// TRANS_TALK01_TALK03 lands on TALK03.
	/// </summary>
	new public const string       TRANS_TALK01_TALK03   = "ANI_220.3020"; 
	new public const string		  TRANS_TALK01_TALK04   = "ANI_220.3050"; 
	new public const string		  TRANS_TALK02_TALK01   = "ANI_220.3010";
	new public const string		  TRANS_TALK03_TALK01   = "ANI_220.3040";
	new public const string		  TRANS_TALK04_TALK01   = "ANI_220.3070"; 
	
	// Body Animations
	new public const string       MOUTH_CLOSED_ANGRY    = "default_closed";
	new public const string       MOUTH_TALK_ANGRY      = "default_talk";
	new public const string		  MOUTH_CLOSED_HAPPY    = "happy_closed";
	new public const string		  MOUTH_TALK_HAPPY      = "happy_talk";
	// Eyes Animations
	new public const string		  EYES_NORMAL           = "default_open";
	new public const string		  EYES_SAD              = "sad_open";
	// Proposes
	new public const string TALKPOSE_01             = "talk01";
	new public const string TALKPOSE_02             = "talk02";
	new public const string TALKPOSE_03             = "talk03";
	new public const string TALKPOSE_04             = "talk04";

	private void Awake()
	{
		this.Setup(); 
	}

	private void OnDestroy()
	{
		this.RemoveDynamicsCounter();
	} 
	
	
	// ======= General Seldevex method =============================================
	
	public void       Setup() 
	{
		this.SetupAnimations();
		
		this.objectID = "CH_450";
		this.BubbleAnchorPointR = new Vector2(0, 400);
		this.ActScale = 1.0f;
		this.dynCounterMax = 4.0f;
		
		// Registered after SetupAnimations, so every key that RcvAnimationHandlerEvent plays is
		// already known to the handler.
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
	}
	public         void        SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK03, TALK03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK04, TALK04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, SPECIAL04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, SPECIAL05, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL06, SPECIAL06, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL07, SPECIAL07, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL08, SPECIAL08, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK03, TRANS_TALK01_TALK03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK04, TRANS_TALK01_TALK04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK03_TALK01, TRANS_TALK03_TALK01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_TALK01, TRANS_TALK04_TALK01, false, string.Empty);

		// The mouth keys come in closed/talk pairs. Only the talk variants pass true, and they
		// point at the *_loop names.
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true, string.Empty);

		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_ANGRY, "mouth_angry_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_ANGRY, "mouth_angry_loop", true, string.Empty);
	}
	
	public         override  void      StartTalk()
	{
		// READY_TO_TALK is dispatched in both branches, so a caller waiting for it gets an answer
		// even if the character is already posed; only the first call plays TALK01.
		if (this.InTalkingPos == false)
		{
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
		
			// The flag is set before dispatch, so any StartTalk reaching this object afterwards,
			// including one made by a listener of this event, skips TALK01.
			this.InTalkingPos = true;
			Event eventToSend = new Event(EVENT_TYPE_READY_TO_TALK, true);
			this.DispatchEvent(eventToSend);
		}
		else
		{
			Event eventToSend = new Event(EVENT_TYPE_READY_TO_TALK, true);
			this.DispatchEvent(eventToSend);
		}
	}	
	public override  void       StopTalk()
	{
		// Clearing the flag lets the next StartTalk play TALK01 again. IDLE01 starts straight from
		// whichever talk pose is current, with no transition key.
		this.InTalkingPos = false;
		this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);

	}
	public override   void      StartTransFor(string gPos)
	{
		// Example: StartTransFor("talk04") starts TRANS_TALK01_TALK04, and when the handler
		// reports that key RcvAnimationHandlerEvent plays TALK04. TALKPOSE_02 plays TALK02 at once
		// instead, with no transition.
		switch (gPos)
		{
		case TALKPOSE_02:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK02, false);
			break;

		case TALKPOSE_03:
			this.PlayTalkPose(TRANS_TALK01_TALK03, TALK03);
			break;

		case TALKPOSE_04:
			this.PlayTalkPose(TRANS_TALK01_TALK04, TALK04);
			break;

		// Reached by TALKPOSE_01 and by any other string, null included, all of which lead back
		// toward TALK01.
		default:
			this.ReturnToTalkPose1();
			break;
		}
	}

	private void       			ReturnToTalkPose1()
	{
		// Chooses by the animation playing now: from TALK02, TALK03 or TALK04 it starts the
		// matching transition back, and RcvAnimationHandlerEvent completes it with TALK01. If
		// TALK01, an idle or a transition is playing, nothing changes.
		switch (this.ActAnimationHandler.GetCurrentPlayingAnim())
		{
		case TALK02:
			this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_TALK01, false);
			break;
			
		case TALK03:
			this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK03_TALK01, false);
			break;

		case TALK04:
			this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK04_TALK01, false);
			break;
			
		default:
			break;
		}
	}

	public void         RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch (e.AnimName)
		{
		case SPECIAL01:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;
			
		case SPECIAL02:
			// Unlike the other specials, this case uses the object's PlayAnimationWithGivenKey
			// with true, not the handler's PlayAnimationWithKey.
			this.PlayAnimationWithGivenKey(IDLE01, true);
			break;
			
		case SPECIAL03:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;
			
		case SPECIAL04:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;
			
		case SPECIAL05:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;
			
		case SPECIAL06:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;
			
		case SPECIAL07:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
			break;

		// Second half of each pose change: the transition started by StartTransFor or
		// ReturnToTalkPose1 lands on its target pose here.
		case TRANS_TALK01_TALK03:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK03, false);
			break;
			
		case TRANS_TALK01_TALK04:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK04, false);
			break;
			
		case TRANS_TALK02_TALK01:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
			break;
			
		case TRANS_TALK03_TALK01:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
			break;
			
		case TRANS_TALK04_TALK01:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
			break;
			
		// SPECIAL08 and the talk and idle keys reach this branch and queue nothing further.
		default:
			break;
		}
	}
}
