/*
 * Registers the front stone actor's special clip and a resting clip. It listens for
 * "animHandlerAnimREnd" so that once SPECIAL is reported, the actor switches to IDLE.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS10StoneRobertFront : CharacterObject 
{
	public const string SPECIAL	= "ANI_10.420";
	/// <summary>
	/// This key doubles as the clip name, because the registration passes IDLE for both.
	/// </summary>
	public const string IDLE = "SteinRobertLiegt";
		
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "ACT_10.420";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL, "Special01_RobertGetsFree", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, false, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) 
	{
		switch(e.AnimName)
		{
			case SPECIAL:
				// Only SPECIAL gets a follow-up; IDLE is not chained any further.
				PlayAnimationWithGivenKey(IDLE, true);
				break;
		}
	}
}
