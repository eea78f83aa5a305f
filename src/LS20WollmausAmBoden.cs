/*
 * Prepares a CharacterObject with a single idle: Awake calls Setup, which registers IDLE as both
 * key and clip name with true as the third argument and sets objectID and ActScale; no event
 * listener is added.
 */
using UnityEngine;
using RaltaVan.Animation;

using RaltaVan.SeldevexObject;

public class LS20WollmausAmBoden : CharacterObject
{
	// ANIMATION
	public const string IDLE 					= "ANI_20.330";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20WollmausAmBoden() { }
	private void Awake() 
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup ()
	{
		SetupAnimations();
		objectID = "ACT_20.330";
		ActScale = 1.0f;
	}
	
	public void SetupAnimations()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, IDLE, true, string.Empty );
	}
}
