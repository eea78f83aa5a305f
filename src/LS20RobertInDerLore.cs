/*
 * Registers an idle and six specials for the actor with object ID CH_00B, the same ID
 * LS10StoneRobert uses. When the handler reports five of the specials, the actor returns to IDLE.
 * Talking needs no pose change: StartTalk dispatches ready-to-talk at once, and StopTalk does
 * nothing.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;
using Event = RaltaVan.Events.Event;

public class LS20RobertInDerLore : CharacterObject 
{
	public const string IDLE = "ANI_20.20";

	public const string SPECIAL01	= "ANI_20.125";
	public const string SPECIAL02	= "ANI_20.150";
	public const string SPECIAL03	= "ANI_20.85";
	public const string SPECIAL04	= "ANI_20.112";
	public const string SPECIAL05	= "ANI_20.130";
	public const string SPECIAL06	= "ANI_20.140";
	
	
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
		// Mathf.Round turns 56.25 and 618.75 into 56 and 619 for this anchor.
		BubbleAnchorPoint = new Vector2(Mathf.Round(56.25f), Mathf.Round(618.75f));
		// Bubble position 1 here, where the LS10 actors use 2.
		DefaultBubblePos = 1;
		BubbleAnchorPointR = new Vector2(1200f, -450f);
		ActScale = 1.0f;

		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE, "Robert_idle_check_neutral_ANI_20.20", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "robert_steigt_in_lore_part2_ANI_20.125", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "robert_springt_aus_lore_part1_ANI_20.150", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL03, "Robert_check_nicht_ok_start_ANI_20.85", false, string.Empty);
		// Only SPECIAL04 carries a sound key; the other clips pass string.Empty.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL04, "robert_check_ok_schererei_ANI_20.112", false, "SFX_ANI_20.70");
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL05, "robert_stopft_wm_in_lore_mit_r_ANI_20.130", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL06, "robert_sammelt_wm_ein_ANI_20.140", false, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) 
	{
		switch(e.AnimName)
		{
			// SPECIAL02 is not listed, so when it ends the actor is not returned to IDLE.
			case SPECIAL01:
			case SPECIAL03:
			case SPECIAL04:
			case SPECIAL05:
			case SPECIAL06:
				PlayAnimationWithGivenKey(IDLE, true);
			break;
		}
	}
	
	/// <summary>
	/// Ready-to-talk is dispatched immediately, with no transition and no change to InTalkingPos.
	/// </summary>
	public override void StartTalk()
	{
		Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
		DispatchEvent(evt);
	}
	
	public override void StopTalk()
	{
	}
}
