/*
 * Sets up scene object ACT_150.20 with one idle key and two special keys, and listens to its
 * animation handler to choose what follows them.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150ReminepoGlow : CharacterObject
{
	public const string IDLE = "ANI_150.240";
	public const string SPECIAL01 = "ANI_150.230";
	public const string SPECIAL02 = "ANI_150.250";

	public LS150ReminepoGlow() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.20";

		ActScale = 1.0f;

		ActAnimationHandler.AddEventListener< AnimationHandlerEvent > ( "animHandlerAnimREnd", RcvAnimationHandlerEvent );
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, SPECIAL02, false );
	}

	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		// An event naming SPECIAL01 returns the object to IDLE; SPECIAL02 and IDLE fall to the
		// default case, so nothing new starts after SPECIAL02.
		switch ( e.AnimName )
		{
			case SPECIAL01:
				PlayAnimationWithGivenKey( IDLE, true );
			break;

			default:
			break;
		}
	}
}
