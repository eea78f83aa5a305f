/*
 * Drives the head part of the character. It registers a talk clip, two specials, and a closed and
 * a looping mouth clip, and overrides the talk hooks. StartTalk switches into IDLE_TALK only while
 * InTalkingPos is false, then dispatches the ready-to-talk event in either case. StopTalk clears
 * the flag and plays SPECIAL02.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;
using Event = RaltaVan.Events.Event;

public class LS10MamaDolaHead : CharacterObject 
{
	public const string IDLE_TALK	= "SEQ_20.20";
	public const string SPECIAL01	= "SEQ_20.30";
	public const string SPECIAL02	= "SEQ_20.40";
	
	public const string MOUTH_CLOSED= "default_closed";
	public const string MOUTH_TALK	= "default_talk";

	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "CH_40";
		DefaultBubblePos = 2;
		// Only the left bubble anchor is set in this class.
		BubbleAnchorPointL = new Vector2(-100, 180);
		ActScale = 1.0f;
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_TALK, "MDola_talk01", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "MDola_special01_appearing", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "MDola_special02_disappear", false, string.Empty);
		
		
		// Mouth clips go through a separate registration from the general clips. They use the
		// default_closed and default_talk keys that LS20Hempernickel also uses.
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED, "MDola_mouth_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK, "MDola_mouth_loop", true, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public override void StartTalk()
	{
		// The event is built first and dispatched on both paths, so a caller gets ready-to-talk
		// even when the actor is already in talking position.
		Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
		if(!InTalkingPos)
		{
			ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK, false, false);
			InTalkingPos = true;
		}
		DispatchEvent(evt);
	}
	
	// ------------------------------------------------------------------------
	public override void StopTalk()
	{
		// Clearing InTalkingPos first means the next StartTalk replays IDLE_TALK. The conversation
		// then ends on SPECIAL02, not on an idle.
		InTalkingPos = false;
		ActAnimationHandler.PlayAnimationWithKey(SPECIAL02, false, false);
	}
}
