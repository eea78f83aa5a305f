/*
 * Drives a character through three animation keys. Awake calls Setup, which registers the keys,
 * sets the bubble anchor points and scale, and listens for the handler's animHandlerAnimREnd
 * event. When ACTION ends, playback moves to IDLE_02; StopTalk returns to IDLE_01.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;




/// <summary>
/// Floss.
/// </summary>
public class LS170Floss : CharacterObject {
	
	public const string IDLE_01 = "ANI_170.40";
	public const string ACTION = "ANI_170.60";
	public const string IDLE_02 = "ANI_170.50";
	
	public LS170Floss():base(){}

	void Awake()
	{
		Setup();
	}

	public void Setup() 
	{
		SetupAnimations();
		
		BubbleAnchorPointL = new Vector2(1806.25f, -337.5f);
		BubbleAnchorPointR = new Vector2(0f, 0f);
		
		ActScale = 1f;

		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE_01, IDLE_01);
		// ACTION is the only key registered with false, and it is the only key whose end event
		// leads to another animation.
		ActAnimationHandler.AddGeneralAnimationInfo(ACTION, ACTION,false);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE_02, IDLE_02);
	}
	
	public override void StartTalk()
	{
	    RaltaVan.Events.Event talkEv = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
			DispatchEvent(talkEv);
	}

	public override void StopTalk()
	{
		StopTalking();
		
		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey(IDLE_01);
	}
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
	    switch(e.AnimName)
		{
		case ACTION:
		    PlayAnimationWithGivenKey(IDLE_02, true);

			break;
		}
	}
}
