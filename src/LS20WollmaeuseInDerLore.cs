/*
 * Registers three idle clips and three special clips for one object and, through the handler's
 * "animHandlerAnimREnd" event, returns to an idle after some specials. Keys and clip names differ
 * here, so callers pass the string constants and the handler maps them to the named clips.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;

using RaltaVan.SeldevexObject;

public class LS20WollmaeuseInDerLore : CharacterObject 
{
	// ANIMATION
	public const string IDLE01 				= "ANI_20.81";
	public const string IDLE02 				= "ANI_20.82";
	public const string IDLE03 				= "ANI_20.83";
	
	public const string SPECIAL01 			= "ANI_20.91"; // 1w_check_nicht_ok_ANI_20.91
	public const string SPECIAL02 			= "ANI_20.92"; // 2w_check_nicht_ok_ANI_20.90
	public const string SPECIAL03 			= "ANI_20.93"; // 3w_check_ok_schererei_ANI_20.114
	// ####################
	// ### Constructoren ##
	// ####################
	public LS20WollmaeuseInDerLore() { }
	private void Awake ()
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup ()
	{
		SetupAnimations();
		objectID = "ACT_20.90";
		ActScale = 1.0f;
	
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		// The third argument is true for the three idles and false for the three specials.
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, "1w_idle", 								true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, "2w_idle", 								true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE03, "3w_idle",									true, string.Empty );

		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "1w_check_nicht_ok_ANI_20.91", 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "2w_check_nicht_ok_ANI_20.90", 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL03, "3w_check_ok_schererei_ANI_20.114", 	false, string.Empty );
	}
	
	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		// SPECIAL01 returns to IDLE01 and SPECIAL02 to IDLE02; SPECIAL03 and all other names take
		// the default branch, so no follow-up animation is started for them.
		switch( e.AnimName )
		{
			case SPECIAL01: PlayAnimationWithGivenKey( IDLE01, true ); break;
			
			case SPECIAL02: PlayAnimationWithGivenKey( IDLE02, true ); break;
			
			default: break;
		}
	}
}
