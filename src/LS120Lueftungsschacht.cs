/*
 * Configures a character with one idle and two special animations. A listener returns it to IDLE01
 * once the handler raises animHandlerAnimREnd for either special.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120Lueftungsschacht : CharacterObject
{
	public const string IDLE01 = "ANI_120.265";
	public const string SPECIAL01 = "ANI_120.260";
	public const string SPECIAL02 = "ANI_120.270";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.300";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// IDLE01 alone has the true flag; both specials are registered with false.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Lueftungsschacht.IDLE01, LS120Lueftungsschacht.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Lueftungsschacht.SPECIAL01, LS120Lueftungsschacht.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Lueftungsschacht.SPECIAL02, LS120Lueftungsschacht.SPECIAL02, false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// Events for IDLE01 itself fall through the switch, so this handler never restarts the
		// idle.
		switch (e.AnimName)
		{
		case LS120Lueftungsschacht.SPECIAL01:
		case LS120Lueftungsschacht.SPECIAL02:
			this.PlayAnimationWithGivenKey(LS120Lueftungsschacht.IDLE01, true);
			break;
		}
	}
}
