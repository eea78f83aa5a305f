/*
 * Sets up a talking character with one idle, two special and an EMPTY animation key, two mouth
 * animations and left and right speech-bubble anchors. Talking starts without any transition
 * animation, the handler listener chooses what follows each special key, and DynamicsCounter makes
 * the eyes blink at a fixed counter limit.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Reminepo : CharacterObject
{
	public const string IDLE = "ANI_150.245";
	public const string SPECIAL01 = "ANI_150.235";
	public const string SPECIAL02 = "ANI_150.255";
	public const string EMPTY = "ANI_150.234";

	public const string MOUTH_NEUTRAL_CLOSED = "default_closed";
	public const string MOUTH_NEUTRAL_TALK = "default_talk";

	public LS150Reminepo() { }

	void Awake()
	{
		Setup();
	}

	void OnDestroy()
	{

	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_240";

		BubbleAnchorPointL = new Vector2( 1806.25f, -337.5f );
		BubbleAnchorPointR = new Vector2( 1320.0f, -280.0f );

		ActScale = 1.0f;

		dynCounterMax = 4.0f;
		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, SPECIAL02, false );
		ActAnimationHandler.AddGeneralAnimationInfo( EMPTY, EMPTY, true );
		
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_NEUTRAL_CLOSED, "mouth_closed", false );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_NEUTRAL_TALK, "mouth_loop", true );
	}

	public override void StartTalk()
	{
		// With no transition to wait for, the default mood animation starts and ReadyToTalk is
		// called directly with null; in the talking pose the ready event is simply dispatched.
		if( !InTalkingPos )
		{
			ActAnimationHandler.StartMoodAnimationWithKey( "default", false );   
			ReadyToTalk( null );
		} 
		else
		{
			RaltaVan.Events.Event e = new RaltaVan.Events.Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( e );
		}
	}

	public override void StopTalk()
	{
		// StopTalking runs before the flag is cleared and IDLE plays.
		StopTalking();

		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey( IDLE, false, false );
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// SPECIAL01 returns to IDLE, while SPECIAL02 moves on to EMPTY, which like IDLE is
		// registered with true.
		switch ( e.AnimName )
		{
			case SPECIAL01:
				PlayAnimationWithGivenKey( IDLE, true );
			break;

			case SPECIAL02:
				PlayAnimationWithGivenKey( EMPTY, true );
			break;

			default:
			break;
		}
	}

	public override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter( e );

		// At the 4.0 limit set in Setup the eyes blink and dynCounter restarts from 0.
		if ( dynCounter >= dynCounterMax )
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0.0f;
		}
	}
}
