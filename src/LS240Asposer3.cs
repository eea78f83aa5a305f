/*
 * Drives the talking character with id CH_460 through three talk poses, each reached from TALK01
 * by its own transition. StartTalk plays TALK01 on first entry and always dispatches
 * EVENT_TYPE_READY_TO_TALK, and StopTalk drops to IDLE01. StartTransFor starts a transition, and
 * RcvAnimationHandlerEvent plays the pose it leads to once the handler reports that transition.
 * ReturnToTalkPose1 works the other way, choosing the return transition from the animation
 * currently playing.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

using Event = RaltaVan.Events.Event;

/*
======================================================================
Class: LS240Asposer3
Filepath: Scripts/CharacterScript_LS240_Lanzenspitzen/LS240Asposer3.cs
----------------------------------------------------------------------

----------------------------------------------------------------------
Method list:
		StopTalk()
		StartTransFor()
		ReturnToTalkPose1()
======================================================================
*/


public class LS240Asposer3 : CharacterObject {

	/// <summary>
	/// The new modifier hides same-named CharacterObject members, so the cases in this class match
	/// these values.
	/// </summary>
	new public const string       IDLE01                = "ANI_220.5040";
	new public const string       IDLE02                = "ANI_220.5050";
	new public const string       TALK01                = "ANI_220.5020";
	new public const string       TALK02                = "ANI_220.4090";
	new public const string       TALK03                = "ANI_220.4070";
	new public const string       SPECIAL01             = "ANI_220.5070";
	new public const string       SPECIAL02             = "ANI_220.5080";
	new public const string       SPECIAL03             = "ANI_220.5060";
	new public const string       SPECIAL04             = "ANI_220.5090";
	new public const string       SPECIAL05             = "ANI_220.6000";
	new public const string       SPECIAL06             = "ANI_220.6001";
	/// <summary>
	/// Transition keys are named FROM_TO. There are pairs out of and back into TALK01 for both
	/// TALK02 and TALK03, and none link TALK02 and TALK03 directly.
	/// </summary>
	new public const string       TRANS_TALK01_TALK02   = "ANI_220.4080";
	new public const string       TRANS_TALK01_TALK03   = "ANI_220.5010";
	new public const string       TRANS_TALK02_TALK01   = "ANI_220.5000";
	new public const string		  TRANS_TALK03_TALK01   = "ANI_220.5030";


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

	private void Awake()
	{
		this.Setup(); 
	}

	private void OnDestroy()
	{
		// Called on destruction; dynCounterMax is set in Setup.
		this.RemoveDynamicsCounter();
	} 
	
	
	
	
	
	// ======= General Seldevex method =============================================
	
	public void       Setup() 
	{
		this.SetupAnimations();
		
		this.objectID = "CH_460";
		this.BubbleAnchorPointR = new Vector2(0, 400);
		this.ActScale = 1.0f;
		this.dynCounterMax = 4.0f;
		
		// Subscribed after SetupAnimations so that every key the listener plays is already
		// registered.
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
	}
	
	public         void        SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TALK03, TALK03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, SPECIAL04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, SPECIAL05, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL06, SPECIAL06, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK02, TRANS_TALK01_TALK02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK03, TRANS_TALK01_TALK03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK03_TALK01, TRANS_TALK03_TALK01, false, string.Empty);

		// Only the talk mouth keys pass true and point at *_loop names; the closed keys pass
		// false.
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true, string.Empty);

		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_ANGRY, "mouth_angry_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_ANGRY, "mouth_angry_loop", true, string.Empty);
	}
	
	public         override  void      StartTalk()
	{
		// Only the first call after StopTalk plays TALK01; every call dispatches READY_TO_TALK, so
		// a waiting caller always gets its reply.
		if (this.InTalkingPos == false)
		{
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
		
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
	public override  void      StopTalk()
	{
		// Resetting the flag makes the next StartTalk replay TALK01; IDLE01 starts straight from
		// the current pose.
		this.InTalkingPos = false;
		this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false);
	}
	
	public override   void      StartTransFor(string gPos)
	{
		// Example: StartTransFor("talk02") starts TRANS_TALK01_TALK02, and the handler's report of
		// that key plays TALK02. A later StartTransFor("talk01") finds TALK02 playing and starts
		// TRANS_TALK02_TALK01, which ends in TALK01.
		switch (gPos)
		{
		case TALKPOSE_02:
			this.PlayTalkPose(TRANS_TALK01_TALK02, TALK02);
			break;
			
		case TALKPOSE_03:
			this.PlayTalkPose(TRANS_TALK01_TALK03, TALK03);
			break;
			
		// Covers TALKPOSE_01, unknown strings and null alike.
		default:
			this.ReturnToTalkPose1();
			break;
		}
	}
	private void       			ReturnToTalkPose1()
	{
		// From TALK02 or TALK03 it starts the matching return transition. If any other animation
		// is playing, including a transition still in progress, nothing is played and the pose
		// stays as it is.
		switch (this.ActAnimationHandler.GetCurrentPlayingAnim())
		{
		case TALK02:
			this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_TALK01, false);
			break;
			
		case TALK03:
			this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK03_TALK01, false);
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
			// Only this special returns through the object's PlayAnimationWithGivenKey with true;
			// the others call the handler directly.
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
			
		// These four cases finish the transitions: the two outgoing ones land on their target
		// pose, and the two return ones land on TALK01.
		case TRANS_TALK01_TALK02:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK02, false);
			break;
			
		case TRANS_TALK01_TALK03:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK03, false);
			break;
			
		case TRANS_TALK02_TALK01:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
			break;
			
		case TRANS_TALK03_TALK01:
			this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false);
			break;
			
		// SPECIAL06 and the talk and idle keys end here, and no follow-up is played.
		default:
			break;
		}
	}
}
