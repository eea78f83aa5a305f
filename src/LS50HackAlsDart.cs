/*
 * Registers two looping idle clips and one non-looping special clip on Awake and listens for clip
 * ends; when SPECIAL01 finishes, the character switches to IDLE02 rather than IDLE01, so the
 * second idle is what remains after the special.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS50HackAlsDart : CharacterObject 
{
	public const string IDLE01 = "ANI_50.30";
	public const string IDLE02 = "ANI_50.35";
	public const string SPECIAL01 = "ANI_50.20";

	private void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_50.15";

		DefaultBubblePos = 2;

		this.ActScale = 1f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}	

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "SEQ_LS50_idle01", true);		
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "SEQ_LS50_idle02", true);		
		// Uses the same key, ANI_50.20, as SPECIAL02 of LS50RobertBeimWurf.
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "SEQ_LS50_action02_being_thrown", false);
	}	

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE02);
			break;
		default:
			break;
		}
	}
}
