/*
 * Sets up an object with an idle and two one-shot moves, TOP and BOTTOM; either move reported by
 * the handler returns the object to IDLE, while IDLE itself triggers nothing.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

public class LS230Symbole : CharacterObject
{
	public const string IDLE = "ANI_230.17";
	
	public const string TOP = "ANI_230.15";
	public const string BOTTOM = "ANI_230.16";
	
	
	public LS230Symbole() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "ACT_230.15";
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true, string.Empty);
		// Both moves use the flag false, unlike IDLE, and rely on the handler below to hand back
		// to IDLE.
		ActAnimationHandler.AddGeneralAnimationInfo(TOP, TOP, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(BOTTOM, BOTTOM, false, string.Empty);
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		case TOP :
		case BOTTOM :
			PlayAnimationWithGivenKey(IDLE, true);
			break;
		}
	}
}
