/*
 * Registers one special animation key for scene object ACT_140.50, with false as the flag, and
 * adds no listener, so nothing is played in response to its events.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS140Symbole : CharacterObject
{
	public const string SPECIAL01 = "ANI_140.140";

	public LS140Symbole() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_140.50";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
	}
}
