/*
 * Sets up a character with one animation, IDLE, registered with its own key as the clip name and
 * the true flag, and with no event listener.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS110Wollmaus : CharacterObject
{
	public const string IDLE = "ANI_110.220";

	private void Awake()
	{
		this.Setup();
	}

	public void Setup()
	{
		this.SetupAnimations();
		this.objectID = "ACT_110.220";
		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS110Wollmaus.IDLE, LS110Wollmaus.IDLE, true, string.Empty);
	}
}
