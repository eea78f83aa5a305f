/*
 * Registers a single special animation key, flagged false, for scene object ACT_150.25; no
 * listener is added, so nothing follows it.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Flammen : CharacterObject
{
	public const string SPECIAL01 = "ANI_150.152";

	public LS150Flammen() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.25";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
	}
}
