/*
 * Drives a talking character through an idle state, two talk poses and a special pose, each
 * reached through a transition animation, plus separate mouth animations. StartTalk, StopTalk and
 * StartTransFor start transitions, and RcvAnimationHandlerEvent picks the next animation from the
 * name each handler event carries, so a transition is followed by its target pose. DynamicsCounter
 * makes the eyes blink when a counter reaches its limit.
 */
using System.Collections.Generic;
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150MamaDola : CharacterObject
{
	public const string IDLE = "ANI_150.100";

	public const string TRANS_IDLE_TALK01 = "trans_ANI_150.100_ANI_150.110";
	public const string TRANS_TALK01_IDLE = "trans_ANI_150.110_ANI_150.100";
	public const string TALK01 = "ANI_150.110";

	public const string TRANS_TALK01_TALK02 = "trans_ANI_150.110_ANI_150.120";
	public const string TRANS_TALK02_TALK01 = "trans_ANI_150.120_ANI_150.110";
	public const string TALK02 = "ANI_150.120";
	
	public const string TRANS_IDLE_SPECIAL = "trans_ANI_150.100_ANI_150.130";
	public const string TRANS_SPECIAL_IDLE = "trans_ANI_150.130_ANI_150.100";
	public const string SPECIAL = "ANI_150.130";

	public const string MOUTH_HAPPY_CLOSED = "default_closed";
	public const string MOUTH_HAPPY_TALK = "default_talk";
	public const string MOUTH_SERIOUS_CLOSED = "serious_closed";
	public const string MOUTH_SERIOUS_TALK = "serious_talk";

	public const string TALKPOSE_TALK02 = "talk02";

	static Dictionary<string, int> kd;

	public LS150MamaDola() { }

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

		objectID = "CH_40";

		rootBoneName = "dola_root";

		DefaultBubblePos = 2;
		BubbleAnchorPointL = new Vector2( -100.0f, 300.0f );

		ActScale = 1.0f;

		dynCounterMax = 4.0f;

		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true );
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE_TALK01, TRANS_IDLE_TALK01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_IDLE, TRANS_TALK01_IDLE, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01, TALK01, false );

		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_TALK02, TRANS_TALK01_TALK02, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK02, TALK02, false );

		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE_SPECIAL, TRANS_IDLE_SPECIAL, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_SPECIAL_IDLE, TRANS_SPECIAL_IDLE, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL, SPECIAL, false );
		
		// Mouth keys map to differently named clips; the closed ones are registered with false and
		// the talk ones with true.
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_HAPPY_CLOSED, "dola_mouth_happy_closed", false );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_HAPPY_TALK, "dola_mouth_happy_talk", true );

		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_SERIOUS_CLOSED, "dola_mouth_serious_closed", false );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_SERIOUS_TALK, "dola_mouth_serious_talk", true );
	}

	public override void StartTransFor(string gPos)
	{
		// TALKPOSE_TALK02 moves from TALK01 to TALK02; any other value, null included, falls back
		// to ReturnToTalkpose1.
		switch( gPos )
		{
			case TALKPOSE_TALK02:
				PlayTalkPose( TRANS_TALK01_TALK02, TALK02 ); 
			break;

			default:
				ReturnToTalkpose1();
			break;
		}
	}

	void ReturnToTalkpose1()
	{
		// Only TALK02 has a way back: it plays TRANS_TALK02_TALK01, whose event then starts
		// TALK01. From TALK01, IDLE or any other animation nothing is played.
		switch( ActAnimationHandler.GetCurrentPlayingAnim() )
		{
			case TALK02:
			{
				ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK02_TALK01, false ,false );
				break;
			}

			default:
			break;
		}
	}

	public override void StartTalk()
	{
		// Outside the talking pose the idle-to-talk transition plays and ReadyToTalk is added as a
		// second listener on the same event; inside it the ready event is dispatched at once.
		if( !InTalkingPos )
		{
			ActAnimationHandler.PlayAnimationWithKey( TRANS_IDLE_TALK01, false, false );
			ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", ReadyToTalk );
		} 
		else
		{
			RaltaVan.Events.Event e = new RaltaVan.Events.Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( e );
		}
	}

	public override void StopTalk()
	{
		// The flag is cleared before the transition back plays; the event for TRANS_TALK01_IDLE
		// then starts IDLE.
		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK01_IDLE, false, false );
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Example: TRANS_IDLE_SPECIAL leads to SPECIAL, and SPECIAL then goes straight to IDLE
		// through PlayAnimationWithGivenKey without TRANS_SPECIAL_IDLE; talk transitions use the
		// handler's PlayAnimationWithKey instead.
		switch ( e.AnimName )
		{
			case TRANS_TALK02_TALK01:
			case TRANS_IDLE_TALK01:
				ActAnimationHandler.PlayAnimationWithKey( TALK01, false, false );
			break;
			
			case TRANS_TALK01_TALK02:
				ActAnimationHandler.PlayAnimationWithKey( TALK02, false, false );
			break;
			
			case TRANS_IDLE_SPECIAL:
				ActAnimationHandler.PlayAnimationWithKey( SPECIAL, false, false );
			break;

			case TRANS_TALK01_IDLE:
			case TRANS_SPECIAL_IDLE:
			case SPECIAL:
				PlayAnimationWithGivenKey( IDLE, true );
			break;

			default:
			break;
		}
	}

	public override void DynamicsCounter(EnterFrameEvent e)
	{
		// The base step runs first; once dynCounter reaches dynCounterMax, 4.0 from Setup, the
		// eyes blink and the counter restarts from 0, so a blink follows each time it climbs back
		// to 4.
		base.DynamicsCounter( e );

		if ( dynCounter >= dynCounterMax )
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0.0f;
		}
	}
}
