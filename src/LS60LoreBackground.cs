/*
 * Plays background clips whose keys also serve as clip names, chaining them on end events.
 * SPECIAL01 leads into the looping IDLE02, while the non-looping IDLE01 replays itself until a
 * game-state check succeeds and then hands over to the looping IDLE03.
 */
using UnityEngine;
using Rewired;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.GameState;

public class LS60LoreBackground : CharacterObject 
{
	public const string SPECIAL01 = "ANI_60.50";
	public const string IDLE01 = "ANI_60.1005";
	public const string IDLE02 = "ANI_60.1006";
	public const string IDLE03 = "ANI_60.1007";
	
	private void Awake()
	{
		Setup();
	}	
	
	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_60.1000";

		this.ActScale = 1f;

		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, false, "SFX_ANI_60.1005");
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true);
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, IDLE03, true);
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		switch(e.AnimName)
		{
		case SPECIAL01:
			this.PlayAnimationWithGivenKey(IDLE02);
			break;

		case IDLE01:
			// Checked each time IDLE01 ends, so the switch to IDLE03 happens at the first end
			// after the state for GO_20.155 in LS20 is active.
			if(GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_20.155", "LS20"))
			{
				this.PlayAnimationWithGivenKey(IDLE03);
			}
			else
			{
				this.PlayAnimationWithGivenKey(IDLE01);
			}
			break;

		default:
			break;
		}
	}
}
