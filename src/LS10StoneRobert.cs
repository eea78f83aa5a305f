/*
 * Registers the two special clips for the actor with object ID CH_00B. It adds no listener and no
 * talk overrides, so each clip plays only when something outside requests its key.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS10StoneRobert : CharacterObject 
{
	public const string SPECIAL01	= "ANI_10.400";
	public const string SPECIAL02	= "ANI_10.410";
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "CH_00B";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		// Both clips are registered with false, and no follow-up is wired for either in this
		// class.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Special01_RobertGetsFree", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "Special02_NoticesGlowGetsUp", false, string.Empty);
	}
}
