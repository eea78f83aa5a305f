/*
 * Configures a talking character with idle and talk animations and mouth layers. Outside talking
 * position, StartTalk plays TALK, starts the "default" mood and hooks ReadyToTalk to the handler's
 * end event; in talking position it dispatches the ready event at once. StopTalk calls the base
 * StopTalking, clears the flag and returns to IDLE.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS140MamaDola : CharacterObject
{
	public const string IDLE = "ANI_140.200";
	public const string TALK = "ANI_140.210";
	public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
	public const string MOUTH_TALK_NEUTRAL = "default_talk";
	public const string MOUTH_CLOSED_SERIOUS = "sad_closed";
	public const string MOUTH_TALK_SERIOUS = "sad_talk";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "CH_40";
		this.rootBoneName = "dola_root";
		this.DefaultBubblePos = 2;
		this.BubbleAnchorPointL = new Vector2(-100f, 300f);
		this.ActScale = 1f;
		// The listener registered here has an empty body, so ReadyToTalk, hooked in StartTalk, is
		// the only reaction in this class to TALK or IDLE events.
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140MamaDola.IDLE, LS140MamaDola.IDLE, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS140MamaDola.TALK, LS140MamaDola.TALK, false, string.Empty);
		// Only the two talk mouth entries carry the true flag; both closed ones have false.
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140MamaDola.MOUTH_CLOSED_NEUTRAL, "dola_mouth_happy_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140MamaDola.MOUTH_TALK_NEUTRAL, "dola_mouth_happy_talk", true, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140MamaDola.MOUTH_CLOSED_SERIOUS, "dola_mouth_serious_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS140MamaDola.MOUTH_TALK_SERIOUS, "dola_mouth_serious_talk", true, string.Empty);
	}

	public override void StartTalk()
	{
		if (!this.InTalkingPos)
		{
			this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.ReadyToTalk));
			this.ActAnimationHandler.PlayAnimationWithKey(LS140MamaDola.TALK, false, false);
			// The mood key "default" matches the prefix of the neutral mouth keys, and the serious
			// mouth keys are not selected anywhere in this class.
			this.ActAnimationHandler.StartMoodAnimationWithKey("default", false);
		}
		else
		{
			RaltaVan.Events.Event e = new RaltaVan.Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(e);
		}
	}

	public override void StopTalk()
	{
		// InTalkingPos is cleared only after StopTalking, and IDLE is played through
		// PlayAnimationWithGivenKey, so the base handling of that call still applies.
		base.StopTalking();
		this.InTalkingPos = false;
		this.PlayAnimationWithGivenKey(LS140MamaDola.IDLE, true);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
	}
}
