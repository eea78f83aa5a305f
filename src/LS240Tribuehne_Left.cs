/*
 * Gives a prop one looping idle and two one-shot specials, and subscribes to animation-end events
 * in Setup. When SPECIAL01 ends, the handler goes back to the idle. When SPECIAL02 ends, nothing
 * is started here, so whatever the handler does after a non-looping clip ends stays in place.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class LS240Tribuehne_Left : CharacterObject
{
	public const string IDLE01 = "ANI_220.6065";
	public const string SPECIAL01 = "ANI_220.6070";
	public const string SPECIAL02 = "ANI_220.6075";

	public LS240Tribuehne_Left()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		base.objectID = "ACT_220.660";
		base.ActScale = 1f;
		base.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6065", "ANI_220.6065", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6070", "ANI_220.6070", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6075", "ANI_220.6075", false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		string animName = e.AnimName;
		// Only SPECIAL01 leads back to IDLE01, which is played through PlayAnimationWithGivenKey
		// with true.
		if (animName != null && animName == "ANI_220.6070")
		{
			this.PlayAnimationWithGivenKey("ANI_220.6065", true);
		}
	}
}
