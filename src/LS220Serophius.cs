/*
 * Drives a talking character with three idles, a song idle, three special animations, two talk
 * poses and their transitions, plus mouth sets for a happy and a serious mood and two eye states.
 * Setup registers all keys, sets dynCounterMax to 4 and subscribes RcvAnimationHandlerEvent, which
 * chains one-shot animations into their follow-ups. StartTalk enters TALK01 once per talking
 * spell, StartTransFor switches between the two talk poses through their transitions, and StopTalk
 * returns to IDLE01. OnDestroy removes the dynamics counter.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

using Event = RaltaVan.Events.Event;

public class LS220Serophius : CharacterObject
{
	public const string IDLE01 = "ANI_220.600";
	public const string IDLE02 = "ANI_220.670";
	public const string IDLE03 = "ANI_220.700";
	public const string IDLESONG = "ANI_220.690";
	
	public const string SPECIAL01 = "ANI_220.610";
	public const string SPECIAL02 = "ANI_220.620";
	public const string SPECIAL03 = "ANI_220.680";
	
	public const string TALK01 = "ANI_220.630";
	public const string TALK02 = "ANI_220.650";
	
	public const string TRANS_TALK01_TALK02 = "ANI_220.640";
	public const string TRANS_TALK02_TALK01 = "ANI_220.660";
	
	public const string MOUTH_CLOSED_HAPPY = "default_closed";
	public const string MOUTH_TALK_HAPPY = "default_talk";
	
	public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
	public const string MOUTH_TALK_SERIOUS = "serious_talk";
	
	public const string EYES_NORMAL = "default_open";
	public const string EYES_SAD = "sad_open";
	
	public const string TALKPOSE_01 = "talk01";	// serious
	public const string TALKPOSE_02 = "talk02";	// happy
	
	
	public LS220Serophius() {}
	
	
	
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
		
		objectID = "CH_480";
		BubbleAnchorPointR = new Vector2(0.0f, 400.0f);
		
		ActScale = 1;
		// A dynCounterMax of 4 is the threshold the dynamics counter is compared against; this
		// class keeps the inherited DynamicsCounter.
		dynCounterMax = 4f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, IDLE03, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLESONG, IDLESONG, true, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_TALK02, TRANS_TALK01_TALK02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false, string.Empty);
		
		// Each mood maps its keys onto separate mouth clips; closed variants take the flag false
		// and talk loops the flag true, and the default_ keys belong to the happy mood here.
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SERIOUS, "mouth_serious_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SERIOUS, "mouth_serious_loop", true, string.Empty);
		
		ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD, "eyes_sad", false, string.Empty);
		ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL, "eyes_normal", false, string.Empty);
	}
	
	
	
	public override void StartTalk ()
	{
		// Each call tells listeners EVENT_TYPE_READY_TO_TALK; only the first after a StopTalk
		// plays TALK01 and sets InTalkingPos.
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
		InTalkingPos = false;
		
		ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
	}
	
	
	public override void StartTransFor (string gPos)
	{
		// TALKPOSE_01 goes through TRANS_TALK02_TALK01 and TALKPOSE_02 through
		// TRANS_TALK01_TALK02, each with its target pose; any other string is ignored and the
		// current pose stays.
		switch(gPos)
		{
		case TALKPOSE_01 :
			PlayTalkPose(TRANS_TALK02_TALK01, TALK01);
			break;
			
		case TALKPOSE_02 :
			PlayTalkPose(TRANS_TALK01_TALK02, TALK02);
			break;
		}
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Chains: SPECIAL01 leads to SPECIAL02 and then back to IDLE01, SPECIAL03 leads into
		// IDLESONG, and each talk transition lands in its target pose. Other names, such as the
		// idles or the talk poses themselves, trigger nothing.
		switch(e.AnimName)
		{
		case SPECIAL01 :
			ActAnimationHandler.PlayAnimationWithKey(SPECIAL02, false, false);
			break;
			
		case SPECIAL02 :
			PlayAnimationWithGivenKey(IDLE01, true);
			break;
			
		case SPECIAL03 :
			ActAnimationHandler.PlayAnimationWithKey(IDLESONG, false, false);
			break;
			
		case TRANS_TALK02_TALK01 :
			ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			break;
		
		case TRANS_TALK01_TALK02 :
			ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
			break;
		}
	}
}
