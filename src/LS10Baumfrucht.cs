/*
 * Registers two idles and one special for actor "ACT_10.130" and listens for
 * "animHandlerAnimREnd", so when SPECIAL01 (ANI_10.640) ends, IDLE02 (ANI_10.630) starts; Setup
 * runs from Awake.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Baumfrucht : CharacterObject
{

    public const string IDLE01 = "ANI_10.620";
    public const string IDLE02 = "ANI_10.630";
    public const string SPECIAL01 = "ANI_10.640";
    
    private void Awake()
    {
        Setup();
    }
    
    public void Setup()
    {
        SetupAnimations();
        objectID = "ACT_10.130";
        ActScale = 1f;
        ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }
    
    public void SetupAnimations()
    {
        // IDLE01 maps to the clip named Idle02_... and IDLE02 to Idle01_..., so go by the key and
        // not by the clip's number.
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "Idle02_FruitOnTree_ANI_10.620", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "Idle01_FruitOnGround_ANI_10.630", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Special01_FruitFalls_ANI_10.640", false, string.Empty);
    }
    
    /// <summary>
    /// Only the end of SPECIAL01 has a case; an ending idle leaves the current animation as it is.
    /// </summary>
    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE02, true);
                break;
        }
    }
}
