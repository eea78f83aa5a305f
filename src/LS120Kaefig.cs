/*
 * Configures a character with two idle animations, IDLE01 and IDLE02, each registered with its key
 * as the clip name and the true flag. With no listener, switching between them is left to outside
 * callers.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120Kaefig : CharacterObject
{
	public const string IDLE01 = "ANI_120.205";
	public const string IDLE02 = "ANI_120.210";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.205";
		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Kaefig.IDLE01, LS120Kaefig.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Kaefig.IDLE02, LS120Kaefig.IDLE02, true, string.Empty);
	}
}
