/*
 * Registers two looping idle clips and sets the object's ID and scale on Awake; no end listener is
 * added, so switching between the two idles is left to other code.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;
using RaltaVan.Events;

public class LS40Windmesser : CharacterObject 
{
	public const string IDLE_START = "ANI_40.25";
	public const string IDLE_REPAIRED = "ANI_40.20";

	private void Awake()
	{
		Setup();
	}	

	public void Setup()
	{
		SetupAnimations();

		objectID = "ACT_40.10";

		this.ActScale = 1f;
	}

	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE_START, "ANI.40.25_windgabel", true);	
		ActAnimationHandler.AddGeneralAnimationInfo(IDLE_REPAIRED, "ANI.40.20_windmesser", true);	
	}	
}
