/*
 * Drives the second of the two paired noses, mirroring LS180Flutenose1 with its own keys, objectID
 * CH_350, BubbleAnchorPointR and the rechter_talk_loop mouth. In hidden mode it talks with TALK01
 * here and the partner's quiet key ANI_180.250, which equals LS180Flutenose1.TALK01_QUIET. In
 * shown mode it goes through TRANS_IDLE02_TALK02 into TALK02, then back through
 * TRANS_TALK02_IDLE02 to IDLE02. The shared showNoses entry, read in Setup and written when
 * SPECIAL01 ends, decides the mode. Unlike the partner, this nose has no TALK03 keys.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using RaltaVan.GameState;


using Event = RaltaVan.Events.Event;

//Flutenose 2
public class LS180Flutenose2 : CharacterObject
{
    public const string IDLE01 = "ANI_180.135";
    public const string IDLE02 = "ANI_180.145";
    public const string SPECIAL01 = "ANI_180.155";
    public const string SPECIAL02 = "ANI_180.185";
    public const string SPECIAL02_TRANS01 = "ANI_180.165";
    public const string SPECIAL02_TRANS02 = "ANI_180.175";
    public const string TALK01 = "ANI_180.235";
    public const string TALK01_QUIET = "ANI_180.245";
    public const string TALK01_NOTALK = "ANI_180.255";
    public const string TALK02 = "ANI_180.195";
    public const string TRANS_IDLE02_TALK02 = "ANI_180.215";
    public const string TRANS_TALK02_IDLE02 = "ANI_180.225";
    public const string MOUTH_LOOP = "default_talk";
    
    /// <summary>
    /// This holds the partner nose, set through Unity serialization. Hidden-mode talking and the
    /// shown-mode StartTalk call into it, so it needs a value first.
    /// </summary>
    [SerializeField]
    private LS180Flutenose1 flutenose1;
    /// <summary>
    /// Stays true until Setup finds showNoses stored as true or SPECIAL01 ends. Nothing here sets
    /// it back.
    /// </summary>
    public bool hide = true;
    public bool dialogEnded;
    
    public void Setup()
    {
        this.SetupAnimations();
        
        this.objectID = "CH_350";

        this.DefaultBubblePos = 1;
        this.BubbleAnchorPointR = new Vector2(1350.0f,0.0f);
        this.ActScale = 1.0f;
        
        
        GameStates sharedGameData = GameStates.GetSharedGameDataInstance();
        
        // Only the exact string true reveals this nose and attaches its mouth keys. Any other
        // value keeps it hidden.
        if(sharedGameData.GetCustomDataSetEntry("showNoses") == "true")
        {
            this.hide = false;
            this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_LOOP, "rechter_talk_loop", true, string.Empty);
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
    }

    public override void StartTalk()
    {
        // Each hidden-mode call resets dialogEnded, enters talking position and restarts both
        // noses' hidden talk keys. It then reports ready and returns.
        if(this.hide)
        {
            this.dialogEnded = false;
            
            this.InTalkingPos = true;
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
            this.flutenose1.ActAnimationHandler.PlayAnimationWithKey("ANI_180.250", false, false);
            
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);            
            return;
        }
        
        // Shown mode: the first call starts this nose's transition, with the inherited ReadyToTalk
        // listening for its end. It starts the partner through PrepareTalk, which reports ready
        // from the partner. Later calls report ready at once.
        if(!this.InTalkingPos)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE02_TALK02, false, false);
            this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
            
            this.flutenose1.PrepareTalk();
        }
        else
        {
            Event evt = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
            this.DispatchEvent(evt);
        }
    }
    
    /// <summary>
    /// Entered from LS180Flutenose1.StartTalk. It does nothing while already in talking position.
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
        // The flag is cleared first. The nose then goes to IDLE01 when hidden, or, when shown, to
        // the transition that the handler turns into IDLE02.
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
        base.StopTalking();
        
        // After the base stop, a hidden nose whose dialogEnded is false falls to TALK01_NOTALK.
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
        base.StartTalkingWithKey(gKey);
        
        // Each keyed line restores the hidden talk pair, undoing the TALK01_NOTALK that
        // StopTalking may have started.
        if(this.hide)
        {
            this.ActAnimationHandler.PlayAnimationWithKey(TALK01, false, false);
            this.flutenose1.ActAnimationHandler.PlayAnimationWithKey("ANI_180.250", false, false);
        }
    }
    
    public void EndTalk()
    {
        // Passes IDLE01 or the shown-mode transition to EndCharTalkWithAnim, matching what
        // StopTalk would play.
        this.InTalkingPos = false;
        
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
            case SPECIAL02_TRANS01:
                this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL02, false, false);
                break;
                
            case SPECIAL02_TRANS02:
                this.PlayAnimationWithGivenKey(IDLE02, true);
                break;

            // Reveals this nose only. It clears hide, stores showNoses for later Setup runs of
            // both noses, and adds the same mouth keys as Setup. The partner keeps its own hide
            // value.
            case SPECIAL01:
                this.PlayAnimationWithGivenKey(IDLE02, true);
                this.hide = false;
                
                GameStates sharedGameData = GameStates.GetSharedGameDataInstance();
                sharedGameData.SetCustomDataSetEntry("showNoses", "true");
                
                this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_LOOP, "rechter_talk_loop", true, string.Empty);
                this.ActAnimationHandler.AddMouthAnimationInfo("default_closed", TALK02, false, string.Empty);
                break;

            // Each talk transition is followed by the pose it leads into: TALK02 when talking
            // starts, IDLE02 when it ends.
            case TRANS_IDLE02_TALK02:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK02, false, false);
                break;

            case TRANS_TALK02_IDLE02:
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
