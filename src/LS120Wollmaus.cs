/*
 * Sets up a character with a single IDLE animation, registered with its own key as the clip name
 * and the true flag, and with no event listener.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS120Wollmaus : CharacterObject
{
	public const string IDLE = "ANI_120.290";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_120.290";
		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS120Wollmaus.IDLE, LS120Wollmaus.IDLE, true, string.Empty);
	}
}
