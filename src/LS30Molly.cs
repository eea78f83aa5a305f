/*
 * Runs a talk cycle for a character that either talks through the TALK03 pose, entered and left
 * through transition clips, or stays in IDLE while talking, as chosen by the public hide flag.
 * StartTalk picks the path and places the speech bubble anchor, and StopTalk plays the way back.
 * RcvAnimationHandlerEvent chains each transition reported by "animHandlerAnimREnd" into the pose
 * that follows.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS30Molly : CharacterObject
{
	// ANIMATION
	public const string IDLE					= "ANI_30.71";
	public const string TALK03 					= "talk03_pos1";
	public const string TRANS_IDLE_TALK03		= "ANI_30.70";
	public const string TRANS_TALK03_IDLE		= "ANI_30.80";

	// MOUTHANIMATION
	public const string MOUTH_CLOSED_SERIOUS	= "default_closed";
	public const string MOUTH_TALK_SERIOUS		= "default_talk";

	// STATES
	public bool hide							= false;
	
	// ####################
	// ### Constructoren ##
	// ####################
	public LS30Molly() { }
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
		objectID = "CH_110";
		BubbleAnchorPointR = new Vector2( 20, 450 );
		ActScale = 1.0f;
	
		ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", RcvAnimationHandlerEvent ); 
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, 					"Idle03_noMolly_ANI_30.71", true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TALK03, 				"Talk03Pos01_MollyScolds", false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE_TALK03, 	"TransIdle03_Talk03", false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_TALK03_IDLE, 	"TransTalk03_Idle03", false, string.Empty );
		
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_SERIOUS, 	"mouth_serious_closed", 	false, string.Empty );
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_SERIOUS, 		"mouth_serious_loop", 		true, string.Empty );
	}

	public override void StartTalk() 
	{
		if( InTalkingPos == false )
		{
			UnityEngine.Debug.Log(hide);
			// Hidden path: the anchor moves to (1520, 450), IDLE plays, and ReadyToTalk is called
			// at once with null, so no transition is awaited. Visible path: the anchor stays at
			// (20, 450), as in Setup, and readiness waits for ReadyToTalk through the handler
			// event.
			if( hide ) 
			{
				BubbleAnchorPointR = new Vector2( 1520, 450 );
				PlayAnimationWithGivenKey( IDLE, true );
				ReadyToTalk( null );
			}else
			{
				BubbleAnchorPointR = new Vector2( 20, 450 );
				ActAnimationHandler.PlayAnimationWithKey( TRANS_IDLE_TALK03, false, false );
				ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>( "animHandlerAnimREnd", ReadyToTalk );
			}
		}else
		{
			RaltaVan.Events.Event evt = new RaltaVan.Events.Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( evt );
		}
	}

	public override void StopTalk()
	{
		// On the visible path StopTalking runs later, when RcvAnimationHandlerEvent sees
		// TRANS_TALK03_IDLE; the hidden path plays IDLE directly and clears hide.
		if( hide ) 
		{
			ActAnimationHandler.PlayAnimationWithKey( IDLE, false, false );
			hide = false;
		}else
		{
			ActAnimationHandler.PlayAnimationWithKey( TRANS_TALK03_IDLE, false, false );
		}

		InTalkingPos = false;
	}

	public void RcvAnimationHandlerEvent( AnimationHandlerEvent e )
	{
		switch( e.AnimName )
		{
			case TRANS_IDLE_TALK03: 
				ActAnimationHandler.PlayAnimationWithKey( TALK03, false, false ); 
				ActAnimationHandler.StartMoodAnimationWithKey( "default", false );
			break;
			
			case TRANS_TALK03_IDLE: 
				PlayAnimationWithGivenKey( IDLE, true ); 
				StopTalking();
				InTalkingPos = false;
			break;
			
			default: 
			break;
		}
	}
}
