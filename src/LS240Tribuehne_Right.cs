/*
 * Gives a prop two looping idles and five one-shot specials, and subscribes to animation-end
 * events in Setup. When SPECIAL01 to SPECIAL04 end, the handler always returns to IDLE01, never to
 * IDLE02. When SPECIAL05 ends, nothing is started here. Unlike some other props, this one sets no
 * bubble anchor and no dynamics counter.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

public class LS240Tribuehne_Right : CharacterObject
{
	public const string IDLE01 = "ANI_220.6010";
	public const string IDLE02 = "ANI_220.6020";
	public const string SPECIAL01 = "ANI_220.6040";
	public const string SPECIAL02 = "ANI_220.6050";
	public const string SPECIAL03 = "ANI_220.6030";
	public const string SPECIAL04 = "ANI_220.6060";
	public const string SPECIAL05 = "ANI_220.6061";

	public LS240Tribuehne_Right()
	{
	}

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		base.objectID = "ACT_220.650";
		base.ActScale = 1f;
		base.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		// ANI_220.6010 and ANI_220.6020 are the two looping keys. The five non-looping keys are
		// the ones whose end events reach the handler below.
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6010", "ANI_220.6010", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6020", "ANI_220.6020", true, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6040", "ANI_220.6040", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6050", "ANI_220.6050", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6030", "ANI_220.6030", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6060", "ANI_220.6060", false, string.Empty);
		base.ActAnimationHandler.AddGeneralAnimationInfo("ANI_220.6061", "ANI_220.6061", false, string.Empty);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		string animName = e.AnimName;
		// A null name falls through every check, so nothing is played.
		if (animName != null)
		{
			// The nested checks work like a switch. ANI_220.6040, ANI_220.6050, ANI_220.6030 and
			// ANI_220.6060 all lead to the same call. ANI_220.6061 and the idles match none of
			// them.
			if (!(animName == "ANI_220.6040"))
			{
				if (!(animName == "ANI_220.6050"))
				{
					if (!(animName == "ANI_220.6030"))
					{
						if (animName == "ANI_220.6060")
						{
							this.PlayAnimationWithGivenKey("ANI_220.6010", true);
						}
					}
					else
					{
						this.PlayAnimationWithGivenKey("ANI_220.6010", true);
					}
				}
				else
				{
					this.PlayAnimationWithGivenKey("ANI_220.6010", true);
				}
			}
			else
			{
				this.PlayAnimationWithGivenKey("ANI_220.6010", true);
			}
		}
	}
}
