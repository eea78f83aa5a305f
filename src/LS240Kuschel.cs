/*
 * Registers two idle keys, both flagged true, for the object with id CH_170B; with no listener
 * subscribed, the class never switches animations on its own.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS240Kuschel : CharacterObject {

	new public const string      IDLE01      = "ANI_220.6120";
	new public const string      IDLE02      = "ANI_220.6130";

	private void Awake()
	{
		this.Setup(); 
	}
	
	public void Setup()  
	{
		this.SetupAnimations();

		this.objectID = "CH_170B";
		this.ActScale = 1.0f;

	}
	public void SetupAnimations()
	{
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
	}

}
