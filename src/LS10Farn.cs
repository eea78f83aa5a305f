/*
 * Sets up actor "ACT_10.100" with two idles and two specials, and each special returns to its own
 * idle when the handler reports its end. Setup runs from Awake, registers the keys, then
 * subscribes RcvAnimationHandlerEvent to "animHandlerAnimREnd".
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Farn : CharacterObject
{
    public const string IDLE01 = "ANI_10.490";
    public const string IDLE02 = "ANI_10.100";
    public const string SPECIAL01 = "ANI_10.600B";
    public const string SPECIAL02 = "ANI_10.520";

    private void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();
        objectID = "ACT_10.100";
        DefaultBubblePos = 2;
        ActScale = 1f;
        ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }
    
    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "Farn_Idle01_BackAndForth_ANI_10.490", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "Farn_Idle02_StonePlant_ANI_10.100", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Farn_Special01_Patrifying_ANI_10.600B", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Farn_Special02_wobble_ANI_10.520", false, string.Empty);
    }

    /// <summary>
    /// SPECIAL01 (ANI_10.600B) ends in IDLE02 (ANI_10.100), and SPECIAL02 (ANI_10.520) returns to
    /// IDLE01 (ANI_10.490); ending idles match no case.
    /// </summary>
    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE02, true);
                break;
            case SPECIAL02:
                PlayAnimationWithGivenKey(IDLE01, true);
                break;
        }
    }
}
