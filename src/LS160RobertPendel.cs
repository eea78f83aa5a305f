/*
 * Registers two special animation keys, both flagged false, for scene object CH_00B, with a scale
 * of 1. No listener is added, so nothing is played after either key here.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS160RobertPendel : CharacterObject
{
	public const string SPECIAL00 = "ANI_160.80";
	public const string SPECIAL01 = "ANI_160.200";

	public LS160RobertPendel() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_00B";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL00, SPECIAL00, false );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, SPECIAL01, false );
	}
}
