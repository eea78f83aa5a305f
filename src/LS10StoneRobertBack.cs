/*
 * Registers a single special clip for this actor, with no listener and no follow-up.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS10StoneRobertBack : CharacterObject 
{
	public const string SPECIAL	= "ANI_10.450";
	
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "ACT_10.450";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		// Uses the same clip name as SPECIAL in LS10StoneRobertFront and SPECIAL01 in
		// LS10StoneRobert, under its own key ANI_10.450.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL, "Special01_RobertGetsFree", false, string.Empty);
	}
}
