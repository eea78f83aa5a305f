/*
 * Registers a single special animation key, flagged false, for scene object ACT_150.12; no
 * listener is added, so nothing follows it.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Laura : CharacterObject
{
	public const string SPECIAL01 = "ANI_150.70";

	public LS150Laura() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.12";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
	}
}
