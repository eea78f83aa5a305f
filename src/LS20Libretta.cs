/*
 * Runs a character with a default idle, a first talk pose and two other poses reached through
 * paired transitions, two specials, and a separate set of sequence clips. It also registers happy
 * and serious mouth clips and eye clips. StartTalk enters talk from whatever clip is playing, and
 * StartTransFor switches poses by name. RcvAnimationHandlerEvent chains each transition into its
 * pose loop or back to idle, but only while followUpWithAnimation, which every
 * PlayAnimationWithGivenKey call sets, is true. While talking, DynamicsCounter blinks the eyes
 * every dynCounterMax.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;
using Event = RaltaVan.Events.Event;

public class LS20Libretta : CharacterObject 
{
	/// <summary>
	/// Most talk-pose keys double as their clip names, since the registrations pass the key twice.
	/// </summary>
	public const string IDLE						= "Libretta_idle01";
	
	public const string TRANS_IDLE_POS1				= "Libretta_talk01_trans_idle01_pos1";
	public const string TRANS_POS1_IDLE				= "Libretta_talk01_trans_pos1_idle01";
	public const string TALK01_POS1					= "Libretta_talk01_pos1";
	
	public const string TRANS_POS1_POS2				= "Libretta_talk01_trans_pos1_pos2";
	public const string TRANS_POS2_POS1				= "Libretta_talk01_trans_pos2_pos1";
	public const string TALK01_POS2					= "Libretta_talk01_pos2";
	
	public const string TRANS_POS1_POS3				= "Libretta_talk01_trans_pos1_pos3";
	public const string TRANS_POS3_POS1				= "Libretta_talk01_trans_pos3_pos1";
	public const string TALK01_POS3					= "Libretta_talk01_pos3";
	
	public const string SPECIAL01					= "ANI_20.280";
	public const string SPECIAL02					= "ANI_20.270";
	
	/// <summary>
	/// The sequence clips form their own set, and StartTalk treats them separately from the default
	/// idle.
	/// </summary>
	public const string IDLE01_SEQ					= "ANI_20.281";
	public const string IDLE02_SEQ					= "ANI_20.284";
	public const string TALK02_SEQ					= "ANI_20.282";
	public const string TALK03_SEQ					= "ANI_20.285";
	public const string SPECIAL01_SEQ				= "ANI_20.283";

	
	public const string MOUTH_CLOSED_HAPPY			= "default_closed";
	public const string MOUTH_TALK_HAPPY			= "default_talk";
	
	public const string MOUTH_CLOSED_SERIOUS		= "serious_closed";
	public const string MOUTH_TALK_SERIOUS			= "serious_talk";

	public const string EYES_OPEN					= "default_open";
	public const string EYES_BLINK					= "default_blink";
	
	public const string TALKPOSE_AMAZED				= "amazed";
	public const string TALKPOSE_CONSPIRACY			= "conspiracy";
	
	private static Dictionary<string, int> jp;
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	void OnDestroy()
	{
		// Removing the blink counter here also covers an actor that is destroyed mid-talk.
		RemoveDynamicsCounter();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "CH_60";
		BubbleAnchorPointR = new Vector2(0f, 400f);
		ActScale = 1.0f;
		
		dynCounterMax = 4.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_IDLE_POS1, TRANS_IDLE_POS1, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS1_IDLE, TRANS_POS1_IDLE, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS1, TALK01_POS1, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS1_POS2, TRANS_POS1_POS2, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS2_POS1, TRANS_POS2_POS1, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS2, TALK01_POS2, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS1_POS3, TRANS_POS1_POS3, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_POS3_POS1, TRANS_POS3_POS1, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TALK01_POS3, TALK01_POS3, false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Libretta_special02_nase_zeigen", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "Libretta_special01_ticket_faelschen", false, string.Empty);

		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01_SEQ, IDLE01_SEQ, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02_SEQ, IDLE02_SEQ, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TALK02_SEQ, TALK02_SEQ, false, string.Empty);
		// TALK03_SEQ is registered under its own key but with the IDLE02_SEQ clip name.
		ActAnimationHandler.AddGeneralAnimationInfo( TALK03_SEQ, IDLE02_SEQ, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01_SEQ, SPECIAL01_SEQ, false, string.Empty);
		
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_HAPPY, "Libretta_talk_mouth_happy_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_HAPPY, "Libretta_talk_mouth_happy_loop", true, string.Empty);
		
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_CLOSED_SERIOUS, "Libretta_talk_mouth_serious_closed", false, string.Empty);
		ActAnimationHandler.AddMouthAnimationInfo( MOUTH_TALK_SERIOUS, "Libretta_talk_mouth_serious_loop", true, string.Empty);

		ActAnimationHandler.AddEyeAnimationInfo( EYES_OPEN, "Libretta_talk01_eyes_open", false, string.Empty);
		ActAnimationHandler.AddEyeAnimationInfo( EYES_BLINK, "Libretta_talk01_eyes_blink", false, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		// The caller's follow-up choice is stored first. RcvAnimationHandlerEvent reads it and
		// skips all chaining while it is false.
		followUpWithAnimation = followUp;
		
		string lastChar = gKey.Substring( gKey.Length - System.Math.Min( 1, gKey.Length));
			
		switch( gKey)
		{
			// When requested by key, TRANS_POS1_POS2 bypasses the base path: it marks the actor as
			// in talking position, removes the blink counter and plays the transition directly.
			// When it ends, the listener moves on to TALK01_POS2, provided followUp was true.
			case TRANS_POS1_POS2:
				InTalkingPos = true;
				RemoveDynamicsCounter();
				ActAnimationHandler.PlayAnimationWithKey( gKey, false, false);
			break;
			
			default:
				// Every other key goes to the base implementation with followUp forced to true,
				// while the field above keeps the caller's value.
				base.PlayAnimationWithGivenKey( gKey, true);
			break;
		}
	}
	
	// ------------------------------------------------------------------------
	public override void StartTalk()
	{
		// Entry depends on the current clip. IDLE01_SEQ goes to TALK02_SEQ, and IDLE02_SEQ or
		// SPECIAL01_SEQ replay IDLE02_SEQ; in these cases ready-to-talk is dispatched at once.
		// Anything else, for example IDLE, starts TRANS_IDLE_POS1 and leaves the end event to the
		// inherited ReadyToTalk instead of dispatching here.
		if(!InTalkingPos)
		{
			Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
			switch(ActAnimationHandler.GetCurrentPlayingAnim())
			{
				case IDLE01_SEQ:
					ActAnimationHandler.PlayAnimationWithKey(TALK02_SEQ, false, false);
					InTalkingPos = true;
					DispatchEvent(evt);
				break;

				case IDLE02_SEQ:
				case SPECIAL01_SEQ:
					ActAnimationHandler.PlayAnimationWithKey(IDLE02_SEQ, false, false);
					InTalkingPos = true;
					DispatchEvent(evt);
				break;
				
				default:
					ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE_POS1, false, false);
					ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
				break;
			}
			// The blink counter is added on every entry path, the sequence ones included.
			AddDynamicsCounter();
		}
		else
		{
			Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
			DispatchEvent(evt);
		}
	}
	
	// ------------------------------------------------------------------------
	public override void StopTalk()
	{
		InTalkingPos = false;
		// Only TALK01_POS1 has a transition back to IDLE. From POS2, POS3 or a sequence clip, the
		// current clip keeps playing after the flag is cleared.
		if (ActAnimationHandler.GetCurrentPlayingAnim () == TALK01_POS1)
		{
			ActAnimationHandler.PlayAnimationWithKey (TRANS_POS1_IDLE, false, false);
		}
	
		RemoveDynamicsCounter();
	}

	// ------------------------------------------------------------------------
	public override void StartTransFor( string gPos)
	{
		// Each pose name maps to a transition out of POS1 and the pose loop it leads to. Any other
		// name, null included, falls to the default and returns toward POS1.
		switch(gPos)
		{
			case TALKPOSE_AMAZED:
				PlayTalkPose( TRANS_POS1_POS2, TALK01_POS2);
			break;
			
			case TALKPOSE_CONSPIRACY:
				PlayTalkPose( TRANS_POS1_POS3, TALK01_POS3);
			break;
			
			default:
				ReturnToTalkpose1();
			break;
		}
	}
	
	// ------------------------------------------------------------------------
	private void ReturnToTalkpose1()
	{
		// POS2 and POS3 each return through their own back transition. In POS1, or in any other
		// clip, nothing plays.
		switch (ActAnimationHandler.GetCurrentPlayingAnim())
		{
			case TALK01_POS2:
				ActAnimationHandler.PlayAnimationWithKey (TRANS_POS2_POS1, false, false);
			break;

			case TALK01_POS3:
				ActAnimationHandler.PlayAnimationWithKey (TRANS_POS3_POS1, false, false);
			break;
		}
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// When the last PlayAnimationWithGivenKey call passed followUp false, no end event chains
		// anything. For example, after PlayAnimationWithGivenKey(SPECIAL02, false) the actor is
		// not returned to IDLE.
		if (!followUpWithAnimation) {
			return;
		}

		switch (e.AnimName)
		{
			// Each entry or return transition leads into a pose loop, and TRANS_POS1_IDLE leads to
			// IDLE.
			case TRANS_IDLE_POS1:
				ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
			
			case TRANS_POS1_IDLE:
				PlayAnimationWithGivenKey(IDLE, true);
			break;
			
			// Pose 2 ------------------------------------------------------------
			case TRANS_POS1_POS2:
				ActAnimationHandler.PlayAnimationWithKey (TALK01_POS2, false, false);
			break;
			
			case TRANS_POS2_POS1:
				ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
			
			// Pose 3
			case TRANS_POS1_POS3:
				ActAnimationHandler.PlayAnimationWithKey (TALK01_POS3, false, false);
			break;
			
			case TRANS_POS3_POS1:
				ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
			
			// SPECIAL02 returns to IDLE, while SPECIAL01 has no follow-up here.
			case SPECIAL02:
				PlayAnimationWithGivenKey (IDLE, true);
			break;

			case SPECIAL01_SEQ:
				// The sequence special settles back into the sequence idle, not the default IDLE.
				PlayAnimationWithGivenKey (IDLE02_SEQ, true);
			break;

		}
	}
	
	// ------------------------------------------------------------------------
	public override void DynamicsCounter (EnterFrameEvent e) 
	{
		// Same blink rule as in LS20Hempernickel: at dynCounter 4.0 or more after the base call,
		// blink and restart at 0.0.
		base.DynamicsCounter(e);
	
		if(dynCounter >= dynCounterMax)
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0.0f;
		}
	}
}
