/*
 * Registers a single special animation key, flagged false, for scene object ACT_160.10; no
 * listener is added, so nothing follows it.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS160Chilikiste : CharacterObject
{
	public const string SPECIAL00 = "ANI_160.150";

	public LS160Chilikiste() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_160.10";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL00, SPECIAL00, false );
	}
}
