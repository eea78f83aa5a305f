/*
 * Registers the cart actor's clips and chains them on "animHandlerAnimREnd". SPECIAL05 leads into
 * SPECIAL01, SPECIAL01 into IDLE_AWAY, and SPECIAL02, SPECIAL03 and SPECIAL04 back to
 * IDLE_WAITING. A single request for SPECIAL05 therefore plays through SPECIAL01 and settles in
 * IDLE_AWAY with no further calls.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS20Lore : CharacterObject 
{
	public const string IDLE_AWAY	 				= "ANI_20.72";
	public const string IDLE_WAITING 				= "ANI_20.10";
	public const string SPECIAL01	 				= "ANI_20.70";
	public const string SPECIAL02	 				= "ANI_20.75";
	public const string SPECIAL03	 				= "ANI_20.80";
	public const string SPECIAL04	 				= "ANI_20.110";
	public const string SPECIAL05	 				= "ANI_20.15";
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "ACT_20.10";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_AWAY, "Lore_idle_02_lore_weg", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_WAITING, "lore_leer_an_start_check_neutral_ANI_20.10", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Lore_special_01_beladen_fahren", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "Lore_special_02_leer-zurueck", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL03, "lore_r_check_nicht_ok_start_ANI_20.80", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL04, "lore_check_ok_schererei_ANI_20.110", false, string.Empty);
		// SPECIAL05 is registered with false, and the handler carries it on to SPECIAL01.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL05, "Lore_idle_01_beladen", false, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) 
	{
		// Keys not listed, such as the two idles, get no follow-up.
		switch(e.AnimName)
		{
			case SPECIAL01:
				PlayAnimationWithGivenKey(IDLE_AWAY, true);
			break;
			
			case SPECIAL02:
			case SPECIAL03:
			case SPECIAL04:
				// Three different specials all return to the same waiting idle.
				PlayAnimationWithGivenKey(IDLE_WAITING, true);
			break;

			case SPECIAL05:
				PlayAnimationWithGivenKey(SPECIAL01, true);
			break;
		}
	}
}
