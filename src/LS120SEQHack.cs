/*
 * Configures a four-animation character for a sequence. After ENTER_SCREEN the handler starts IDLE
 * directly, while LAURA_FREE and PRESS_BUTTON get no follow-up here, so whoever plays them decides
 * what comes next.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120SEQHack : CharacterObject
{
	public const string IDLE = "ANI_120.200";
	public const string ENTER_SCREEN = "ANI_120.212";
	public const string LAURA_FREE = "ANI_120.215";
	public const string PRESS_BUTTON = "ANI_120.220";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.200";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQHack.IDLE, LS120SEQHack.IDLE, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQHack.ENTER_SCREEN, LS120SEQHack.ENTER_SCREEN, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQHack.LAURA_FREE, LS120SEQHack.LAURA_FREE, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQHack.PRESS_BUTTON, LS120SEQHack.PRESS_BUTTON, false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		if (e.AnimName == LS120SEQHack.ENTER_SCREEN)
		{
			// Calls the animation handler directly rather than PlayAnimationWithGivenKey, so
			// whatever CharacterObject.PlayAnimationWithGivenKey adds around playback is skipped;
			// both boolean arguments are passed as false.
			this.ActAnimationHandler.PlayAnimationWithKey(LS120SEQHack.IDLE, false, false);
		}
	}
}
