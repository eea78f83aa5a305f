/*
 * Registers one idle animation key, flagged true, for scene object ACT_150.1030; no listener is
 * added.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS150Seile : CharacterObject
{
	public const string IDLE = "ANI_150.1030";

	public LS150Seile() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_150.1030";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true );
	}
}
