/*
 * Drives a talking character with two idles, three talk poses, six specials and transitions from
 * TALK01 to the other poses and back, plus angry and happy mouth sets. Setup registers the keys,
 * sets dynCounterMax to 4 and subscribes RcvAnimationHandlerEvent, which sends specials back to
 * IDLE01 and lands each transition in its target pose. StartTalk enters TALK01 once per talking
 * spell, StartTransFor picks a pose, and StopTalk returns to IDLE01. TALK01 is the hub: poses 2
 * and 3 are reached from it and left back to it.
 */
using UnityEngine;
using System.Collections.Generic;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

using Event = RaltaVan.Events.Event;

public class LS240Asposer1 : CharacterObject
{
	public const string IDLE01 = "ANI_220.2010";
	public const string IDLE02 = "ANI_220.2020";
	
	public const string TALK01 = "ANI_220.1140";
	public const string TALK02 = "ANI_220.1160";
	public const string TALK03 = "ANI_220.1190";
	
	public const string SPECIAL01 = "ANI_220.2050";
	public const string SPECIAL02 = "ANI_220.2060";
	public const string SPECIAL03 = "ANI_220.2070";
	public const string SPECIAL04 = "ANI_220.2030";
	public const string SPECIAL05 = "ANI_220.2040";
	public const string SPECIAL06 = "ANI_220.2041";
	
	public const string TRANS_TALK01_TALK02 = "ANI_220.1150";
	public const string TRANS_TALK01_TALK03 = "ANI_220.1180";
	
	public const string TRANS_TALK02_TALK01 = "ANI_220.1170";
	public const string TRANS_TALK03_TALK01 = "ANI_220.2000";
	
	/// <summary>
	/// Here the default_ mouth keys belong to the angry mood, whereas in LS220Serophius they are
	/// the happy ones.
	/// </summary>
	public const string MOUTH_CLOSED_ANGRY = "default_closed";
	public const string MOUTH_TALK_ANGRY = "default_talk";
	
	public const string MOUTH_CLOSED_HAPPY = "happy_closed";
	public const string MOUTH_TALK_HAPPY = "happy_talk";
	
	public const string EYES_NORMAL = "default_open";
	public const string EYES_SAD = "sad_open";
	
	public const string TALKPOSE_01 = "talk01";	// angry
	public const string TALKPOSE_02 = "talk02";	// sad
	public const string TALKPOSE_03 = "talk03";	// happy
	
	
	private static Dictionary<string, int> ko;	// ko --> key_order
	
	
	public LS240Asposer1() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	void OnDestroy ()
	{
		RemoveDynamicsCounter();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "CH_440";
		BubbleAnchorPointR = new Vector2(0.0f, 400.0f);
		
		ActScale = 1;
		dynCounterMax = 4f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK03, TALK03, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, SPECIAL04, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, SPECIAL05, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL06, SPECIAL06, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK02, TRANS_TALK01_TALK02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK03, TRANS_TALK01_TALK03, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK03_TALK01, TRANS_TALK03_TALK01, false, string.Empty);
		
		
		// Both mouth sets pair a closed key flagged false with a talking loop flagged true.
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true, string.Empty);
		
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_ANGRY, "mouth_angry_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_ANGRY, "mouth_angry_loop", true, string.Empty);
	}
	
	
	public override void StartTalk ()
	{
		// Every call dispatches EVENT_TYPE_READY_TO_TALK; only the first since StopTalk plays
		// TALK01 and sets InTalkingPos, so later pose changes begin from TALK01.
		if(!InTalkingPos)
		{
			ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			InTalkingPos = true;
			
			Event evt = new Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true);
			DispatchEvent(evt);
		}
		else
		{
			Event evt = new Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true);
			DispatchEvent(evt);
		}
	}
	
	
	public override void StopTalk ()
	{
		// Clearing InTalkingPos lets the next StartTalk replay TALK01.
		InTalkingPos = false;
		
		ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
	}
	
	
	public override void StartTransFor (string gPos)
	{
		// TALKPOSE_02 and TALKPOSE_03 use the transitions out of TALK01, as none are defined
		// between poses 2 and 3; TALKPOSE_01 and any unknown string fall to default and head back
		// toward TALK01.
		switch(gPos)
		{
		case TALKPOSE_02 :
			PlayTalkPose(TRANS_TALK01_TALK02, TALK02);
			break;
		
		case TALKPOSE_03 :
			PlayTalkPose(TRANS_TALK01_TALK03, TALK03);
			break;
		
		default :
			ReturnToTalkPose1();
			break;
		}
	}
	
	
	private void ReturnToTalkPose1 ()
	{
		// Chooses the transition from the animation currently playing: from TALK02 or TALK03 it
		// plays the matching transition back, and the handler then lands in TALK01. If anything
		// else is playing, including TALK01 itself or a transition still running, nothing happens.
		switch(ActAnimationHandler.GetCurrentPlayingAnim())
		{
		case TALK02 :
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_TALK01, false, false);
			break;
		
		case TALK03 :
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK03_TALK01, false, false);
			break;
		}
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// SPECIAL01 to SPECIAL05 all return to IDLE01, SPECIAL02 through PlayAnimationWithGivenKey
		// and the rest directly on the handler; each transition lands in the pose it names. Keys
		// without a case, such as SPECIAL06, IDLE02 and the talk poses, trigger nothing.
		switch(e.AnimName)
		{
		case SPECIAL01 :
			ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
			break;
			
		case SPECIAL02 :
			PlayAnimationWithGivenKey(IDLE01, true);
			break;
			
		case SPECIAL03 :
			ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
			break;
			
		case SPECIAL04 :
			ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
			break;
			
		case SPECIAL05 :
			ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
			break;
			
		case TRANS_TALK01_TALK02 :
			ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
			break;
		
		case TRANS_TALK01_TALK03 :
			ActAnimationHandler.PlayAnimationWithKey(TALK03, false, false);
			break;
		
		case TRANS_TALK02_TALK01 :
			ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			break;
		
		case TRANS_TALK03_TALK01 :
			ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			break;
		}
	}
}
