/*
 * Registers two idle keys for a CharacterObject, each mapped to a clip name written as the same
 * string as its constant, and sets objectID and ActScale. No listener is attached, so switching
 * between IDLE01 and IDLE02 is left to callers.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS30Getriebe : CharacterObject
{
	// ANIMATION
	public const string IDLE01 				= "ANI_30.50";
	public const string IDLE02 				= "ANI_30.60";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS30Getriebe() { }
	private void Awake() 
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup () {
		SetupAnimations();
		objectID = "ACT_30.15";
		ActScale = 1.0f;
		
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE01, "ANI_30.50", true, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE02, "ANI_30.60", true, string.Empty );
	}
}
