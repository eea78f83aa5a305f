/*
 * Animates the lower door of actor "ACT_10.50" between a closed idle and two open idles, with
 * transition animations in between. Setup runs from Awake and subscribes to "animHandlerAnimREnd".
 * When a transition or the water special ends, RcvAnimationHandlerEvent picks the next idle, in
 * one case from shared game state.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10LurchiLowerDoor : CharacterObject
{
    public const string IDLE_DOOR_01 = "ANI_10.150";
    public const string IDLE_LURCHI_01 = "ANI_10.170";
    public const string IDLE_LURCHI_02 = "ANI_10.180";
    public const string TRANS_DOOR_LURCHI = "ANI_10.190";
    public const string TRANS_LURCHI_DOOR = "ANI_10.210";
    public const string SPECIAL01 = "ANI_10.200";
    
    private void Awake()
    {
        Setup();
    }
    
    public void Setup()
    {
        SetupAnimations();
        objectID = "ACT_10.50";
        DefaultBubblePos = 2;
        ActScale = 1f;
        ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }
    
    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_DOOR_01, "lower_door_idle01_closed", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_LURCHI_01, "lower_door_idle03_open", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_LURCHI_02, "lower_door_idle04_open_puddle",true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_DOOR_LURCHI, "lower_door_trans_idle01_02_idle03_04", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_LURCHI_DOOR, "lower_door_trans_idle03_04_idle01_02", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Lower_door_action01_water", false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            case TRANS_DOOR_LURCHI:
                // After the closed-to-open transition, the shared game data is asked whether
                // "GO_10.160" is active for "LS10". If it is, the puddle idle IDLE_LURCHI_02
                // (ANI_10.180) plays; otherwise IDLE_LURCHI_01 (ANI_10.170) plays. The state is
                // read when the transition ends, not when it starts.
                if (GameStates.GetSharedGameDataInstance().GetActiveStateForIA("GO_10.160", "LS10"))
                {
                    PlayAnimationWithGivenKey(IDLE_LURCHI_02);
                }
                else
                {
                    PlayAnimationWithGivenKey(IDLE_LURCHI_01);
                }
                break;
            // The reverse transition always lands on the closed idle, and SPECIAL01 always lands
            // on the puddle idle, with no state check.
            case TRANS_LURCHI_DOOR:
                PlayAnimationWithGivenKey(IDLE_DOOR_01);
                break;
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE_LURCHI_02);
                break;
        }
    }
}
