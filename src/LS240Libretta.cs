/*
 * Drives a talking character through idle, talk-pose and transition animations, with separate
 * mouth and eye animation sets. Setup registers every key, sets the id, bubble and dynamics values
 * and subscribes to animation-end events. StartTalk and StopTalk switch between idle and talking
 * while InTalkingPos tracks the state. StartTransFor starts a transition clip, and the end handler
 * chains each transition into its target talk pose. In this way StartTransFor and the end handler
 * together finish every pose change.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class LS240Libretta : CharacterObject
{
	public const string IDLE01 = "ANI_220.640";
	public const string IDLE02 = "ANI_220.650";
	public const string TALK01 = "ANI_220.660";
	public const string TALK02 = "ANI_220.680";
	public const string TALK03 = "ANI_220.710";
	public const string TRANS_TALK01_TALK02 = "ANI_220.670";
	public const string TRANS_TALK02_TALK01 = "ANI_220.690";
	public const string TRANS_TALK01_TALK03 = "ANI_220.700";
	public const string TRANS_TALK03_TALK01 = "ANI_220.720";
	public const string SPECIAL = "ANI_220.730";
	public const string SPECIAL_IDLE = "ANI_220.731";
	public const string IDLE_TALK01 = "ANI_220.740";
	public const string IDLE_TALK02 = "ANI_220.750";
	public const string MOUTH_CLOSED_HAPPY = "default_closed";
	public const string MOUTH_TALK_HAPPY = "default_talk";
	public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
	public const string MOUTH_TALK_SERIOUS = "serious_talk";
	public const string EYES_OPEN = "default_open";
	public const string EYES_BLINK = "default_blink";
	public const string TALKPOSE_01 = "talk01";
	public const string TALKPOSE_02 = "talk02";
	public const string TALKPOSE_03 = "talk03";

	public LS240Libretta()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	private void OnDestroy()
	{
		// Pairs with dynCounterMax set in Setup and releases this object's dynamics counter when
		// it is destroyed.
		base.RemoveDynamicsCounter();
	}

	public void Setup()
	{
		this.SetupAnimations();
		base.objectID = "CH_60B";
		base.DefaultBubblePos = 2;
		base.BubbleAnchorPointL = new Vector2(-100f, 350f);
		base.ActScale = 1f;
		base.dynCounterMax = 4f;
		base.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// Of the general animations, only ANI_220.640 and ANI_220.650 loop. All the rest end and
		// raise the event the handler below listens for.
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.640", "ANI_220.640", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.650", "ANI_220.650", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.660", "ANI_220.660", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.680", "ANI_220.680", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.710", "ANI_220.710", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.670", "ANI_220.670", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.700", "ANI_220.700", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.690", "ANI_220.690", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.720", "ANI_220.720", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.730", "ANI_220.730", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.731", "ANI_220.731", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.740", "ANI_220.740", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.750", "ANI_220.750", false, string.Empty);
		// The mouth and eye keys map to asset names that differ from the keys. Only the two talk
		// mouths are registered as looping.
		base.ActAnimationHandler.AddMouthAnimationInfo("default_closed", "Libretta_talk_mouth_happy_closed", false, string.Empty);
		base.ActAnimationHandler.AddMouthAnimationInfo("default_talk", "Libretta_talk_mouth_happy_loop", true, string.Empty);
		base.ActAnimationHandler.AddMouthAnimationInfo("serious_closed", "Libretta_talk_mouth_serious_closed", false, string.Empty);
		base.ActAnimationHandler.AddMouthAnimationInfo("serious_talk", "Libretta_talk_mouth_serious_loop", true, string.Empty);
		base.ActAnimationHandler.AddEyeAnimationInfo("default_open", "Libretta_talk01_eyes_open", false, string.Empty);
		base.ActAnimationHandler.AddEyeAnimationInfo("default_blink", "Libretta_talk01_eyes_blink", false, string.Empty);
	}

	public override void StartTalk()
	{
		// The first call while out of talking position changes the animation. A repeated call only
		// re-sends the ready event.
		if (!base.InTalkingPos)
		{
			// IDLE02 goes to TALK01, while IDLE_TALK01 and IDLE_TALK02 are replayed with their own
			// keys. Any other current animation is left playing.
			switch (base.ActAnimationHandler.GetCurrentPlayingAnim())
			{
			case IDLE02:
				base.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
				break;
			case IDLE_TALK01:
				base.ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK01, false, false);
				break;
			case IDLE_TALK02:
				base.ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK02, false, false);
				break;
			}
			// The flag is set and the event is raised whether or not the switch above started an
			// animation.
			base.InTalkingPos = true;
			RaltaVan.Events.Event e = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(e);
		}
		else
		{
			// Listeners receive EVENT_TYPE_READY_TO_TALK on every StartTalk call, even if nothing
			// else changes.
			RaltaVan.Events.Event e2 = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(e2);
		}
	}

	public override void StopTalk()
	{
		// The flag is cleared before any animation is chosen, so a later StartTalk will run its
		// switch again.
		base.InTalkingPos = false;
		string currentPlayingAnim = base.ActAnimationHandler.GetCurrentPlayingAnim();
		// If no animation is playing, nothing is started. If ANI_220.740 or ANI_220.750 is
		// playing, it is replayed. Anything else falls back to the looping ANI_220.650.
		if (currentPlayingAnim != null)
		{
			if (!(currentPlayingAnim == "ANI_220.740"))
			{
				if (!(currentPlayingAnim == "ANI_220.750"))
				{
					base.ActAnimationHandler.PlayAnimationWithKey("ANI_220.650", false, false);
				}
				else
				{
					base.ActAnimationHandler.PlayAnimationWithKey("ANI_220.750", false, false);
				}
			}
			else
			{
				base.ActAnimationHandler.PlayAnimationWithKey("ANI_220.740", false, false);
			}
		}
	}

	public override void StartTransFor(string gPos)
	{
		// Target poses other than talk01, talk02 and talk03 are ignored.
		switch (gPos)
		{
		case TALKPOSE_01:
			// Returning to talk01 starts a transition only from TALK02 or TALK03. From any other
			// animation nothing plays.
			switch (base.ActAnimationHandler.GetCurrentPlayingAnim())
			{
			case TALK02:
				this.PlayTalkPose(TRANS_TALK02_TALK01, string.Empty);
				break;
			case TALK03:
				this.PlayTalkPose(TRANS_TALK03_TALK01, string.Empty);
				break;
			}
			break;
		case TALKPOSE_02:
			// Both forward transitions start from TALK01, and this branch does not check the
			// current animation.
			this.PlayTalkPose(TRANS_TALK01_TALK02, TALK02);
			break;
		case TALKPOSE_03:
			this.PlayTalkPose(TRANS_TALK01_TALK03, TALK03);
			break;
		}
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Each transition clip is non-looping, so its end event is where the target talk pose
		// starts. SPECIAL ending leads to IDLE_TALK01, and SPECIAL_IDLE ending triggers nothing
		// here.
		switch (e.AnimName)
		{
		case TRANS_TALK01_TALK02:
			base.ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
			break;
		case TRANS_TALK01_TALK03:
			base.ActAnimationHandler.PlayAnimationWithKey(TALK03, false, false);
			break;
		case TRANS_TALK02_TALK01:
			base.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			break;
		case TRANS_TALK03_TALK01:
			base.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
			break;
		case SPECIAL:
			base.ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK01, false, false);
			break;
		default:
			break;
		}
	}
}
