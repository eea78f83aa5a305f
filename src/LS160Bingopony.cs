/*
 * Drives a talking character through an idle state and three talk poses, each entered and left
 * through its own transition animation, with mouth and eye animations for three moods. StartTalk
 * and StopTalk enter and leave the talking pose and add and remove the dynamics counter, so
 * DynamicsCounter blinks only between them. StartTransFor switches poses by name, and
 * RcvAnimationHandlerEvent chains each transition to its target from the name in the handler
 * event. SetSkin changes the skin and records it with the current animation in the shared state of
 * the current scene.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS160Bingopony : CharacterObject
{
	public const string IDLE = "ANI_160.220";

	public const string TRANS_IDLE_TALK01 = "ANI_160.230";
	public const string TRANS_TALK01_IDLE = "ANI_160.240";
	public const string TALK01 = "ANI_160.250";

	public const string TRANS_TALK01_TALK02 = "ANI_160.270";
	public const string TRANS_TALK02_TALK01 = "ANI_160.290";
	public const string TALK02 = "ANI_160.280";

	public const string TRANS_TALK01_TALK03 = "ANI_160.300";
	public const string TRANS_TALK03_TALK01 = "ANI_160.310";
	public const string TALK03 = "ANI_160.320";

	public const string ACTION01 = "ANI_160.260";

	public const string MOUTH_NEUTRAL_CLOSED = "default_closed";
	public const string MOUTH_NEUTRAL_TALK = "default_talk";

	public const string EYES_NEUTRAL_OPEN = "default_open";
	public const string EYES_NEUTRAL_BLINK = "default_blink";

	public const string EYES_SAD_OPEN = "sad_open";
	public const string EYES_SAD_BLINK = "sad_blink";

	public const string EYES_ANNOYED_OPEN = "annoyed_open";
	public const string EYES_ANNOYED_BLINK = "annoyed_blink";

	public const string TALKPOSE_SAD = "sad";
	public const string TALKPOSE_ANNOYED = "annoyed";

	public LS160Bingopony() { }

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

		objectID = "CH_300";

		rootBoneName = "rootroot";

		BubbleAnchorPointR = new Vector2( 0, 200 );

		ActScale = 1.0f;

		dynCounterMax = 4.0f;

		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true );
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE_TALK01, TRANS_IDLE_TALK01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_IDLE, TRANS_TALK01_IDLE, false );
		// Unlike the transitions and ACTION01, the three talk poses are registered with true, as
		// IDLE is.
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01, TALK01, true );

		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_TALK02, TRANS_TALK01_TALK02, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK02_TALK01, TRANS_TALK02_TALK01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK02, TALK02, true );

		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK01_TALK03, TRANS_TALK01_TALK03, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK03_TALK01, TRANS_TALK03_TALK01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK03, TALK03, true );

		ActAnimationHandler.AddGeneralAnimationInfo( ACTION01, ACTION01, false );

		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_NEUTRAL_CLOSED, "Bingopony_mouth_neutral_closed", false );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_NEUTRAL_TALK, "Bingopony_mouth_neutral_talk", true );

		// Each mood has an open and a blink eye key, all registered with false.
		ActAnimationHandler.AddEyeAnimationInfo( EYES_NEUTRAL_OPEN, "Bingopony_eyes_neutral_open", false );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_NEUTRAL_BLINK, "Bingopony_eyes_neutral_blink", false );

		ActAnimationHandler.AddEyeAnimationInfo( EYES_SAD_OPEN, "Bingopony_eyes_sad_open", false );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_SAD_BLINK, "Bingopony_eyes_sad_blink", false );

		ActAnimationHandler.AddEyeAnimationInfo( EYES_ANNOYED_OPEN, "Bingopony_eyes_annoyed_open", false );
		ActAnimationHandler.AddEyeAnimationInfo( EYES_ANNOYED_BLINK, "Bingopony_eyes_annoyed_blink", false );
	}

	public override void StartTalk()
	{
		// Outside the talking pose the idle-to-talk transition plays and ReadyToTalk is added on
		// the same event the pose listener uses; in the pose the ready event goes out at once.
		// Either way the dynamics counter is added.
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

		AddDynamicsCounter();
	}

	public override void StopTalk()
	{
		// Clearing the flag, playing the transition whose event leads to IDLE, and removing the
		// counter undo the three steps of StartTalk.
		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK01_IDLE, false, false );

		RemoveDynamicsCounter();
	}

	public override void StartTransFor(string gPos)
	{
		// 'sad' goes to TALK02 and 'annoyed' to TALK03, both starting from TALK01; any other
		// value, null included, returns toward TALK01.
		switch( gPos )
		{
			case TALKPOSE_SAD:
				PlayTalkPose( TRANS_TALK01_TALK02, TALK02 ); 
			break;

			case TALKPOSE_ANNOYED:
				PlayTalkPose( TRANS_TALK01_TALK03, TALK03 ) ; 
			break;

			default:
				ReturnToTalkpose1();
			break;
		}
	}

	void ReturnToTalkpose1()
	{
		// Example: from TALK03 this plays TRANS_TALK03_TALK01, whose event then starts TALK01;
		// from TALK01, IDLE or a transition nothing happens.
		switch( ActAnimationHandler.GetCurrentPlayingAnim() )
		{
			case TALK02:
			{
				ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK02_TALK01, false, false );
				break;
			}

			case TALK03:
			{
				ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK03_TALK01, false, false );
				break;
			}

			default:
			break;
		}
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// All three transitions into TALK01 end in TALK01, and TRANS_TALK01_IDLE ends in IDLE;
		// ACTION01 and the pose keys fall to the default case.
		switch ( e.AnimName )
		{
			case TRANS_IDLE_TALK01:
			case TRANS_TALK02_TALK01:
			case TRANS_TALK03_TALK01:
				ActAnimationHandler.PlayAnimationWithKey( TALK01, false, false );
			break;

			case TRANS_TALK01_TALK02:
				ActAnimationHandler.PlayAnimationWithKey( TALK02, false, false );
			break;

			case TRANS_TALK01_TALK03:
				ActAnimationHandler.PlayAnimationWithKey( TALK03, false, false );
			break;

			case TRANS_TALK01_IDLE:
				ActAnimationHandler.PlayAnimationWithKey( IDLE, false, false );
			break;

			default:
			break;
		}
	}

	public override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter( e );

		// Once dynCounter reaches the 4.0 limit from Setup, the eyes blink and the counter
		// restarts from 0.
		if ( dynCounter >= dynCounterMax )
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0.0f;
		}
	}

	public override void SetSkin( string skinName, bool addToOld = false )
	{
		// Only when isSpineAnimated is true is the skin changed; otherwise the call does nothing,
		// not even the state update.
		if( ActAnimationHandler.isSpineAnimated )
		{
			// The skin changes and IDLE plays before the state write, so the stored skin and
			// animation are those reported after these calls.
			ActAnimationHandler.ChangeSkin( skinName, addToOld );
			ActAnimationHandler.PlayAnimationWithKey( IDLE, false, false );

			int statOfCh = GameStates.GetSharedGameDataInstance().GetLSSetForID( GameContainer.GetGC().ActLS.lsID ).CheckStatusOfObject( GameStateLSSet.LS_OBJ_CHAR, objectID );
			// An object with no recorded status gets a new record from its local position, an
			// empty layer, Visible and the current animation and skin; a recorded one keeps its
			// stored position, layer and on-screen value, and only its animation and skin are
			// replaced.
			if( statOfCh == GameStateLSSet.LS_GS_UNDEFINED )
				GameStates.GetSharedGameDataInstance().GetLSSetForID( GameContainer.GetGC().ActLS.lsID ).SetCharObjectWithID( objectID, gameObject.transform.localPosition, "", ActAnimationHandler.GetCurrentPlayingAnim(), Visible, ActAnimationHandler.GetCurrentSkin() );
			else
			{
				CharObject mChObj = GameStates.GetSharedGameDataInstance().GetLSSetForID( GameContainer.GetGC().ActLS.lsID ).GetCharObjectWithID( objectID );
				GameStates.GetSharedGameDataInstance().GetLSSetForID( GameContainer.GetGC().ActLS.lsID ).SetCharObjectWithID( objectID, mChObj.Position, mChObj.CurrLayer, ActAnimationHandler.GetCurrentPlayingAnim(), mChObj.OnScreen, ActAnimationHandler.GetCurrentSkin() );
			}
		}
	}
}
