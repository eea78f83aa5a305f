/*
 * Registers one looping idle clip whose key doubles as the clip name, with a sound key attached,
 * and sets ID and scale on Awake.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS60Fliessband : CharacterObject 
{
	public const string IDLE01 = "ANI_60.1000";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_60.1005";

		this.ActScale = 1f;		
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, "SFX_ANI_60.1000");
	}

}
