/*
 * Sets up an object with one idle and four special animations; whichever special the handler
 * reports, RcvAnimationHandlerEvent plays IDLE01 again, so each special is a detour that ends in
 * the idle. That return depends on Setup registering the listener.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Sound;
using RaltaVan.Animation;

public class LS230Notenbaenke : CharacterObject
{
	public const string IDLE01 = "ANI_230.30";
	
	public const string SPECIAL01 = "ANI_230.40";
	public const string SPECIAL02 = "ANI_230.50";
	public const string SPECIAL03 = "ANI_230.60";
	public const string SPECIAL04 = "ANI_230.70";
	
	public LS230Notenbaenke() {}
	
	
	
	void Awake ()
	{
		Setup();
	}
	
	
	
	public void Setup ()
	{
		SetupAnimations();
		
		objectID = "ACT_230.30";
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, SPECIAL04, false, string.Empty);
	}
	
	
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// The four cases share one body through stacked labels; a new special needs both a
		// registration in SetupAnimations and a label here to return to the idle.
		switch(e.AnimName)
		{
		case SPECIAL01 :
		case SPECIAL02 :
		case SPECIAL03 :
		case SPECIAL04 :
			PlayAnimationWithGivenKey(IDLE01, true);
			break;
		}
	}
}
