/*
 * Registers a single special animation key, flagged false, for scene object CH_10B; no listener is
 * added, so nothing follows it.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS160LauraHut : CharacterObject
{
	public const string SPECIAL00 = "ANI_160.81";

	public LS160LauraHut() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_10B";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL00, SPECIAL00, false );
	}
}
