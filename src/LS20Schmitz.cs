/*
 * Moves a talking character between three talk poses: StartTalk enters the first, and
 * StartTransFor reaches the second or third through transition clips chosen by pose name.
 * RcvAnimationHandlerEvent listens on "animHandlerAnimREnd" and, when a transition key is
 * reported, plays the pose it leads to. StopTalk returns to IDLE, and DynamicsCounter blinks the
 * eyes whenever the inherited counter reaches dynCounterMax.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;

using RaltaVan.SeldevexObject;

public class LS20Schmitz : CharacterObject
{
	// ANIMATION
	public const string IDLE 						= "ANI_20.340";
	public const string TALK01_POS1 				= "ANI_20.350";
	public const string TRANS_POS1_POS2 			= "ANI_20.362";
	public const string TRANS_POS2_POS1 			= "ANI_365";
	public const string TALK01_POS2					= "ANI_20.360";
	public const string TRANS_POS1_POS3 			= "ANI_20.372";
	public const string TRANS_POS3_POS1 			= "ANI_20.375";
	public const string TALK01_POS3					= "ANI_20.370";

	public const string MOUTH_CLOSED_NEUTRAL	= "default_closed";
	public const string MOUTH_TALK_NEUTRAL 		= "default_talk";

	public const string EYES_OPEN				= "default_open";
	public const string EYES_BLINK				= "default_blink";

	// ANIMATIONSKEYS
	public const string TALKPOSE_THREATEN		= "threaten";
	public const string TALKPOSE_REACT			= "react";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20Schmitz() { }
	private void Awake ()
	{
		Setup();
	}
	
	/// <summary>
	/// Unhooks the dynamics counter when the object is destroyed, the same cleanup StopTalk does.
	/// </summary>
	private void OnDestroy() 
	{
		RemoveDynamicsCounter();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup () {
		SetupAnimations();
		objectID = "CH_70";
		DefaultBubblePos = 2;
		BubbleAnchorPointL = new Vector2( 1650, -420 );
		BubbleAnchorPointL = new Vector2( 1650, -420 );
		ActScale = 1.0f;
		
		// With a maximum of 4, DynamicsCounter calls BlinkWithEyes each time dynCounter climbs to
		// 4 and then restarts it at 0.
		dynCounterMax = 4;
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent ); 
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, 						IDLE, 						true,  string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS1, 				TALK01_POS1, 				false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS1_POS2, 			TRANS_POS1_POS2, 			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS2_POS1, 			TRANS_POS2_POS1, 			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS2, 				TALK01_POS2, 				false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS1_POS3, 			TRANS_POS1_POS3, 			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS3_POS1, 			TRANS_POS3_POS1,			false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS3, 				TALK01_POS3,				false, string.Empty );

		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_NEUTRAL,		"FrSchmitz_talk01_mouth_closed", 	false, string.Empty );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_NEUTRAL, 			"FrSchmitz_talk01_mouth_loop", 		true, string.Empty );
	
		ActAnimationHandler.AddEyeAnimationInfo( EYES_OPEN, 					"FrSchmitz_talk01_eyes_open",	 	false, string.Empty );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_BLINK, 					"FrSchmitz_talk01_eyes_blink", 		false, string.Empty );
	}
	
	public override void StartTransFor(string gPos)
	{
		switch( gPos )
		{
			case TALKPOSE_THREATEN:
				PlayTalkPose( TRANS_POS1_POS2, TALK01_POS2 );
			break;
			
			case TALKPOSE_REACT:
				PlayTalkPose( TRANS_POS1_POS3 , TALK01_POS3 );
			break;
			
			default:
				ReturnToTalkpose1();
			break;
		}
	}
	private void ReturnToTalkpose1 ()
	{
		// Only the two outer talk poses have a way back; if TALK01_POS1 or any other clip is
		// playing, nothing starts. Example: with TALK01_POS3 playing, TRANS_POS3_POS1 starts, and
		// its later report makes RcvAnimationHandlerEvent play TALK01_POS1.
		switch( ActAnimationHandler.GetCurrentPlayingAnim() )
		{
			case TALK01_POS2: ActAnimationHandler.PlayAnimationWithKey( TRANS_POS2_POS1, false, false ); break;
			case TALK01_POS3: ActAnimationHandler.PlayAnimationWithKey( TRANS_POS3_POS1, false, false ); break;
			default: break;
		}
	}

	public override void StartTalk() 
	{
		// Outside the talking position, readiness is deferred to ReadyToTalk, hooked on
		// "animHandlerAnimREnd" before TALK01_POS1 starts; otherwise EVENT_TYPE_READY_TO_TALK is
		// dispatched at once.
		if( InTalkingPos == false )
		{
			ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", ReadyToTalk );
			ActAnimationHandler.PlayAnimationWithKey( TALK01_POS1, false, false );
		}else
		{
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( evt );
		}
	}

	public override void StopTalk()
	{
		// Clearing InTalkingPos makes the next StartTalk go through TALK01_POS1 again.
		StopTalking();
		RemoveDynamicsCounter();
		InTalkingPos = false;
		
		PlayAnimationWithGivenKey( IDLE, true );
	}

	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		// Each reported transition key leads to its target: into position 2 or 3 ends in
		// TALK01_POS2 or TALK01_POS3, and both ways back end in TALK01_POS1; other names fall
		// through untouched.
		switch( e.AnimName )
		{
			case TRANS_POS1_POS2: ActAnimationHandler.PlayAnimationWithKey( TALK01_POS2, false, false ); break;
			case TRANS_POS2_POS1: ActAnimationHandler.PlayAnimationWithKey( TALK01_POS1, false, false ); break;
			case TRANS_POS1_POS3: ActAnimationHandler.PlayAnimationWithKey( TALK01_POS3, false, false ); break;
			case TRANS_POS3_POS1: ActAnimationHandler.PlayAnimationWithKey( TALK01_POS1, false, false ); break;
			default: break;
		}
	}

	public override void DynamicsCounter( EnterFrameEvent e )
	{
		base.DynamicsCounter( e );
		
		if( dynCounter >= dynCounterMax )
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0;
		}
	}
}
