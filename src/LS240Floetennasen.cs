/*
 * Sets up the object with id ACT_220.680, registering three idle keys flagged true and one special
 * flagged false, and returns to IDLE03 whenever the handler reports SPECIAL01. Awake runs Setup,
 * which registers the keys before subscribing the listener.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS240Floetennasen : CharacterObject {

	new public const string IDLE01   = "ANI_220.6080";
	new public const string IDLE02   = "ANI_220.6090";
	new public const string IDLE03   = "ANI_220.6100";
	new public const string SPECIAL01   = "ANI_220.6110";
	
	new public const string MOUTH_CLOSED   = "default_closed";
	new public const string MOUTH_TALK   = "default_talk";

	private void Awake()
	{
		this.Setup(); 
	}
	
	public void Setup()  
	{
		this.SetupAnimations();
		
		// Setup registers the keys first so that IDLE03 exists by the time the listener can ask
		// for it.
		this.objectID = "ACT_220.680";
		this.ActScale = 1.0f;

		
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
	}
	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
	}
	

	/// <summary>
	/// Any other key, including the idles, falls to the default and keeps playing.
	/// </summary>
	public void  RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch (e.AnimName)
		{
		case SPECIAL01:
			this.ActAnimationHandler.PlayAnimationWithKey(IDLE03, false);
			break;
			
		default:
			break;
		}
	}
}
