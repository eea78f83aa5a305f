/*
 * Drives a character with two idle keys and one action key. Setup registers the keys, sets the
 * bubble anchors and scale, and subscribes to the handler's animHandlerAnimREnd event, so that
 * when ACTION is reported the character moves on to IDLE_02. Starting to talk changes no
 * animation, and StopTalk returns to IDLE_01.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;


using Event = RaltaVan.Events.Event;

//sfliege
public class LS170Schweinsfliege : CharacterObject
{
    public const string IDLE_01 = "ANI_170.100";
    public const string ACTION = "ANI_170.260";
    public const string IDLE_02 = "ANI_170.270";

    public void Setup()
    {
        this.SetupAnimations();
        
        this.BubbleAnchorPointL = new Vector2(1806.25f, -337.5f);
        this.BubbleAnchorPointR = new Vector2(0.0f, 0.0f);
        
        this.ActScale = 1.0f;
        
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_01, IDLE_01, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION, ACTION, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_02, IDLE_02, true, string.Empty);
    }

    public override void StartTalk()
    {
        // This reports ready at once. It plays no talk animation and does not touch InTalkingPos,
        // so every call dispatches the event.
        Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
        this.DispatchEvent(evt);
    }

    public override void StopTalk()
    {
        this.StopTalking();
        
        this.InTalkingPos = false;
        // Stopping always returns to IDLE_01, even if the end of ACTION had already moved the
        // character to IDLE_02.
        this.ActAnimationHandler.PlayAnimationWithKey(IDLE_01, false, false);
    }
    
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            case ACTION:
                this.PlayAnimationWithGivenKey(IDLE_02, true);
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
