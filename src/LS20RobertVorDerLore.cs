/*
 * Registers two body animations for a CharacterObject under the SPECIAL01 and SPECIAL02 keys, each
 * mapped to its own named clip. Awake runs Setup, which fills the handler first and then sets
 * objectID, DefaultBubblePos and ActScale.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;


public class LS20RobertVorDerLore : CharacterObject 
{
	// ANIMATION
	public const string SPECIAL01 				= "ANI_20.120";
	public const string SPECIAL02 				= "ANI_20.155";

	// ####################
	// ### Constructoren ##
	// ####################
	public LS20RobertVorDerLore() { }
	private void Awake() 
	{
		Setup();
	}
	
	/** Initializiert das Skript. Fügt die benötigten Animationen hinzu.
	 * 
	 */
	public void Setup () {
		SetupAnimations();
		objectID = "CH_00A";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
	}

	public void SetupAnimations()
	{
		// The keys differ from the clip names here, and both entries get false as the third
		// argument.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, 	"robert_steigt_in_lore_part1_ANI_20.120", 	false, string.Empty );
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, 	"robert_springt_aus_lore_part2_ANI_20.155", false, string.Empty );
	}
}
