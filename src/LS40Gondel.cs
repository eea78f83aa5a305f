/*
 * Runs two animation tracks for one object: a main track of idles and specials, and a sub track
 * for the door, each with its own handler event. Setup hooks RcvAnimationHandlerEvent to
 * "animHandlerAnimREnd" and RcvSubAnimationHandlerEvent to "animHandlerSubAnimREnd". Each listener
 * maps a reported special to the idle that follows it on the same track. All keys, door keys
 * included, are registered through AddGeneralAnimationInfo.
 */
using UnityEngine;
using RaltaVan.Animation;

using RaltaVan.SeldevexObject;

public class LS40Gondel : CharacterObject {

	// ANIMATION
	public const string IDLE01					= "ANI_40.30";
	public const string IDLE02					= "ANI_40.60";
	public const string IDLE03					= "ANI_40.70";
	
	public const string SPECIAL01				= "ANI_40.35";
	public const string SPECIAL02				= "ANI_40.130";	
	
	/// <summary>
	/// SEQ is registered like the other keys, but neither listener reacts to it.
	/// </summary>
	public const string SEQ 					= "SEQ_Flucht";
	
	/// <summary>
	/// This class plays the door idles only with PlaySubAnimationWithGivenKey, never on the main
	/// track.
	/// </summary>
	public const string DOOR_OPEN_IDLE			= "ANI_40.81";
	public const string DOOR_CLOSED_IDLE		= "ANI_40.86";
	
	public const string DOOR_SPECIAL01			= "ANI_40.80";
	public const string DOOR_SPECIAL02			= "ANI_40.85";

	// MOUTH
	public const string ROBERT_TALK				= "default_talk";
	public const string ROBERT_CLOSED			= "default_closed";

	private bool doorOpen						= false;

	
	// ####################
	// ### Constructoren ##
	// ####################
	public LS40Gondel() { }
	private void Awake() 
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup () {

		SetupAnimations();
		objectID = "ACT_40.20";
		ActScale = 1.0f;
	
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerSubAnimREnd", RcvSubAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, 				IDLE01, 				true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, 				IDLE02, 				true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE03, 				IDLE03, 				true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, 			SPECIAL01, 				false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, 			SPECIAL02, 				false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SEQ, 					SEQ, 					false , string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( DOOR_CLOSED_IDLE, 		DOOR_CLOSED_IDLE, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( DOOR_OPEN_IDLE, 		DOOR_OPEN_IDLE, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( DOOR_SPECIAL01, 		DOOR_SPECIAL01, 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( DOOR_SPECIAL02, 		DOOR_SPECIAL02, 		false, string.Empty );
		
		// Unlike the general keys, which use their constants as clip names, the mouth keys map to
		// separately named clips.
		ActAnimationHandler.AddMouthAnimationInfo( ROBERT_TALK, 			"mouth_robert", 		true, string.Empty );
		ActAnimationHandler.AddMouthAnimationInfo( ROBERT_CLOSED, 			"mouth_robert_closed", 	true, string.Empty ); 
	}

	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		switch( e.AnimName )
		{
			// Main track: SPECIAL01 leads to IDLE02 and SPECIAL02 to IDLE03; IDLE01 is not reached
			// from here.
			case SPECIAL01: PlayAnimationWithGivenKey( IDLE02, true ); break;
			
			case SPECIAL02: PlayAnimationWithGivenKey( IDLE03, true ); break;
			
			default: break;
		}
	}
	
	void RcvSubAnimationHandlerEvent( AnimationHandlerEvent e ) 
	{
		switch( e.AnimName ) 
		{
			// Door track: DOOR_SPECIAL01 settles on DOOR_OPEN_IDLE and DOOR_SPECIAL02 on
			// DOOR_CLOSED_IDLE; any other name takes the default branch.
			case DOOR_SPECIAL01: PlaySubAnimationWithGivenKey( DOOR_OPEN_IDLE ); break;
			
			case DOOR_SPECIAL02: PlaySubAnimationWithGivenKey( DOOR_CLOSED_IDLE ); break;
			
			default: break;
		}
	}
}
