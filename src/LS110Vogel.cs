/*
 * Configures a character on Awake with two registered animations, bubble placement and scale. It
 * also subscribes to the animation handler's animHandlerAnimREnd event, but the handler for that
 * event does nothing.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS110Vogel : CharacterObject
{
	public const string IDLE = "ANI_110.100";
	public const string SPECIAL01 = "ANI_110.110";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "CH_190";
		this.DefaultBubblePos = 2;
		this.BubbleAnchorPointL = new Vector2(680f, -1350f);
		this.BubbleAnchorPointR = new Vector2(680f, -1350f);
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// IDLE carries the true flag and SPECIAL01 carries false. Because RcvAnimationHandlerEvent
		// is empty, nothing in this class returns the bird to IDLE after SPECIAL01.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS110Vogel.IDLE, "Bird_idle01", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS110Vogel.SPECIAL01, "Bird_special01", false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
	}
}
