/*
 * Sets up a flower actor with two idles and two specials, and routes every play request through an
 * override that matches keys by substring. When a special ends, the end handler calls that
 * override again to settle on the matching idle.
 */
using System;
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Fressbluete : CharacterObject
{
    public const string IDLE_EMPTY = "ANI_10.10";
    public const string IDLE_EYE = "ANI_10.20";
    public const string SPECIAL01 = "ANI_10.40";
    public const string SPECIAL02 = "ANI_10.60";

    private void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();
        ActScale = 1f;
        ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    /// <summary>
    /// Picks the first constant contained in gKey, checked in the order IDLE_EMPTY, IDLE_EYE,
    /// SPECIAL01, SPECIAL02, and always plays it with followUp true, whatever was passed; a key
    /// containing none of them plays nothing. Because "ANI_10.10" is a substring of "ANI_10.100", a
    /// key such as "ANI_10.100" selects IDLE_EMPTY, so reordering these checks changes the results.
    /// </summary>
    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
    {
        if (gKey.Contains(IDLE_EMPTY))
        {
            base.PlayAnimationWithGivenKey(IDLE_EMPTY, true);
        } else if (gKey.Contains(IDLE_EYE))
        {
            base.PlayAnimationWithGivenKey(IDLE_EYE, true);
        } else if (gKey.Contains(SPECIAL01))
        {
            base.PlayAnimationWithGivenKey(SPECIAL01, true);
        } else if (gKey.Contains(SPECIAL02))
        {
            base.PlayAnimationWithGivenKey(SPECIAL02, true);
        }
    }

    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_EMPTY, "flower_idle01_empty", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_EYE, "flower_idle02_with_eye", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "flower_action01_regurgitate", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "flower_action01_swallow", false, string.Empty);
    }
    
    /// <summary>
    /// When SPECIAL01 ends, IDLE_EYE plays, and when SPECIAL02 ends, IDLE_EMPTY plays; both go
    /// through the override above.
    /// </summary>
    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE_EYE, true);
                break;
            case SPECIAL02:
                PlayAnimationWithGivenKey(IDLE_EMPTY, true);
                break;
        }
    }
}
