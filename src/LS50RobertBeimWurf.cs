/*
 * Registers a looping idle and two non-looping clips on Awake and listens for clip ends, so that
 * the end of SPECIAL01 returns the character to IDLE_DART.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS50RobertBeimWurf : CharacterObject 
{
	public const string IDLE_DART = "ANI_50.15";
	public const string SPECIAL01 = "ANI_50.10";
	public const string SPECIAL02 = "ANI_50.20";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_50.10";

		DefaultBubblePos = 2;

		this.ActScale = 1f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE_DART, "SEQ_LS50_dart", true);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "SEQ_LS50_action01_throws_dart", false);
		// The extra argument attaches a sound key to this clip; no other clip of this class has
		// one.
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "SEQ_LS50_action02_throws_hack", false, "SFX_ANI_50.20A");
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		// SPECIAL02 has no case, so this class starts no clip after it ends.
		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE_DART);
			break;
		default:
			break;
		}
	}
}
