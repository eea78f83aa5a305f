/*
 * Drives a talking character with two idle poses, each with two specials and one talk pose, all
 * linked by one-way transition animations, plus mouth and eye layers. Entering a special through
 * its TRANS_IDLE*_SPECIAL* key, or calling StartTalk from outside talking position, sets
 * InTalkingPos and adds to the dynamics counter; StopTalk plays the matching transition back and
 * undoes both. RcvAnimationHandlerEvent chains each transition to its target pose on
 * animHandlerAnimREnd, but only while followUpWithAnimation, set by the last
 * PlayAnimationWithGivenKey call, is true.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS140Konfusius : CharacterObject
{
	public const string IDLE01 = "ANI_140.150";
	public const string IDLE02 = "ANI_140.160";
	public const string SPECIAL01 = "ANI_140.152";
	/// <summary>
	/// Transition keys follow the pattern trans_&lt;from&gt;_&lt;to&gt;, with one entry per
	/// direction for each pair. StopTalk and RcvAnimationHandlerEvent rely on that to get back to
	/// the idle a pose started from.
	/// </summary>
	public const string TRANS_IDLE01_SPECIAL01 = "trans_ANI_140.150_ANI_140.152";
	public const string TRANS_SPECIAL01_IDLE01 = "trans_ANI_140.152_ANI_140.150";
	public const string SPECIAL02 = "ANI_140.155";
	public const string TRANS_IDLE01_SPECIAL02 = "trans_ANI_140.150_ANI_140.155";
	public const string TRANS_SPECIAL02_IDLE01 = "trans_ANI_140.155_ANI_140.150";
	public const string SPECIAL03 = "ANI_140.162";
	public const string TRANS_IDLE02_SPECIAL03 = "trans_ANI_140.160_ANI_140.162";
	public const string TRANS_SPECIAL03_IDLE02 = "trans_ANI_140.162_ANI_140.160";
	public const string SPECIAL04 = "ANI_140.165";
	public const string TRANS_IDLE02_SPECIAL04 = "trans_ANI_140.160_ANI_140.165";
	public const string TRANS_SPECIAL04_IDLE02 = "trans_ANI_140.165_ANI_140.160";
	/// <summary>
	/// The talk keys and their transitions use names of their own. SetupAnimations maps them to the
	/// clips ANI_140.210 and ANI_140.220 and to the matching trans_ clips.
	/// </summary>
	public const string TALK01 = "talk01_pos1";
	public const string TRANS_IDLE01_POS1 = "trans_idle01_pos1";
	public const string TRANS_POS1_IDLE01 = "trans_pos1_idle01";
	public const string TALK02 = "talk02_pos1";
	public const string TRANS_IDLE02_POS2 = "trans_idle02_pos1";
	public const string TRANS_POS2_IDLE02 = "trans_pos1_idle02";
	public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
	public const string MOUTH_TALK_NEUTRAL = "default_talk";
	public const string MOUTH_CLOSED_WHISPER = "serious_closed";
	public const string MOUTH_TALK_WHISPER = "serious_talk";
	public const string EYES_OPEN_NEUTRAL = "default_open";
	public const string EYES_OPEN_HAPPY = "happy_open";
	public const string EYES_OPEN_SAD = "sad_open";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "CH_260";
		this.rootBoneName = "konfu_root";
		this.DefaultBubblePos = 2;
		this.BubbleAnchorPointL = new Vector2(-40f, 400f);
		this.ActScale = 1f;
		// Sets dynCounterMax to 4 for this character, which is the only one here that calls
		// AddDynamicsCounter and RemoveDynamicsCounter.
		this.dynCounterMax = 4f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// Every general entry except IDLE01 and IDLE02 has the false flag, and
		// RcvAnimationHandlerEvent does the chaining from one to the next.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.IDLE01, LS140Konfusius.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.IDLE02, LS140Konfusius.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.SPECIAL01, LS140Konfusius.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE01_SPECIAL01, LS140Konfusius.TRANS_IDLE01_SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_SPECIAL01_IDLE01, LS140Konfusius.TRANS_SPECIAL01_IDLE01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.SPECIAL02, LS140Konfusius.SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE01_SPECIAL02, LS140Konfusius.TRANS_IDLE01_SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_SPECIAL02_IDLE01, LS140Konfusius.TRANS_SPECIAL02_IDLE01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.SPECIAL03, LS140Konfusius.SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE02_SPECIAL03, LS140Konfusius.TRANS_IDLE02_SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_SPECIAL03_IDLE02, LS140Konfusius.TRANS_SPECIAL03_IDLE02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.SPECIAL04, LS140Konfusius.SPECIAL04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE02_SPECIAL04, LS140Konfusius.TRANS_IDLE02_SPECIAL04, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_SPECIAL04_IDLE02, LS140Konfusius.TRANS_SPECIAL04_IDLE02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TALK01, "ANI_140.210", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE01_POS1, "trans_ANI_140.150_ANI_140.210", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_POS1_IDLE01, "trans_ANI_140.210_ANI_140.150", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TALK02, "ANI_140.220", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_IDLE02_POS2, "trans_ANI_140.160_ANI_140.220", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140Konfusius.TRANS_POS2_IDLE02, "trans_ANI_140.220_ANI_140.160", false, string.Empty);
		// Among the mouth entries only MOUTH_CLOSED_WHISPER has the false flag, and all three eye
		// entries have false.
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140Konfusius.MOUTH_CLOSED_NEUTRAL, "konfu_mouth_happy_closed", true, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140Konfusius.MOUTH_TALK_NEUTRAL, "konfu_talk_mouth_normal", true, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140Konfusius.MOUTH_CLOSED_WHISPER, "konfu_mouth_sad_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140Konfusius.MOUTH_TALK_WHISPER, "konfu_talk_mouth_whisper", true, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(LS140Konfusius.EYES_OPEN_NEUTRAL, "konfu_eyes_normal", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(LS140Konfusius.EYES_OPEN_HAPPY, "konfu_eyes_happy", false, string.Empty);
		this.ActAnimationHandler.AddEyeAnimationInfo(LS140Konfusius.EYES_OPEN_SAD, "konfu_eyes_sad", false, string.Empty);
	}

    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		// Stored before playback so that the event for this animation, raised later, is handled or
		// ignored according to this call's followUp value.
		this.followUpWithAnimation = followUp;
		// Only the four idle-to-special transitions set InTalkingPos and add to the counter;
		// specials, talk poses and idles pass straight to the base call. For example,
		// TRANS_IDLE01_SPECIAL01 sets the flag, counts once and plays, and its event then starts
		// SPECIAL01.
		switch (gKey)
		{
		case LS140Konfusius.TRANS_IDLE01_SPECIAL01:
			this.InTalkingPos = true;
			this.AddDynamicsCounter();
			break;
		case LS140Konfusius.TRANS_IDLE01_SPECIAL02:
			this.InTalkingPos = true;
			this.AddDynamicsCounter();
			break;
		case LS140Konfusius.TRANS_IDLE02_SPECIAL03:
			this.InTalkingPos = true;
			this.AddDynamicsCounter();
			break;
		case LS140Konfusius.TRANS_IDLE02_SPECIAL04:
			this.InTalkingPos = true;
			this.AddDynamicsCounter();
			break;
		}
		// The base call always receives true, so the caller's followUp reaches this class only
		// through followUpWithAnimation.
		base.PlayAnimationWithGivenKey(gKey, true);
	}

	public override void StartTalk()
	{
		// From IDLE01 or IDLE02 the matching transition to a talk pose starts. From any other
		// animation no transition plays, but the ReadyToTalk listener and the counter are still
		// added.
		if (!this.InTalkingPos)
		{
			if (this.ActAnimationHandler.GetCurrentPlayingAnim() == LS140Konfusius.IDLE01)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_IDLE01_POS1, false, false);
			}
			else if (this.ActAnimationHandler.GetCurrentPlayingAnim() == LS140Konfusius.IDLE02)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_IDLE02_POS2, false, false);
			}
			// ReadyToTalk is hooked to the same end event as RcvAnimationHandlerEvent, which
			// chains the transition into TALK01 or TALK02.
			this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.ReadyToTalk));
			this.AddDynamicsCounter();
		}
		else
		{
			// When the character is already in talking position, for example during a special
			// entered through its transition, no animation changes and EVENT_TYPE_READY_TO_TALK is
			// dispatched right away.
			RaltaVan.Events.Event e = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(e);
		}
	}

	public override void StopTalk()
	{
		// TALK01, SPECIAL01 and SPECIAL02 transition back toward IDLE01, and TALK02, SPECIAL03 and
		// SPECIAL04 toward IDLE02. During any other animation, or when none is playing, nothing
		// plays.
		string currentPlayingAnim = this.ActAnimationHandler.GetCurrentPlayingAnim();
		if (currentPlayingAnim != null)
		{
			if (currentPlayingAnim == LS140Konfusius.TALK01)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_POS1_IDLE01, false, false);
			}
			else if (currentPlayingAnim == LS140Konfusius.TALK02)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_POS2_IDLE02, false, false);
			}
			else if (currentPlayingAnim == LS140Konfusius.SPECIAL01)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_SPECIAL01_IDLE01, false, false);
			}
			else if (currentPlayingAnim == LS140Konfusius.SPECIAL02)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_SPECIAL02_IDLE01, false, false);
			}
			else if (currentPlayingAnim == LS140Konfusius.SPECIAL03)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_SPECIAL03_IDLE02, false, false);
			}
			else if (currentPlayingAnim == LS140Konfusius.SPECIAL04)
			{
				this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TRANS_SPECIAL04_IDLE02, false, false);
			}
		}
		// These run whatever was playing, so every StopTalk clears InTalkingPos and calls
		// RemoveDynamicsCounter.
		this.InTalkingPos = false;
		this.RemoveDynamicsCounter();
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// When followUp was false on the last PlayAnimationWithGivenKey call, nothing is chained.
		// The PlayAnimationWithKey calls below leave the stored value unchanged.
		if (!this.followUpWithAnimation)
		{
			return;
		}
		switch (e.AnimName)
		{
		// Transitions into a talk pose or special continue through the handler directly, so the
		// flag and counter are not touched twice. Transitions back to an idle go through
		// PlayAnimationWithGivenKey, which sets followUpWithAnimation to true again.
		case LS140Konfusius.TRANS_IDLE01_POS1:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TALK01, false, false);
			break;
		case LS140Konfusius.TRANS_POS1_IDLE01:
		case LS140Konfusius.TRANS_SPECIAL01_IDLE01:
		case LS140Konfusius.TRANS_SPECIAL02_IDLE01:
			this.PlayAnimationWithGivenKey(LS140Konfusius.IDLE01, true);
			break;
		// Trace: StartTalk from IDLE02 plays TRANS_IDLE02_POS2, and its event starts TALK02.
		// StopTalk then plays TRANS_POS2_IDLE02, whose event returns the character to IDLE02.
		case LS140Konfusius.TRANS_IDLE02_POS2:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.TALK02, false, false);
			break;
		case LS140Konfusius.TRANS_POS2_IDLE02:
		case LS140Konfusius.TRANS_SPECIAL03_IDLE02:
		case LS140Konfusius.TRANS_SPECIAL04_IDLE02:
			this.PlayAnimationWithGivenKey(LS140Konfusius.IDLE02, true);
			break;
		case LS140Konfusius.TRANS_IDLE01_SPECIAL01:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.SPECIAL01, false, false);
			break;
		case LS140Konfusius.TRANS_IDLE01_SPECIAL02:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.SPECIAL02, false, false);
			break;
		case LS140Konfusius.TRANS_IDLE02_SPECIAL03:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.SPECIAL03, false, false);
			break;
		case LS140Konfusius.TRANS_IDLE02_SPECIAL04:
			this.ActAnimationHandler.PlayAnimationWithKey(LS140Konfusius.SPECIAL04, false, false);
			break;
		}
	}
}
