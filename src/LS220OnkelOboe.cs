/*
 * Sets up a talking character with two idles, transitions in both directions, a talk pose and two
 * mouth states. Awake runs Setup, which registers the keys and subscribes RcvAnimationHandlerEvent
 * so each transition hands over to the idle it leads to. StartTalk and StopTalk share the
 * InTalkingPos flag: the first StartTalk moves into the talk pose, later calls only signal
 * readiness, and StopTalk clears the flag and goes back to IDLE01.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

using Event = RaltaVan.Events.Event;

public class LS220OnkelOboe : CharacterObject
{
	public const string IDLE01 = "ANI_220.10";
	public const string IDLE02 = "ANI_220.230";
	
	public const string TRANS_IDLE01_IDLE02 = "ANI_220.240";
	public const string TRANS_IDLE02_IDLE01 = "ANI_220.250";
	
	public const string TALK = "ANI_220.265";
	
	public const string MOUTH_CLOSED = "default_closed";
	public const string MOUTH_TALK = "default_talk";
	
	
	public LS220OnkelOboe() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "CH_120";
		DefaultBubblePos = 1;
		BubbleAnchorPointR = new Vector2(200.0f, -400.0f);
		
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_IDLE02, TRANS_IDLE01_IDLE02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_IDLE01, TRANS_IDLE02_IDLE01, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TALK, TALK, false, string.Empty);
		
		// The closed-mouth key reuses the TALK body animation name, while the talking mouth uses
		// its own name with the flag true.
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED, TALK, false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK, "ANI_220.260", true, string.Empty);
	}
	
	
	public override void StartTalk ()
	{
		// Listeners get EVENT_TYPE_READY_TO_TALK on both branches; only the first call plays TALK
		// and starts the "default" mood.
		if(!InTalkingPos)
		{
			ActAnimationHandler.PlayAnimationWithKey(TALK, false, false);
			ActAnimationHandler.StartMoodAnimationWithKey("default", false);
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
		// Clearing the flag means the next StartTalk plays the talk pose again.
		InTalkingPos = false;
		
		PlayAnimationWithGivenKey(IDLE01, true);
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		case TRANS_IDLE01_IDLE02 :
			PlayAnimationWithGivenKey(IDLE02, true);
			break;
			
		case TRANS_IDLE02_IDLE01 :
			PlayAnimationWithGivenKey(IDLE01, true);
			break;
		}
	}
}
