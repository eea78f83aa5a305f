/*
 * Registers the door actor's seven clips under their keys and chains them through a listener.
 * Whenever the handler raises "animHandlerAnimREnd", RcvAnimationHandlerEvent picks the next clip
 * from the event's AnimName. The transition into the open state branches on a shared game-state
 * flag, and each transition or special leads to one of the three idles. Awake calls Setup, which
 * registers the clips before it hooks up the listener.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.GameState;
using RaltaVan.Dialog;
using RaltaVan.SeldevexObject;
using Rewired;
using Object = UnityEngine.Object;

public class LS10LurchiUpperDoor : CharacterObject 
{
	public const string IDLE_DOOR 		= "ANI_10.80";
	public const string IDLE_LURCHI_01	= "ANI_10.90";
	public const string IDLE_LURCHI_02  = "ANI_10.100";
	
	public const string TRANS_DOOR_LURCHI = "ANI_10.110";
	public const string TRANS_LURCHI_DOOR = "ANI_10.130";
	
	public const string SPECIAL01	= "ANI_10.120";
	public const string SPECIAL02	= "ANI_10.140";
	
	
	// ------------------------------------------------------------------------
	private void Awake () 
	{
		// Setup runs in Awake, so the clip keys are registered before this object's Start or any
		// later call asks to play them.
		Setup();
	}
	
	// ------------------------------------------------------------------------
	public void Setup() 
	{
		SetupAnimations ();
		
		objectID = "ACT_10.40";
		DefaultBubblePos = 2;
		ActScale = 1.0f;
		
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
	}
	
	// ------------------------------------------------------------------------
	public void SetupAnimations ()
	{
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_DOOR, "upper_door_idle01_closed", true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_LURCHI_01, "upper_door_idle02_open", true, string.Empty);
		// Unlike the other two idles, this one is registered with false, and the handler below
		// sends it on to IDLE_LURCHI_01 when its event arrives.
		ActAnimationHandler.AddGeneralAnimationInfo( IDLE_LURCHI_02, "upper_door_idle03_open_angry", false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_DOOR_LURCHI, "upper_door_trans_idle01_idle02_03", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( TRANS_LURCHI_DOOR, "upper_door_trans_idle02_03_idle01", false, string.Empty);
		
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL01, "Upper_door_action01_closed_water", false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo( SPECIAL02, "Upper_door_action02_open_water", false, string.Empty);
	}
	
	// ------------------------------------------------------------------------
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) 
	{
		// Only the listed keys get a follow-up; IDLE_DOOR, IDLE_LURCHI_01 or any other AnimName
		// reaching the handler is ignored.
		switch(e.AnimName)
		{
			case TRANS_DOOR_LURCHI:
				// If state GO_10.160 is active for LS10, the door opens into IDLE_LURCHI_02, which
				// then falls to IDLE_LURCHI_01 through the last case. Otherwise it goes straight
				// to IDLE_LURCHI_01.
				if( GameStates.GetSharedGameDataInstance().GetActiveStateForIA( "GO_10.160", "LS10"))
				{
					PlayAnimationWithGivenKey(IDLE_LURCHI_02, true);
				}
				else
				{
					PlayAnimationWithGivenKey(IDLE_LURCHI_01, true);
				}
			break;
			
			case TRANS_LURCHI_DOOR:
			// Both the closing transition and SPECIAL01 end on the closed idle.
			case SPECIAL01:
				PlayAnimationWithGivenKey(IDLE_DOOR, true);
			break;
			
			case SPECIAL02:
				// SPECIAL02 passes through IDLE_LURCHI_02 and so also ends on IDLE_LURCHI_01.
				PlayAnimationWithGivenKey(IDLE_LURCHI_02, true);
			break;
			
			case IDLE_LURCHI_02:
				PlayAnimationWithGivenKey(IDLE_LURCHI_01, true);
			break;
		}
	}
}
