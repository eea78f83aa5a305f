/*
 * Drives a main and a sub animation track for one object, each with its own listener on the
 * animation handler. Five main idles, two main specials, two sub idles and two sub specials are
 * all registered with AddGeneralAnimationInfo. The two listeners then map each reported special to
 * the idle that follows it on its track.
 */
using UnityEngine;
using RaltaVan.Animation;

using RaltaVan.SeldevexObject;

public class LS40Schranke : CharacterObject {
	
	// ANIMATION
	public const string IDLE01 					= "ANI_40.150";
	public const string IDLE02					= "ANI_40.160";
	public const string IDLE03					= "ANI_40.180";
	public const string IDLE04					= "ANI_40.190";
	public const string IDLE05					= "ANI_40.210";
	
	public const string SPECIAL01				= "ANI_40.170";
	public const string SPECIAL02				= "ANI_40.200";
	
	/// <summary>
	/// SUB_ keys share the general registry but are played with PlaySubAnimationWithGivenKey in
	/// RcvSubAnimationHandlerEvent.
	/// </summary>
	public const string SUB_IDLE01				= "ANI_40.220";
	public const string SUB_IDLE02				= "ANI_40.230";
	
	public const string SUB_SPECIAL01			= "ANI_40.240";
	public const string SUB_SPECIAL02			= "ANI_40.250";

	public LS40Schranke() { }
	private void Awake() 
	{
		Setup();
	}
	
	public void Setup () {
		SetupAnimations();
		objectID = "ACT_40.40";
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerSubAnimREnd", RcvSubAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, 			IDLE01, 			true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, 			IDLE02, 			true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE03, 			IDLE03, 			true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE04, 			IDLE04, 			true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE05, 			IDLE05, 			true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, 		SPECIAL01, 			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, 		SPECIAL02, 			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SUB_IDLE01, 		SUB_IDLE01, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SUB_IDLE02, 		SUB_IDLE02, 		true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SUB_SPECIAL01, 	SUB_SPECIAL01, 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SUB_SPECIAL02, 	SUB_SPECIAL02, 		false, string.Empty );
	}

	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		switch( e.AnimName )
		{
			// SPECIAL01 leads to IDLE03 and SPECIAL02 to IDLE05; IDLE01, IDLE02 and IDLE04 are
			// reached only when other code plays them.
			case SPECIAL01: PlayAnimationWithGivenKey( IDLE03, true ); break;
			
			case SPECIAL02: PlayAnimationWithGivenKey( IDLE05, true ); break;
			
			default: break;
		}
	}
	
	void RcvSubAnimationHandlerEvent( AnimationHandlerEvent e ) 
	{
		switch( e.AnimName ) 
		{
			// Example: a reported SUB_SPECIAL02 starts SUB_IDLE02 on the sub track, and main-track
			// names reaching this listener are ignored.
			case SUB_SPECIAL01: PlaySubAnimationWithGivenKey( SUB_IDLE01 ); break;
			
			case SUB_SPECIAL02: PlaySubAnimationWithGivenKey( SUB_IDLE02 ); break;
			
			default: break;
		}
	}
}
