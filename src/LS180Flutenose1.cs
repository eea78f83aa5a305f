/*
 * Drives one of two paired noses that talk together with LS180Flutenose2, switching between a
 * hidden and a shown mode through the hide flag. While hidden, talking plays TALK01 here and the
 * partner's quiet key, and a stop falls to TALK01_NOTALK. Once shown, talking runs through
 * transition keys into TALK02 and back to IDLE02, with mouth keys attached. Setup reads the shared
 * showNoses entry, so a reveal stored earlier starts the nose shown. The end of SPECIAL01 performs
 * the reveal and stores it.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using RaltaVan.GameState;


using Event = RaltaVan.Events.Event;

//Flutenose 1
public class LS180Flutenose1 : CharacterObject
{
    public const string IDLE01 = "ANI_180.130";
    public const string IDLE02 = "ANI_180.140";
    public const string SPECIAL01 = "ANI_180.150";
    public const string SPECIAL02 = "ANI_180.180";
    public const string SPECIAL02_TRANS01 = "ANI_180.160";
    public const string SPECIAL02_TRANS02 = "ANI_180.170";
    public const string TALK01 = "ANI_180.260";
    public const string TALK01_QUIET = "ANI_180.250";
    public const string TALK01_NOTALK = "ANI_180.270";
    public const string TALK02 = "ANI_180.190";
    public const string TRANS_IDLE02_TALK02 = "ANI_180.210";
    public const string TRANS_TALK02_IDLE02 = "ANI_180.220";
    public const string TALK03 = "ANI_180.200";
    public const string TRANS_TALK02_TALK03 = "ANI_180.230";
    public const string TRANS_TALK03_TALK02 = "ANI_180.240";
    public const string MOUTH_LOOP = "default_talk";
    
    /// <summary>
    /// This holds the partner nose, set through Unity serialization. StartTalk and
    /// StartTalkingWithKey call into it directly, so it needs a value before talking starts.
    /// </summary>
    [SerializeField]
    private LS180Flutenose2 flutenose2;
    /// <summary>
    /// Starts true and becomes false only in Setup, when showNoses is stored as true, or when
    /// SPECIAL01 ends. Nothing in this class sets it back to true.
    /// </summary>
    public bool hide = true;
    public bool dialogEnded;
    
    public void Setup()
    {
        this.SetupAnimations();
        
        this.objectID = "CH_340";

        this.DefaultBubblePos = 2;
        this.BubbleAnchorPointL = new Vector2(1000.0f,20.0f);
        this.ActScale = 1.0f;
        
        
        GameStates sharedGameData = GameStates.GetSharedGameDataInstance();
        
        // Only the exact string true reveals the nose. Any other returned value leaves it hidden
        // and without mouth keys.
        if(sharedGameData.GetCustomDataSetEntry("showNoses") == "true")
        {
            this.hide = false;
            this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_LOOP, "linker_talk_loop", true, string.Empty);
            // The closed-mouth key is registered under TALK02's name, the same key the shown talk
            // pose plays.
            this.ActAnimationHandler.AddMouthAnimationInfo("default_closed", TALK02, false, string.Empty);
        }
        
        
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, IDLE01, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, SPECIAL01, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, SPECIAL02, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02_TRANS01, SPECIAL02_TRANS01, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02_TRANS02, SPECIAL02_TRANS02, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01, TALK01, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_QUIET, TALK01_QUIET, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_NOTALK, TALK01_NOTALK, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK02, TALK02, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_TALK02, TRANS_IDLE02_TALK02, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_IDLE02, TRANS_TALK02_IDLE02, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK03, TALK03, true, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK02_TALK03, TRANS_TALK02_TALK03, false, string.Empty);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK03_TALK02, TRANS_TALK03_TALK02, false, string.Empty);
    }
    
    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
    {
        base.PlayAnimationWithGivenKey(gKey, followUp);
    }

    public override void StartTalk()
    {
        // In hidden mode every call clears dialogEnded and restarts TALK01 here. It also plays the
        // partner's ANI_180.245, which equals LS180Flutenose2.TALK01_QUIET, before reporting
        // ready. The return keeps the shown-mode path from running.
        if(this.hide)
        {
            this.dialogEnded = false;
            
            this.InTalkingPos = true;
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
            this.flutenose2.ActAnimationHandler.PlayAnimationWithKey("ANI_180.245", false, false);
            
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);            
            return;
        }
        
        // Shown mode, first call: this plays the transition, adds the inherited ReadyToTalk as
        // another listener for the end event, and has the partner run its own transition. This
        // branch neither sets InTalkingPos nor dispatches anything itself. The partner's
        // PrepareTalk dispatches the ready event from the partner.
        if(!this.InTalkingPos)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE02_TALK02, false, false);
            this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
            
            this.flutenose2.PrepareTalk();
        }
        else
        {
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);
        }
    }
    
    /// <summary>
    /// Called from LS180Flutenose2.StartTalk. It acts only when not already in talking position: it
    /// plays the transition, sets InTalkingPos and reports ready from this nose.
    /// </summary>
    public void PrepareTalk()
    {
        if(!this.InTalkingPos)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE02_TALK02, false, false);
            
            this.InTalkingPos = true;
            
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);
        }
    }

    public override void StopTalk()
    {
        // The flag is cleared first. A hidden nose then drops straight to IDLE01. A shown nose
        // plays TRANS_TALK02_IDLE02, whose end the handler turns into IDLE02.
        this.InTalkingPos = false;
        
        if(this.hide)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(IDLE01, false, false);
            return;
        }
        
        this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK02_IDLE02, false, false);
    }
    
    public override void StopTalking()
    {
        // After the base stop, a hidden nose switches to TALK01_NOTALK unless dialogEnded is true.
        // Shown mode adds nothing to the base.
        base.StopTalking();
        
        if(this.hide)
        {
            if(this.dialogEnded)
            {
                return;
            }
            
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01_NOTALK, false, false);
        }
    }
    
    public override void StartTalkingWithKey(string gKey)
    {
        // In hidden mode each keyed line replays TALK01 here and the partner's quiet key, because
        // StopTalking may have left TALK01_NOTALK playing.
        base.StartTalkingWithKey(gKey);
        
        if(this.hide)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
            this.flutenose2.ActAnimationHandler.PlayAnimationWithKey("ANI_180.245", false, false);
        }
    }

    public void EndTalk()
    {
        this.InTalkingPos = false;
        
        // The end animation goes to GameContainer.GetGC().ActLS: IDLE01 when hidden, or the
        // transition back to IDLE02 when shown.
        if(this.hide)
        {
            GameContainer.GetGC().ActLS.EndCharTalkWithAnim(this, IDLE01);
        }
        else
        {
            GameContainer.GetGC().ActLS.EndCharTalkWithAnim(this, TRANS_TALK02_IDLE02);
        }
    }
    
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        switch(e.AnimName)
        {
            // SPECIAL02 is entered through SPECIAL02_TRANS01 and left through SPECIAL02_TRANS02,
            // which ends in IDLE02.
            case SPECIAL02_TRANS01:
                this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL02, false, false);
                break;
                
            case SPECIAL02_TRANS02:
                this.PlayAnimationWithGivenKey(IDLE02, true);
                break;

            // The reveal switches to IDLE02 and clears hide. It also stores showNoses, so the
            // Setup of either nose starts shown later, and registers the same mouth keys Setup
            // adds. The partner's hide flag is not touched here.
            case SPECIAL01:
                this.PlayAnimationWithGivenKey(IDLE02, true);
                this.hide = false;
                
                GameStates sharedGameData = GameStates.GetSharedGameDataInstance();
                sharedGameData.SetCustomDataSetEntry("showNoses", "true");
                
                this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_LOOP, "linker_talk_loop", true, string.Empty);
                this.ActAnimationHandler.AddMouthAnimationInfo("default_closed", TALK02, false, string.Empty);
                break;

            case TRANS_IDLE02_TALK02:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
                break;

            case TRANS_TALK02_IDLE02:
                this.PlayAnimationWithGivenKey(IDLE02, true);
                break;
            
            // Only this nose has the TALK03 pair. TALK02 and TALK03 switch into each other through
            // these two transitions.
            case TRANS_TALK02_TALK03:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK03, false, false);
                break;
            
            case TRANS_TALK03_TALK02:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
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
