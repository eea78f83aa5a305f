/*
 * Drives a talking character whose body moves between idle, a first talk position and a second
 * one, with mouth and eye clips layered on top. StartTalk, StartTransFor and StopTalk each start a
 * one-shot transition clip, and RcvAnimationHandlerEvent picks the follow-up clip when that
 * transition reports its end. The playEnthusiasticLoop flag is shared between StartTransFor,
 * StopTalk and the end handler to choose which position-2 clip follows. While talking, a per-frame
 * counter makes the eyes blink each time it reaches dynCounterMax.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS50EmilsBruder : CharacterObject 
{
	public const string IDLE = "ANI_50.40";
	
	//talking poses
	public const string TRANS_IDLE_POS1 = "trans_idle_talk_pos1";
	public const string TRANS_POS1_IDLE = "trans_talk_pos1_idle";
	public const string TALK01_POS1 = "talk_pos1";
	
	public const string TRANS_POS1_POS2 = "trans_talk_pos1_pos2";
	public const string TRANS_POS2_POS1 = "trans_talk_pos2_pos1"; 
	public const string TALK01_POS2 = "talk_pos2";
	public const string TALK01_POS2_LOOP = "talk_pos2_loop";
	
	//SPECIAL
	public const string SPECIAL01 = "ANI_50.45";
	
	//mouth anims
	public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
	public const string MOUTH_TALK_NEUTRAL = "default_talk";
	
	public const string MOUTH_CLOSED_HAPPY = "happy_closed";
	public const string MOUTH_TALK_HAPPY = "happy_talk";
	
	//eyes
	public const string EYES_OPEN = "default_open";
	public const string EYES_BLINK = "default_blink";
	
	//talkPose specs
	public const string TALKPOSE_ENTHUSIASTIC = "enthusiastic";
	public const string TALKPOSE_ENTHUSIASTIC_LOOP = "enthusiastic_loop";
	
	/// <summary>
	/// When true, the end of TRANS_POS1_POS2 leads into TALK01_POS2_LOOP instead of TALK01_POS2.
	/// </summary>
	private bool playEnthusiasticLoop = false;

	private void Awake()
	{
		Setup();
	}		
	/// <summary>
	/// Removes the dynamics counter, which StartTalk adds, when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		RemoveDynamicsCounter();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_100";

		DefaultBubblePos = 2;

		BubbleAnchorPointL = new Vector2(-50, 480);

		this.ActScale = 1f;

		// Threshold for DynamicsCounter: once dynCounter reaches 4, the eyes blink and the counter
		// goes back to 0.
		dynCounterMax = 4f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE, "Ebro_idle01", true);
		
		//talking poses
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_POS1, "Ebro_trans_idle01_talk01_pos1", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_IDLE, "Ebro_trans_talk01_pos1_idle01", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, "Ebro_talk01_pos1", false);
		
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS2, "Ebro_trans_talk01_pos1_pos2", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS2_POS1, "Ebro_trans_talk01_pos2_pos1", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2, "Ebro_talk01_pos2", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2_LOOP, "Ebro_talk01_pos2_loop", false);
		
		//special
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Ebro_talk01_action_give_bag", false);
		
		//mouth anims
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_NEUTRAL, "Ebro_mouth_neutral_closed", false);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_NEUTRAL, "Ebro_mouth_neutral_talk", true);
		
		// The happy mouth keys map to the same clips as the neutral ones.
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "Ebro_mouth_neutral_closed", false);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "Ebro_mouth_neutral_talk", true);
		
		//eyes
		ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN, "Ebro_eyes_open", false);
		ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK, "Ebro_eyes_blink", false);
	}	

	public override void StartTransFor(string gPos)
	{
		switch(gPos)
		{
		case TALKPOSE_ENTHUSIASTIC:
			// Clearing the flag makes the end of the transition lead to the plain TALK01_POS2 clip
			// even after an earlier loop request.
			playEnthusiasticLoop = false;
			PlayTalkPose(TRANS_POS1_POS2, TALK01_POS2);
			break;
		
		case TALKPOSE_ENTHUSIASTIC_LOOP:
			PlayTalkPose(TRANS_POS1_POS2, TALK01_POS2);
			ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_POS2);
			// Set after the transition starts; RcvAnimationHandlerEvent reads it when
			// TRANS_POS1_POS2 ends and then plays TALK01_POS2_LOOP.
			playEnthusiasticLoop = true;
			break;
		
		default:
			// The flag also counts, because while TALK01_POS2_LOOP plays the current clip is not
			// TALK01_POS2. Leaving position 2 clears it.
			if(ActAnimationHandler.GetCurrentPlayingAnim() == TALK01_POS2 || playEnthusiasticLoop)
			{
				playEnthusiasticLoop = false;
				ActAnimationHandler.PlayAnimationWithKey(TRANS_POS2_POS1);
			} 
			break;
		}
	}
	
	/// <summary>
	/// Outside the talk position, plays the idle-to-position-1 transition, registers ReadyToTalk
	/// for the end event and adds the blink counter; already in position, it dispatches
	/// EVENT_TYPE_READY_TO_TALK at once.
	/// </summary>
	public override void StartTalk()
	{
		if(InTalkingPos == false)
		{
			ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE_POS1);
			ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
			AddDynamicsCounter();
		}
		else 
		{
			var evt = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true);
			DispatchEvent(evt);
		}
	}
	
	public override void StopTalk()
	{
		// Cleared first so the next StartTalk plays the idle transition again; he leaves position 2
		// too.
		InTalkingPos = false;
		playEnthusiasticLoop = false;
		ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_IDLE);
		RemoveDynamicsCounter();
	}

	/// <summary>
	/// Chains clips on each end event: TRANS_IDLE_POS1 and TRANS_POS2_POS1 both lead into
	/// TALK01_POS1, and the end of TRANS_POS1_IDLE or SPECIAL01 returns to IDLE through
	/// PlayAnimationWithGivenKey.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		case TRANS_IDLE_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			break;
		
		case TRANS_POS1_IDLE:
			this.PlayAnimationWithGivenKey(IDLE);
			break;
		
		case TRANS_POS1_POS2:
			// Chooses the loop clip only when the loop pose was requested.
			if(playEnthusiasticLoop)
			{
				ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2_LOOP);
			}
			else
			{
				ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2);
			}
			break;
		
		case TRANS_POS2_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			break;

		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE);
			break;
		
		default:
			break;
		}
	}

	/// <summary>
	/// After the base call, if dynCounter has reached dynCounterMax (4), the eyes blink once and
	/// dynCounter is set back to 0.
	/// </summary>
	public override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter(e);

		if(dynCounter >= dynCounterMax)
		{
			ActAnimationHandler.BlinkWithEyes();
			dynCounter = 0;
		}
	}

}
