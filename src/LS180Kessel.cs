/*
 * Drives a scene object with objectID ACT_180.10 and no talk overrides. Setup registers four idle
 * keys and three special keys and subscribes to the handler's animHandlerAnimREnd event, and the
 * handler moves each special key on to an idle. Awake runs Setup, so the keys exist as soon as the
 * object loads.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using RaltaVan.GameState;


//Kessel
public class LS180Kessel : CharacterObject
{
    public const string IDLE01 = "ANI_180.10";
    public const string IDLE02 = "ANI_180.20";
    public const string IDLE03 = "ANI_180.30";
    public const string IDLE04 = "ANI_180.40";
    public const string SPECIAL01 = "ANI_180.50";
    public const string SPECIAL02 = "ANI_180.60";
    public const string SPECIAL03 = "ANI_180.70";
    
    public void Setup()
    {
        this.SetupAnimations();
        this.objectID = "ACT_180.10";
        
        this.ActScale = 1.0f;        

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, IDLE03, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE04, IDLE04, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, SPECIAL03, false, string.Empty);
    }

    /// <summary>
    /// SPECIAL01 and SPECIAL02 both end in IDLE04, and SPECIAL03 ends in IDLE03. IDLE01 and IDLE02
    /// are never chosen here, and any other name gets no follow-up.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            case SPECIAL01:
            // This case falls through to share SPECIAL01's target.
            case SPECIAL02:
                this.PlayAnimationWithGivenKey(IDLE04, true);
                break;
                
            case SPECIAL03:
                this.PlayAnimationWithGivenKey(IDLE03, true);
                break;

            default:
                break;
        }
    }

    void Awake()
    {
        this.Setup();
    }
}
