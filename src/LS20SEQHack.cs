/*
 * Sets up a CharacterObject with a single body animation, registered under SPECIAL with that same
 * string as its clip name; Awake calls Setup, which registers it and then sets objectID and
 * ActScale.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;


public class LS20SEQHack : CharacterObject
{
	// ANIMATION
	public const string SPECIAL					= "ANI_20.510";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20SEQHack() { }
	private void Awake ()
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup() 
	{
		SetupAnimations();
		objectID = "CH_20B";
		ActScale = 1.0f;
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL, SPECIAL, false, string.Empty );
	}
}
