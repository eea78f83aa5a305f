/*
 * Drives a child character whose four variants share this class and are told apart only by
 * objectID, which decides the idle StopTalk returns to. Setup registers general keys for all four
 * variants plus a group of sequence keys and happy and sad mouth keys, sets the bubble anchors and
 * scale, and subscribes to the handler's animHandlerAnimREnd event. StartTalk plays TALK01 and
 * reports ready. StopTalk ends talking and returns to the variant's idle. The event handler maps
 * each special key to the idle it falls back to. Awake runs Setup, so every key exists before
 * these calls.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;


using Event = RaltaVan.Events.Event;

//Schrofkindlein
public class LS170Schrofkind : CharacterObject
{
    public const string IDLE_THEO = "ANI_170.112";
    public const string SPECIAL01_THEO = "ANI_170.122";
    public const string IDLE_JOSI = "ANI_170.110";
    public const string SPECIAL01_JOSI = "ANI_170.120";
    public const string IDLE_OEDEMA = "ANI_170.111";
    public const string SPECIAL01_OEDEMA = "ANI_170.121";
    public const string IDLE_LUKAS = "ANI_170.113";
    public const string SPECIAL01_LUKAS = "ANI_170.123";
    public const string IDLE01_SEQ = "ANI_170.280";
    public const string IDLE02_SEQ = "ANI_170.320";
    public const string SPECIAL01_SEQ = "ANI_170.300";
    public const string SPECIAL02_SEQ = "ANI_170.270";
    public const string SPECIAL03_SEQ = "ANI_170.310";
    public const string SPECIAL04_SEQ = "ANI_170.330";
    public const string TALK01 = "ANI_170.180";
    public const string MOUTH_CLOSED_HAPPY = "default_closed";
    public const string MOUTH_TALK_HAPPY = "default_talk";
    public const string MOUTH_CLOSED_SAD = "sad_closed";
    public const string MOUTH_TALK_SAD = "sad_talk";

    public void Setup()
    {
        this.SetupAnimations();
        // Setup sets rootBoneName but leaves objectID unchanged. StopTalk relies on objectID being
        // one of CH_370, CH_380, CH_390 or CH_400 to pick an idle.
        this.rootBoneName = "kind1_root";
        this.BubbleAnchorPointL = new Vector2(0.0f,0.0f);
        this.BubbleAnchorPointR = new Vector2(150.0f,50.0f);
        
        this.ActScale = 1.0f;
        
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_THEO, IDLE_THEO, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01_THEO, SPECIAL01_THEO, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_JOSI, IDLE_JOSI, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01_JOSI, SPECIAL01_JOSI, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_OEDEMA, IDLE_OEDEMA, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01_OEDEMA, SPECIAL01_OEDEMA, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE_LUKAS, IDLE_LUKAS, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01_LUKAS, SPECIAL01_LUKAS, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, false, string.Empty);

        // Unlike the per-variant keys, the sequence keys are never chosen by objectID in this
        // class. Of them, only IDLE01_SEQ and IDLE02_SEQ are played, and only by the handler
        // below.
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01_SEQ, IDLE01_SEQ, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02_SEQ, IDLE02_SEQ, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01_SEQ, SPECIAL01_SEQ, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02_SEQ, SPECIAL02_SEQ, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03_SEQ, SPECIAL03_SEQ, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04_SEQ, SPECIAL04_SEQ, false, string.Empty);

        // Each mood has two mouth keys, one closed and one talking, and each key points at its own
        // numbered animation.
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "ANI_170.165", true, string.Empty);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "ANI_170.160", true, string.Empty);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SAD, "ANI_170.175", true, string.Empty);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SAD, "ANI_170.170", true, string.Empty);
    }

    /// <summary>
    /// Only the first call after StopTalk plays TALK01 and sets InTalkingPos. Later calls just
    /// dispatch the ready event again, so listeners are notified either way.
    /// </summary>
    public override void StartTalk()
    {
        if(!this.InTalkingPos)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
            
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
        // The base StopTalking runs first. The flag is cleared next, so the following StartTalk
        // replays TALK01.
        this.StopTalking();
        
        this.InTalkingPos = false;
        
        // An objectID outside the four cases plays no idle here. The flag is still cleared and eye
        // and mouth animations are still removed below.
        switch(this.objectID)
        {
            case "CH_370":
                this.ActAnimationHandler.PlayAnimationWithKey(IDLE_THEO, false, false);
                break;
                
            case "CH_380":
                this.ActAnimationHandler.PlayAnimationWithKey(IDLE_JOSI, false, false);
                break;
                
            case "CH_390":
                this.ActAnimationHandler.PlayAnimationWithKey(IDLE_OEDEMA, false, false);
                break;
                
            case "CH_400":
                this.ActAnimationHandler.PlayAnimationWithKey(IDLE_LUKAS, false, false);
                break;
        }
        
        // This runs for every variant, after the idle call.
        this.ActAnimationHandler.RemoveEyesAndMouthAnimations();
    }

    /// <summary>
    /// Each variant's SPECIAL01 falls back to that variant's idle. SPECIAL04_SEQ shares the
    /// IDLE_LUKAS fallback, and SPECIAL02_SEQ and SPECIAL03_SEQ lead into IDLE01_SEQ and
    /// IDLE02_SEQ. SPECIAL01_SEQ and TALK01 have no case, so they get no follow-up.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            case SPECIAL01_THEO:
                this.PlayAnimationWithGivenKey(IDLE_THEO, true);
                break;
                
            case SPECIAL01_JOSI:
                this.PlayAnimationWithGivenKey(IDLE_JOSI, true);
                break;
                
            case SPECIAL01_OEDEMA:
                this.PlayAnimationWithGivenKey(IDLE_OEDEMA, true);
                break;
                
            case SPECIAL01_LUKAS:
            // This case falls through, so both keys end in IDLE_LUKAS.
            case SPECIAL04_SEQ:
                this.PlayAnimationWithGivenKey(IDLE_LUKAS, true);
                break;
                
            case SPECIAL02_SEQ:
                this.PlayAnimationWithGivenKey(IDLE01_SEQ, true);
                break;
                
            case SPECIAL03_SEQ:
                this.PlayAnimationWithGivenKey(IDLE02_SEQ, true);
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
