/*
 * Registers two idle keys and one special key under their own names and hooks
 * RcvAnimationHandlerEvent to "animHandlerAnimREnd", so a reported SPECIAL01 switches the object
 * over to IDLE02.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;


public class LS20WollmausAnWand : CharacterObject
{
	// ANIMATION
	public const string IDLE01 				= "ANI_20.230";
	public const string IDLE02				= "ANI_20.250";
	public const string SPECIAL01			= "ANI_20.240";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20WollmausAnWand() { }
	private void Awake ()
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup() 
	{
		SetupAnimations();
		objectID = "ACT_20.60";
		ActScale = 1.0f;
	
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, IDLE01, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, IDLE02, true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false, string.Empty );
	}
	
	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		switch( e.AnimName )
		{
			// Nothing here leads back to IDLE01; once SPECIAL01 is reported, the object stays on
			// IDLE02 until other code plays another key.
			case SPECIAL01: PlayAnimationWithGivenKey( IDLE02, true ); break;
			
			default: 
			break;
		}
	}
}
