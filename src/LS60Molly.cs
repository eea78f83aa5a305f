/*
 * Drives a talking character with two idles, each tied to its own skin, three first-set talk
 * positions and a second talk set entered from the first idle, plus layered mouth and eye clips.
 * StartTalk picks the transition and skin from whichever idle is playing, StopTalk picks the way
 * back from the current clip or skin and then sets an empty skin, and StartTransFor moves between
 * talk positions. RcvAnimationHandlerEvent chains each transition to its follow-up clip, but only
 * while followUpWithAnimation is true, which PlayAnimationWithGivenKey sets. A per-frame counter
 * blinks the eyes during talk.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS60Molly : CharacterObject 
{
	public const string IDLE01 = "ANI_60.10";
	public const string IDLE02 = "ANI_60.30";
	public const string SPECIAL01 = "ANI_60.20A";
	public const string SPECIAL02 = "ANI_60.20B";
	
	public const string TALK01_POS1 = "talk01_pos1";
	public const string TALK01_POS2 = "talk01_pos2";
	public const string TALK01_POS3 = "talk01_pos3";
	public const string TALK02_POS1 = "talk02_pos1";
	
	public const string TRANS_IDLE01_TALK01_POS1 = "trans_idle01_talk01_pos1";
	public const string TRANS_TALK01_POS1_IDLE01 = "trans_talk01_pos1_idle01";
	public const string TRANS_IDLE02_TALK01_POS1 = "trans_idle02_talk01_pos1";
	public const string TRANS_TALK01_POS1_IDLE02 = "trans_talk01_pos1_idle02";
	
	public const string TRANS_IDLE01_TALK02_POS1 = "trans_idle01_talk02_pos1";
	public const string TRANS_TALK02_POS1_IDLE01 = "trans_talk02_pos1_idle01";
	
	public const string TRANS_TALK01_POS1_POS2 = "trans_talk01_pos1_pos2";
	public const string TRANS_TALK01_POS2_POS1 = "trans_talk01_pos2_pos1";
	public const string TRANS_TALK01_POS1_POS3 = "trans_talk01_pos1_pos3";
	public const string TRANS_TALK01_POS3_POS1 = "trans_talk01_pos3_pos1";
	
	//mouth anims
	public const string MOUTH_CLOSED_HAPPY = "default_closed";
	public const string MOUTH_TALK_HAPPY = "default_talk";
	
	public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
	public const string MOUTH_TALK_SERIOUS = "serious_talk";
	
	//eyes
	public const string EYES_OPEN_NEUTRAL = "default_open";
	public const string EYES_BLINK_NEUTRAL = "default_blink";
	
	public const string EYES_OPEN_SAD = "sad_open";
	public const string EYES_BLINK_SAD = "sad_blink";
	
	public const string EYES_OPEN_MAD = "mad_open";
	public const string EYES_BLINK_MAD = "mad_blink";
	
	//talkPose specs
	public const string TALKPOSE_NEUTRAL = "default";
	public const string TALKPOSE_INTERESTED = "interested";
	public const string TALKPOSE_SAD = "sad";
	public const string TALKPOSE_MAD = "mad";
	
	private void Awake()
	{
		Setup();
	}
	
	private void OnDestroy()
	{
		RemoveDynamicsCounter();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_110";

		DefaultBubblePos = 2;

		BubbleAnchorPointL = new Vector2(-40, 450);

		this.ActScale = 1f;

		// Blink threshold used by DynamicsCounter: at 4 the eyes blink and dynCounter goes back to
		// 0.
		dynCounterMax = 4f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "idle01_throwlever_ANI_60.10", true);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "Idle02_ballgame_ANI_60.30", true);
		// SPECIAL01 ends in IDLE01 and SPECIAL02 in IDLE02, as set in RcvAnimationHandlerEvent.
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Give_Wrench_Idle01_ANI_60.20", false);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Give_Wrench_Idle02_ANI_60.21", false);

		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, "talk01pos1_neutral", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2, "talk01_pos2_excitingRiddle", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS3, "talk01_pos3_compassion", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TALK02_POS1, "talk02Pos1_AngryAtLoudNoise", false);

		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_TALK01_POS1, "TransIdle01_Talk01", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_IDLE01, "TransTalk01_Idle01", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_TALK01_POS1, "TransIdle02_Talk01", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_IDLE02, "TransTalk01_Idle02", false);

		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_TALK02_POS1, "TransIdle01_Talk02Pos1", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_POS1_IDLE01, "TransTalk02_Idle01", false);

		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_POS2, "TransTalk01Pos1_Pos2", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS2_POS1, "TransTalk01Pos2_Pos1", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_POS3, "TransTalk01Pos1_Pos3", false);
		ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS3_POS1, "TransTalk01Pos3_Pos1", false);

		//mouth anims
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "mouth_happy_closed", false);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "mouth_happy_loop", true);

		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SERIOUS, "mouth_serious_closed", false);
		ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SERIOUS, "mouth_serious_loop", true);
		
		//eyes
		ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_NEUTRAL, "eyes_normal_open", false);
		ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_NEUTRAL, "eyes_normal_blink", false);
		
		ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_SAD, "eyes_sad_open", false);
		ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_SAD, "eyes_sad_blink", false);
		
		ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_MAD, "eyes_mad_open", false);
		ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_MAD, "eyes_mad_blink", false);
	}
	
	/// <summary>
	/// Stores followUp in followUpWithAnimation before playing; RcvAnimationHandlerEvent returns
	/// early while it is false, so no clip is chained.
	/// </summary>
	public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		followUpWithAnimation = followUp;

		// Entering the second talk set through this method marks the character as in talking
		// position, so a following StartTalk dispatches readiness at once instead of playing a
		// talk-01 transition.
		if(gKey == TRANS_IDLE01_TALK02_POS1)
			InTalkingPos = true;

		base.PlayAnimationWithGivenKey(gKey, followUp);
	}

	/// <summary>
	/// Interested and sad go from position 1 to positions 2 and 3; mad uses the idle-to-talk-02
	/// transition. Any other pose, including TALKPOSE_NEUTRAL, returns to position 1 only when
	/// position 2 or 3 is the current clip.
	/// </summary>
	public override void StartTransFor(string gPos)
	{
		switch(gPos)
		{
		case TALKPOSE_INTERESTED:
			PlayTalkPose(TRANS_TALK01_POS1_POS2, TALK01_POS2);
			break;

		case TALKPOSE_SAD:
			PlayTalkPose(TRANS_TALK01_POS1_POS3, TALK01_POS3);
			break;

		case TALKPOSE_MAD:
			PlayTalkPose(TRANS_IDLE01_TALK02_POS1, TALK02_POS1);
			break;

		default:
			ReturnToTalkPose1();
			break;
		}
	}

	/// <summary>
	/// From TALK01_POS2 or TALK01_POS3 it plays the matching return transition; in any other clip,
	/// such as a transition still running or TALK02_POS1, it does nothing.
	/// </summary>
	private void ReturnToTalkPose1()
	{
		switch(ActAnimationHandler.GetCurrentPlayingAnim())
		{
		case TALK01_POS2:
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS2_POS1);
			break;

		case TALK01_POS3:
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS3_POS1);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Chooses the transition by the idle now playing and sets the matching skin, which StopTalk
	/// later reads to choose the way back.
	/// </summary>
	public override void StartTalk()
	{
		if(InTalkingPos == false)
		{
			if(ActAnimationHandler.GetCurrentPlayingAnim() == IDLE01)
			{
				this.SetSkin("vase_lever");
				ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE01_TALK01_POS1);
			}
			else if(ActAnimationHandler.GetCurrentPlayingAnim() == IDLE02)
			{
				this.SetSkin("vase_ballgame");
				ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE02_TALK01_POS1);
			}

			// When neither idle is playing no transition starts above, but ReadyToTalk is
			// registered and the counter is added either way.
			ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
			AddDynamicsCounter();
		}
		else 
		{
			var evt = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true);
			DispatchEvent(evt);
		}
	}

	/// <summary>
	/// The TALK02_POS1 check comes first because the skin set by StartTalk is still in place during
	/// the second talk set and would otherwise pick a talk-01 return.
	/// </summary>
	public override void StopTalk()
	{
		InTalkingPos = false;

		if(ActAnimationHandler.GetCurrentPlayingAnim() == TALK02_POS1)
		{
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_POS1_IDLE01);
		}
		else if(ActAnimationHandler.GetCurrentSkin() == "vase_lever")
		{
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS1_IDLE01);
		}
		else if(ActAnimationHandler.GetCurrentSkin() == "vase_ballgame")
		{
			ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS1_IDLE02);
		}

		// Reset only after the transition has been chosen, because that choice reads the current
		// skin.
		this.SetSkin("vase_empty");
		RemoveDynamicsCounter();
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Nothing is chained while followUpWithAnimation is false, including the returns to idle
		// after the specials.
		if(!followUpWithAnimation) return;

		switch(e.AnimName)
		{
		// Only this idle01 entry starts the neutral mood clip along with TALK01_POS1; the idle02
		// entry below plays the body clip alone.
		case TRANS_IDLE01_TALK01_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			ActAnimationHandler.StartMoodAnimationWithKey(TALKPOSE_NEUTRAL, false);
			break;
		
		case TRANS_TALK01_POS1_IDLE01:
			this.PlayAnimationWithGivenKey(IDLE01);
			break;
		
		case TRANS_IDLE02_TALK01_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			break;
		
		case TRANS_TALK01_POS1_IDLE02:
			this.PlayAnimationWithGivenKey(IDLE02);
			break;
		
		// Ends the entry into the second talk set by playing TALK02_POS1, from which StopTalk
		// returns to IDLE01.
		case TRANS_IDLE01_TALK02_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK02_POS1);
			break;
		
		case TRANS_TALK02_POS1_IDLE01:
			this.PlayAnimationWithGivenKey(IDLE01);
			break;
		
		case TRANS_TALK01_POS1_POS2:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2);
			break;
		
		case TRANS_TALK01_POS2_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			break;
		
		case TRANS_TALK01_POS1_POS3:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS3);
			break;
		
		case TRANS_TALK01_POS3_POS1:
			ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
			break;
		
		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE01);
			break;
		
		case SPECIAL02:
			this.PlayAnimationWithGivenKey(IDLE02);
			break;
		
		default: 
			break;
		}
	}

	/// <summary>
	/// After the base call, a dynCounter at or above dynCounterMax makes the eyes blink once and
	/// resets the count to 0.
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
