/*
 * Registers two idle keys, flagged true, and one special key, flagged false, for scene object
 * ACT_150.40. No listener is added, so what follows the special key is left to callers.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Tor : CharacterObject
{
	public const string IDLE01 = "ANI_150.200";
	public const string IDLE02 = "ANI_150.210";

	public const string SPECIAL01 = "ANI_150.220";

	public LS150Tor() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.40";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, IDLE01, true );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, IDLE02, true );
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
	}
}
