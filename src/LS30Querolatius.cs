/*
 * Controls a character with two idle states, rotate and pause, plus a talk pose, and moves between
 * them only through transition clips. RcvAnimationHandlerEvent listens on "animHandlerAnimREnd"
 * and sends every transition, and SPECIAL01, on to the state it ends in. StartTalk goes from pause
 * into talk and adds the dynamics counter that drives blinking. StopTalk plays the way back to
 * pause and removes the counter, as OnDestroy also does. Mouth and eye keys come in default, happy
 * and angry sets, registered through AddMouthAnimationInfo and AddEyeAnimationInfo.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS30Querolatius : CharacterObject
{
	// ANIMATION
	public const string IDLE_ROTATE 				= "ANI_30.10";
	public const string IDLE_PAUSE					= "ANI_30.20";
	public const string IDLE_TALK 					= "talk01_pos1";
	
	public const string TRANS_ROTATE_PAUSE 			= "ANI_30.30";
	public const string TRANS_PAUSE_ROTATE			= "ANI_30.40";
	public const string TRANS_PAUSE_TALK			= "trans_idle_talk_pos1";
	public const string TRANS_TALK_PAUSE			= "trans_talk_pos1_idle";

	public const string SPECIAL01					= "ANI_30.25";

	// MOUTHANIMATION
	public const string MOUTH_CLOSED_DEFAULT		= "default_closed";
	public const string MOUTH_TALK_DEFAULT			= "default_talk";

	/// <summary>
	/// Mouth keys pair a closed and a talk entry for each mood, and eye keys pair an open and a
	/// blink entry; only the mouth talk entries get true as the third argument.
	/// </summary>
	public const string MOUTH_CLOSED_HAPPY			= "happy_closed";
	public const string MOUTH_TALK_HAPPY			= "happy_talk";

	public const string EYES_OPEN_DEFAULT			= "default_open";
	public const string EYES_BLINK_DEFAULT 			= "default_blink";
	
	public const string EYES_OPEN_ANGRY				= "angry_open";
	public const string EYES_BLINK_ANGRY 			= "angry_blink";
	
	// ####################
	// ### Constructoren ##
	// ####################
	public LS30Querolatius() { }
	private void Awake() 
	{
		Setup();
	}
	
	private void OnDestroy() 
	{
		RemoveDynamicsCounter();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.  
	 * 
	 */
	public void Setup () {
		SetupAnimations();
		objectID = "CH_90";
		DefaultBubblePos = 2;
		BubbleAnchorPointL = new Vector2( 1400, -200 );
		ActScale = 1.0f;
		
		// With 4 as the maximum, DynamicsCounter calls BlinkWithEyes each time dynCounter reaches
		// 4 and resets it to 0, for as long as StartTalk has the counter added.
		dynCounterMax = 4;
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_ROTATE, 			"Quero_ilde01", 					true,  string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_PAUSE, 			"Quero_idle02", 					true,  string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_TALK, 			"Quero_talk01", 					false, string.Empty );
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_ROTATE_PAUSE, 	"Quero_action01_stop", 				false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_PAUSE_ROTATE, 	"Quero_trans_idle02_idle01", 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_PAUSE_TALK, 		"Quero_trans_idle02_talk01", 		false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK_PAUSE, 		"Quero_trans_talk01_idle02", 		false, string.Empty );
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, 			"Quero_action02_ticket", 			false, string.Empty );

		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_DEFAULT, 	"Quero_mouth_normal_closed", 		false, string.Empty );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_DEFAULT, 		"Quero_mouth_normal_talk", 			true, string.Empty );
		
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_HAPPY, 		"Quero_mouth_happy_closed", 		false, string.Empty );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_HAPPY, 		"Quero_mouth_happy_talk", 			true, string.Empty );
		
		ActAnimationHandler.AddEyeAnimationInfo( EYES_OPEN_DEFAULT, 		"Quero_eyes_normal_open", 			false, string.Empty );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_BLINK_DEFAULT, 		"Quero_eyes_normal_blink", 			false, string.Empty );
		
		ActAnimationHandler.AddEyeAnimationInfo( EYES_OPEN_ANGRY, 			"Quero_eyes_angry_open", 			false, string.Empty );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_BLINK_ANGRY, 			"Quero_eyes_angry_blink", 			false, string.Empty ); 
	}

	public override void StartTalk() 
	{
		if( InTalkingPos == false )
		{
			// The report of TRANS_PAUSE_TALK reaches both listeners on "animHandlerAnimREnd":
			// RcvAnimationHandlerEvent, which starts IDLE_TALK, and ReadyToTalk.
			ActAnimationHandler.PlayAnimationWithKey( TRANS_PAUSE_TALK, false, false );
			ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", ReadyToTalk );
			AddDynamicsCounter();
		}else
		{
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( evt );
		}
	}

	public override void StopTalk()
	{
		// InTalkingPos is cleared first, so the next StartTalk goes through TRANS_PAUSE_TALK
		// again.
		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK_PAUSE, false, false );
		RemoveDynamicsCounter();
	}

	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		// For example, a reported TRANS_ROTATE_PAUSE starts IDLE_PAUSE, and TRANS_PAUSE_ROTATE
		// starts IDLE_ROTATE. IDLE_PAUSE is also where the object lands after leaving talk and
		// after SPECIAL01.
		switch( e.AnimName )
		{
			case TRANS_PAUSE_TALK: 
				ActAnimationHandler.PlayAnimationWithKey( IDLE_TALK, false, false ); 
			break;
			
			case TRANS_TALK_PAUSE: 
				PlayAnimationWithGivenKey( IDLE_PAUSE, true ); 
			break;
			
			case TRANS_ROTATE_PAUSE: 
				PlayAnimationWithGivenKey( IDLE_PAUSE, true ); 
			break;
			
			case TRANS_PAUSE_ROTATE: 
				PlayAnimationWithGivenKey( IDLE_ROTATE, true ); 
			break;
			
			case SPECIAL01: 
				PlayAnimationWithGivenKey( IDLE_PAUSE, true ); 
			break;
			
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
