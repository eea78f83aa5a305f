/*
 * Registers two idle and four special animation keys for scene object ACT_150.30, passing true for
 * the idle keys and false for the special ones. No listener is added, so any change from one key
 * to another is left to callers of the animation handler; Setup runs from Awake with a scale of 1.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Explosionen : CharacterObject
{
	public const string IDLE01 = "ANI_150.185";
	public const string IDLE02 = "ANI_150.190";

	public const string SPECIAL01 = "ANI_150.160";
	public const string SPECIAL02 = "ANI_150.170";
	public const string SPECIAL03 = "ANI_150.180";
	public const string SPECIAL04 = "ANI_150.140";

	public LS150Explosionen() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.30";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, IDLE01, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, IDLE02, true );
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, SPECIAL02, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL03, SPECIAL03, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL04, SPECIAL04, false );
	}
}
