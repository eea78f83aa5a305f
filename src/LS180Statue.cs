/*
 * Drives a scene object with objectID ACT_180.20 that has two idle keys and one special key.
 * Setup, run from Awake, registers them and subscribes to the handler's animHandlerAnimREnd event.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using RaltaVan.GameState;


//Statue
public class LS180Statue : CharacterObject
{
    public const string IDLE01 = "ANI_180.80";
    public const string IDLE02 = "ANI_180.100";
    public const string SPECIAL01 = "ANI_180.90";
    
    public void Setup()
    {
        this.SetupAnimations();
        this.objectID = "ACT_180.20";
        
        this.ActScale = 1.0f;        

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
    }

    /// <summary>
    /// Only SPECIAL01 is answered, moving to IDLE02. IDLE01 is never chosen here, and other names
    /// get no follow-up.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            case SPECIAL01:
                this.PlayAnimationWithGivenKey(IDLE02, true);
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
