/*
 * Configures a character with five animations. One listener on animHandlerAnimREnd sends it back
 * to IDLE whenever the handler raises that event, whatever animation the event names.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120Bohrtiere : CharacterObject
{
	public const string IDLE = "ANI_120.160";
	public const string NEW_BOX_CURIOUS = "ANI_120.195";
	public const string HAPPY = "ANI_120.170";
	public const string TO_BOX_WITH_OPENING = "ANI_120.180";
	public const string TO_BOX_WITHOUT_OPENING = "ANI_120.190";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.60";
		this.ActScale = 1f;
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Bohrtiere.IDLE, "ANI_120.160_bohrtier_kiste", true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Bohrtiere.NEW_BOX_CURIOUS, "ANI_120.195_bohrtiere_neugierig_kiste_kommt_an", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Bohrtiere.HAPPY, "ANI_120.170_bohrtiere_freuen_sich", false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Bohrtiere.TO_BOX_WITH_OPENING, "ANI_120.180_bohrtiere_zu_kiste_mit_aufkl_loecher", false, string.Empty);
		// TO_BOX_WITHOUT_OPENING is the only entry with a non-empty fourth argument, and IDLE is
		// the only one with the true flag.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Bohrtiere.TO_BOX_WITHOUT_OPENING, "ANI_120.190_bohrtiere_zu_kiste_ohne_aufkl_loecher", false, "SFX_ANI_120.180");
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		this.PlayAnimationWithGivenKey(LS120Bohrtiere.IDLE, true);
	}
}
