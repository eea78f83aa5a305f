/*
 * Prepares a CharacterObject with one body animation: Awake calls Setup, which registers SPECIAL
 * as both key and clip name with false as the third argument, then assigns objectID and ActScale.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;


public class LS20SEQRobert : CharacterObject {
	// ANIMATION
	public const string SPECIAL					= "ANI_20.500";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20SEQRobert() { }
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
		objectID = "CH_00C";
		ActScale = 1.0f;
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL, SPECIAL, false, string.Empty );
	}
}
