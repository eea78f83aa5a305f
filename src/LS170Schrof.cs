/*
 * Drives a talking character's animations. Setup registers the general and mouth animation keys
 * with the animation handler, sets the objectID, bubble anchor and scale, and subscribes to the
 * handler's animHandlerAnimREnd event. StartTalk and StopTalk switch between TALK and IDLE and
 * track InTalkingPos, while the event handler moves each action key on to an idle key. Awake runs
 * Setup, so the keys are registered before any talk call reaches this object.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;


using Event = RaltaVan.Events.Event;

//Schrof
public class LS170Schrof : CharacterObject {

    public const string IDLE = "ANI_170.190";
    public const string IDLESUM = "ANI_170.200";
    public const string ACTION01 = "ANI_170.210";
    public const string ACTION02 = "ANI_170.220";
    public const string TALK = "ANI_170.230";
    public const string TRANSIDLETALK = "ANI_170.240";
    public const string TRANSTALKIDLE = "ANI_170.250";
    public const string MOUTH_CLOSED = "default_closed";
    public const string MOUTH_TALK = "default_talk";

    public void Setup()
    {
        this.SetupAnimations();
        this.objectID = "CH_360";
        this.BubbleAnchorPointR = new Vector2(300.0f,335.0f);
        this.ActScale = 1.0f;

        dynCounterMax = 4;
        
        // The handler answers only ACTION01 and ACTION02. Every other reported name, TALK
        // included, gets no follow-up from this class.
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE, IDLE, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLESUM, IDLESUM, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION01, ACTION01, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION02, ACTION02, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK, TALK, false, string.Empty);
        
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED, "Mouth Closed", false, string.Empty);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK, "Mouth", true, string.Empty);
    }

    /// <summary>
    /// Both branches dispatch EVENT_TYPE_READY_TO_TALK. Only the first call after StopTalk plays
    /// TALK and sets InTalkingPos, so repeated calls while already talking do not restart the talk
    /// animation.
    /// </summary>
    public override void StartTalk()
    {
        if(!this.InTalkingPos)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TALK, false, false);
            
            this.InTalkingPos = true;
            
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);
        }
        else
        {
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);
        }
    }

    public override void StopTalk()
    {
        // The flag is cleared here, so the next StartTalk takes the first branch again and replays
        // TALK.
        this.InTalkingPos = false;
        this.ActAnimationHandler.PlayAnimationWithKey(IDLE, false, false);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            case ACTION01:
                this.PlayAnimationWithGivenKey(IDLESUM, true);
                break;

            case ACTION02:
                // The literal equals IDLE, so ACTION02 returns to the plain idle while ACTION01
                // above goes to IDLESUM.
                this.PlayAnimationWithGivenKey("ANI_170.190", true);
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
