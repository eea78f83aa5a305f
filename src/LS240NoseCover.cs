/*
 * Gives a prop one looping idle and one one-shot special. Setup registers both and subscribes to
 * animation-end events, and the handler returns to the idle after the special. It also sets a
 * right bubble anchor and a dynamics counter limit, and releases the counter in OnDestroy.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class LS240NoseCover : CharacterObject
{
	public const string IDLE01 = "ANI_240.20";
	public const string SPECIAL01 = "ANI_240.10";

	public LS240NoseCover()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	private void OnDestroy()
	{
		base.RemoveDynamicsCounter();
	}

	public void Setup()
	{
		this.SetupAnimations();
		base.objectID = "ACT_240.10";
		base.BubbleAnchorPointR = new Vector2(0f, 400f);
		base.ActScale = 1f;
		base.dynCounterMax = 4f;
		base.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_240.20", "ANI_240.20", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_240.10", "ANI_240.10", false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		string animName = e.AnimName;
		// Only the end of the special is acted on. The idle loops and triggers nothing here.
		if (animName != null && animName == "ANI_240.10")
		{
			base.ActAnimationHandler.PlayAnimationWithKey("ANI_240.20", false, false);
		}
	}
}
