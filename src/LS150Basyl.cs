/*
 * Configures a scene object with five idle and three action animation keys, and listens to its
 * animation handler so that each action key is followed by its own idle key. Setup runs from Awake
 * and registers every key before it subscribes, so the keys the listener plays are already known
 * to the handler.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Basyl : CharacterObject
{
	public const string IDLE01 = "ANI_150.10";
	public const string IDLE02 = "ANI_150.15";
	public const string IDLE03 = "ANI_150.30";
	public const string IDLE04 = "ANI_150.50";
	public const string IDLE05 = "ANI_150.65";

	public const string ACTION01 = "ANI_150.20";
	public const string ACTION02 = "ANI_150.40";
	public const string ACTION03 = "ANI_150.60";

	public LS150Basyl() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.10";

		ActScale = 1.0f;

		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, IDLE01, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, IDLE02, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE03, IDLE03, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE04, IDLE04, true );
		// IDLE05 is the only idle key registered with false, the same flag the action keys get.
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE05, IDLE05, false );
		
		ActAnimationHandler.AddGeneralAnimationInfo( ACTION01, ACTION01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( ACTION02, ACTION02, false );
		ActAnimationHandler.AddGeneralAnimationInfo( ACTION03, ACTION03, false );
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// ACTION01 leads to IDLE03, ACTION02 to IDLE04 and ACTION03 to IDLE05; IDLE01 and IDLE02
		// are never chosen here.
		switch ( e.AnimName )
		{
			case ACTION01:
				PlayAnimationWithGivenKey( IDLE03, true );
			break;

			case ACTION02:
				PlayAnimationWithGivenKey( IDLE04, true );
			break;

			case ACTION03:
				PlayAnimationWithGivenKey( IDLE05, true );
			break;

			default:
			break;
		}
	}
}
