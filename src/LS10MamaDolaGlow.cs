/*
 * Sets up the glow actor with four clips, two of which carry sound keys, and a listener on
 * "animHandlerAnimREnd". Only SPECIAL01 gets a follow-up, into the IDLE_TALK loop. Every other
 * clip, SPECIAL02 included, gets none here.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS10MamaDolaGlow : CharacterObject 
{
	public const string IDLE_PRE_GLOW	= "SEQ_20.10";
	/// <summary>
	/// IDLE_TALK, SPECIAL01 and SPECIAL02 use the same key strings as in LS10MamaDolaHead, so one
	/// key addresses the matching clip on either actor.
	/// </summary>
	public const string IDLE_TALK		= "SEQ_20.20";
	public const string SPECIAL01		= "SEQ_20.30";
	public const string SPECIAL02		= "SEQ_20.40";
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "CH_40.10";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_PRE_GLOW, "Glow_Idle01_Pre-Glow", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_TALK, "Glow_Idle02_WhileTalk", true, string.Empty);
		// The fourth argument is a sound key. Only the two specials pass one; the idles pass
		// string.Empty.
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Glow_Special01_Appears", false, "SFX_SEQ_20.30");
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "Glow_Special02_disappears", false, "SFX_SEQ_20.40");
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) 
	{
		switch(e.AnimName)
		{
			case SPECIAL01:
				// Plays IDLE_TALK through the handler directly with both flags false, rather than
				// through the inherited PlayAnimationWithGivenKey.
				ActAnimationHandler.PlayAnimationWithKey(IDLE_TALK, false, false);
			break;
		}
	}
}
