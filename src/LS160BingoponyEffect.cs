/*
 * Registers two effect animation keys, both flagged false, for scene object ACT_160.90. No
 * listener is added, so neither key is followed by another animation here.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;

public class LS160BingoponyEffect : CharacterObject
{
	public const string POOFSWOOSH = "ANI_160.205";
	public const string BOOM35 = "ANI_160.206";

	public LS160BingoponyEffect() { }

	void Awake()
	{
		Setup();
	}

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_160.90";

		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( POOFSWOOSH, POOFSWOOSH, false );
		ActAnimationHandler.AddGeneralAnimationInfo( BOOM35, BOOM35, false );
	}
}
