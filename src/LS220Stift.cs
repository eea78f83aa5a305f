/*
 * Sets up a character with speech-bubble anchors on both sides and no animation keys of its own;
 * talking only signals readiness, and the dynamics tick makes it blink.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

using Event = RaltaVan.Events.Event;

public class LS220Stift : CharacterObject
{
	public LS220Stift() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	void OnDestroy ()
	{
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "CH_290";
		BubbleAnchorPointL = new Vector2(1806.25f, -337.5f);
		BubbleAnchorPointR = new Vector2(1320f, -280f);
		
		ActScale = 1;
		dynCounterMax = 4f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
	}
	
	
	public override void StartTalk ()
	{
		// InTalkingPos is never set here, so every call just dispatches EVENT_TYPE_READY_TO_TALK.
		Event evt = new Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true);
		DispatchEvent(evt);
	}
	
	
	public override void StopTalk ()
	{
		InTalkingPos = false;
	}
	
	
	public override void StartTransFor (string gPos)
	{
	}
	
	
	//--------------------------
	// Dynamics
	//--------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
	}
	
	
	
	public override void DynamicsCounter (EnterFrameEvent e)
	{
		base.DynamicsCounter(e);
		
		// With dynCounterMax at 4, once the counter as left by the base call reaches 4 or more,
		// one blink fires and the count restarts at 0.
		if(dynCounter >= dynCounterMax)
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0f;
		}
	}
}
