/*
 * Registers one non-looping clip whose key doubles as its clip name and sets ID and scale on
 * Awake; no end listener is added.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS60RobertLore : CharacterObject 
{
	public const string SPECIAL01 = "ANI_60.55";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "CH_00B";

		this.ActScale = 1f;	
	}	

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false);
	}
}
