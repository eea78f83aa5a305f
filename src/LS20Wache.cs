/*
 * Registers two idle keys and one special key, then listens on the animation handler so that a
 * report of SPECIAL01 leads into IDLE02 instead of IDLE01.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;


public class LS20Wache : CharacterObject
{
	// ANIMATION
	public const string IDLE01 					= "ANI_20.300";
	public const string IDLE02	 				= "ANI_20.320";
	public const string SPECIAL01 				= "ANI_20.310";
	
	// ####################
	// ### Constructoren ##
	// ####################
	public LS20Wache() { }
	private void Awake() 
	{
		Setup();
	}
	

	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup () {
		SetupAnimations();
		objectID = "CH_80";
		ActScale = 1.0f;
	
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, 		IDLE01, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, 		IDLE02, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, 	SPECIAL01, 		false, string.Empty );
	}
	
	/** event wird abgesetzt wenn von der animation an einer passenden stelle
	 * angekommen wird
	 * 
	 */
	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		switch( e.AnimName )
		{
			// This handler never selects IDLE01; leaving the special always lands on IDLE02, and
			// every other reported name is ignored.
			case SPECIAL01: PlayAnimationWithGivenKey( IDLE02, true ); break;
			
			default: 
			break;
		}
	}
}
