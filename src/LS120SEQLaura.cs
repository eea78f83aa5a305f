/*
 * Configures a character with two animations, BOX and FREE, both registered with the false flag
 * and no listener, so moving from one to the other is left to outside callers.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120SEQLaura : CharacterObject
{
	public const string BOX = "ANI_120.130";
	public const string FREE = "ANI_120.145";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "CH_10A";
		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQLaura.BOX, LS120SEQLaura.BOX, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120SEQLaura.FREE, LS120SEQLaura.FREE, false, string.Empty);
	}
}
