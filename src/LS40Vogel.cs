/*
 * Registers three body clips for a character object on Awake and listens for clip ends; when the
 * non-looping SPECIAL01 clip finishes, the character goes back to the looping idle clip.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS40Vogel : CharacterObject 
{
	public const string IDLE = "ANI_40.90";
	public const string SPECIAL01 = "ANI_40.100";
	public const string SPECIAL02 = "ANI_40.110";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_40.30";

		DefaultBubblePos = 2;

		this.ActScale = 1f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE, "Vogel_idle", true);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Vogel_action01_verteidigt_winden", false);
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Vogel_action02_flieht", false);
	}	

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		// SPECIAL02 has no case here, so when it ends this class starts no clip.
		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE);
			break;
		default:
			break;
		}
	}
}
