/*
 * Sets up a scene object with two idle and two special animation keys, and listens to its
 * animation handler so that each special key is followed by an idle key.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS140Schlafender : CharacterObject
{
	public const string IDLE01 = "ANI_140.170";
	public const string IDLE02 = "ANI_140.180";

	public const string SPECIAL01 = "ANI_140.190";
	public const string SPECIAL02 = "ANI_140.195";

	public LS140Schlafender() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_270";

		ActScale = 1.0f;

		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		// Each key is registered as its own animation name, with true for the idle keys and false
		// for the special ones.
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, IDLE01, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, IDLE02, true );
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, SPECIAL02, false );
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// An event naming SPECIAL01 leads to IDLE01 and SPECIAL02 leads to IDLE02; any other name,
		// the idle keys included, starts nothing.
		switch ( e.AnimName )
		{
			case SPECIAL01:
				PlayAnimationWithGivenKey( IDLE01, true );
			break;

			case SPECIAL02:
				PlayAnimationWithGivenKey( IDLE02, true );
			break;

			default:
			break;
		}
	}
}
