/// <summary>
/// Drives a talking character: registers body, mouth and eye animations, moves between idle and
/// talk poses when a conversation starts or stops, and chains follow-up animations when transition
/// and action animations end. Awake calls Setup, which registers every key and subscribes
/// RcvAnimationHandlerEvent to end-of-animation events. StartTalk maps the current IDLE_0N to
/// TALK0N_POS01 and sends EVENT_TYPE_READY_TO_TALK; StopTalk clears InTalkingPos and maps the pose
/// back. The DynamicsCounter override blinks the eyes whenever dynCounter reaches dynCounterMax.
/// The state shared across these methods is InTalkingPos, dynCounter and the animation the handler
/// reports as currently playing.
/// </summary>
public class LS75Emil : RaltaVan.SeldevexObject.CharacterObject{
    /// <summary>
    /// IDLE_01 to IDLE_04 each have a talk pose in StartTalk. On end, the TRANS_IDLE keys lead 01
    /// to 02, 02 to 01 or 03, 03 to 01 or 04, and 04 to 01. Within this class, IDLE_05 is started
    /// only when ACTION_06 ends.
    /// </summary>
    public const string IDLE_01 = "ANI_75.190";
    public const string TRANS_IDLE01_IDLE02 = "ANI_75.370";
    public const string TRANS_IDLE02_IDLE01 = "ANI_75.380";
    public const string IDLE_02 = "ANI_75.300";
    public const string TRANS_IDLE02_IDLE03 = "ANI_75.390";
    public const string IDLE_03 = "ANI_75.310";
    public const string TRANS_IDLE03_IDLE01 = "ANI_75.400";
    public const string TRANS_IDLE03_IDLE04 = "ANI_75.410";
    public const string IDLE_04 = "ANI_75.320";
    public const string TRANS_IDLE04_IDLE01 = "ANI_75.420";
    public const string IDLE_05 = "ANI_75.330";
    
    /// <summary>
    /// TALK0N_POS01 is the talk pose that StartTalk picks for IDLE_0N and that StopTalk maps back
    /// to IDLE_0N; the declaration order here (N = 4, 3, 2) has no effect.
    /// </summary>
    public const string TALK04_POS01 = "ANI_75.325";
    public const string TALK03_POS01 = "ANI_75.315";
    public const string TALK02_POS01 = "ANI_75.305";
    
    /// <summary>
    /// ACTION_04 and ACTION_05 end in TALK02_POS01 and TALK03_POS01, ACTION_06 ends in IDLE_05, and
    /// ACTION_09 ends by starting ACTION_07.
    /// </summary>
    public const string ACTION_06 = "ANI_75.360";
    public const string ACTION_04 = "ANI_75.340";
    public const string ACTION_05 = "ANI_75.350";
    public const string ACTION_09 = "ANI_210.450";

    /// <summary>
    /// TALK01_POS01 is the central talk pose: the TRANS_TALK keys lead from it to POS02, POS03 or
    /// POS04 and back, and ACTION_01 to ACTION_03 and ACTION_08 all return to it.
    /// </summary>
    public const string TALK01_POS01 = "ANI_75.195";
    public const string TRANS_TALK_POS01_POS02 = "ANI_75.260";
    public const string TRANS_TALK_POS02_POS01 = "ANI_75.292";
    public const string TALK01_POS02 = "ANI_75.200";
    public const string ACTION_01 = "ANI_75.230";

    public const string TRANS_TALK_POS01_POS03 = "ANI_75.270";
    public const string TRANS_TALK_POS03_POS01 = "ANI_75.295";
    public const string TALK01_POS03 = "ANI_75.210";
    public const string ACTION_02 = "ANI_75.240";

    public const string TRANS_TALK_POS01_POS04 = "ANI_75.280";
    public const string TRANS_TALK_POS04_POS01 = "ANI_75.290";
    public const string TALK01_POS04 = "ANI_75.220";
    public const string ACTION_03 = "ANI_75.250";

    /// <summary>
    /// ACTION_07 is only started by the end of ACTION_09; ACTION_08 returns to TALK01_POS01.
    /// </summary>
    public const string ACTION_07 = "ANI_75.430";
    public const string ACTION_08 = "ANI_75.440";
    
    /// <summary>
    /// Each mouth key is passed to AddMouthAnimationInfo with a name string different from the key;
    /// the two TALK keys get true as the third argument and the two CLOSED keys get false.
    /// </summary>
    public const string MOUTH_NEUTRAL_CLOSED = "default_closed";
    public const string MOUTH_NETURAL_TALK = "default_talk";
    public const string MOUTH_SMILE_CLOSED = "smile_closed";
    public const string MOUTH_SMILE_TALK = "smile_talk";
    
    /// <summary>
    /// Fourteen eye keys: DEFAULT and ANGRY sets for DOWN, UP and SIDE, plus one SHOCKED pair, each
    /// as an open and a blink variant. All are registered with false as the third argument.
    /// </summary>
    public const string DEFAULT_DOWN_OPEN = "default_open";
    public const string DEFAULT_DOWN_BLINK = "default_blink";
    public const string DEFAULT_UP_OPEN = "default_up_open";
    public const string DEFAULT_UP_BLINK = "default_up_blink";
    public const string DEFAULT_SIDE_OPEN = "default_side_open";
    public const string DEFAULT_SIDE_BLINK = "default_side_blink";
    public const string ANGRY_DOWN_OPEN = "angry_down_open";
    public const string ANGRY_DOWN_BLINK = "angry_down_blink";
    public const string ANGRY_UP_OPEN = "angry_up_open";
    public const string ANGRY_UP_BLINK = "angry_up_blink";
    public const string ANGRY_SIDE_OPEN = "angry_side_open";
    public const string ANGRY_SIDE_BLINK = "angry_side_blink";
    public const string SHOCKED_EYES_OPEN = "shocked_open";
    public const string SHOCKED_EYES_BLINK = "shocked_blink";
    
    void Awake() {
        Setup();
   }
   
   public void Setup(){
       // Animations are registered first, then the character data is set, and the end-of-animation
       // listener is attached last.
       SetupAnimations();

       rootBoneName = "emil_body_upper";
       
       objectID = "CH_30";
       ActScale = 1;
       // DynamicsCounter compares dynCounter against this threshold; with 4, a blink fires on the
       // call where the counter has reached 4.
       dynCounterMax = 4;
       DefaultBubblePos = 2;
       // BubbleAnchorPointL is set to (-10, 250); no other anchor point is assigned in this class.
       BubbleAnchorPointL = new UnityEngine.Vector2(-10,250);
       
       ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>(RaltaVan.Animation.AnimationHandlerEvent.ANIMATION_REACHED_END, RcvAnimationHandlerEvent);
   }

   public void SetupAnimations(){
       // Registration order follows the constant groups: idles and idle transitions, talk
       // transitions, talk poses, actions, then mouth and eye animations. For body keys the name
       // equals the key. The third argument is true for IDLE and TALK keys and false for TRANS and
       // ACTION keys, and only false-flagged keys have cases in RcvAnimationHandlerEvent.
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_01,IDLE_01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_IDLE02,TRANS_IDLE01_IDLE02,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_IDLE01,TRANS_IDLE02_IDLE01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_02,IDLE_02,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_IDLE03,TRANS_IDLE02_IDLE03,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_03,IDLE_03,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE03_IDLE01,TRANS_IDLE03_IDLE01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE03_IDLE04,TRANS_IDLE03_IDLE04,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_04,IDLE_04,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE04_IDLE01,TRANS_IDLE04_IDLE01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_05,IDLE_05,true,string.Empty);
       
       
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS01_POS02,TRANS_TALK_POS01_POS02,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS02_POS01,TRANS_TALK_POS02_POS01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS01_POS03,TRANS_TALK_POS01_POS03,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS03_POS01,TRANS_TALK_POS03_POS01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS01_POS04,TRANS_TALK_POS01_POS04,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK_POS04_POS01,TRANS_TALK_POS04_POS01,false,string.Empty);
       
       ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS01,TALK01_POS01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS02,TALK01_POS02,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS03,TALK01_POS03,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS04,TALK01_POS04,true,string.Empty);
        
       ActAnimationHandler.AddGeneralAnimationInfo(TALK02_POS01,TALK02_POS01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TALK03_POS01,TALK03_POS01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(TALK04_POS01,TALK04_POS01,true,string.Empty);
        
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_01,ACTION_01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_02,ACTION_02,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_03,ACTION_03,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_04,ACTION_04,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_05,ACTION_05,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_06,ACTION_06,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_07,ACTION_07,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_08,ACTION_08,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_09,ACTION_09,false,string.Empty);
       
       // Mouth and eye entries go to their own Add methods and pair the short key with a longer
       // name string.
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_NEUTRAL_CLOSED,"mouth_neutral_closed",false,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_NETURAL_TALK,"mouth_neutral_talk",true,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SMILE_CLOSED,"mouth_smile_closed",false,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SMILE_TALK,"mouth_smile_talk",true,string.Empty);
       
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_DOWN_OPEN, "eyes_neutral_down_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_DOWN_BLINK, "eyes_neutral_down_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_UP_OPEN, "eyes_neutral_up_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_UP_BLINK, "eyes_neutral_up_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_SIDE_OPEN, "eyes_neutral_side_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(DEFAULT_SIDE_BLINK, "eyes_neutral_side_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_DOWN_OPEN, "eyes_angry_down_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_DOWN_BLINK, "eyes_angry_down_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_UP_OPEN, "eyes_angry_up_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_UP_BLINK, "eyes_angry_up_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_SIDE_OPEN, "eyes_angry_side_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(ANGRY_SIDE_BLINK, "eyes_angry_side_blink", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(SHOCKED_EYES_OPEN, "eyes_shocked_open", false, string.Empty);
       ActAnimationHandler.AddEyeAnimationInfo(SHOCKED_EYES_BLINK, "eyes_shocked_blink", false, string.Empty);
   }

   // BubbleText Layer
   //============================================================================
    public override void StartTalk() {
        // The first call of a talk picks a talk pose from the current idle. A repeat call while
        // InTalkingPos is already true skips the pose change and only resends the ready event.
        if(!InTalkingPos){
            switch (ActAnimationHandler.GetCurrentPlayingAnim()) {
                // Example: with IDLE_03 playing, TALK03_POS01 starts and a dynamics counter is
                // added. With anything else playing, such as IDLE_05 or an ACTION key, no pose
                // starts and no counter is added, but InTalkingPos is still set below.
                case IDLE_01:
                    ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false);
                    AddDynamicsCounter();
                    break;
                case IDLE_02:
                    ActAnimationHandler.PlayAnimationWithKey(TALK02_POS01, false);
                    AddDynamicsCounter();
                    break;
                case IDLE_03:
                    ActAnimationHandler.PlayAnimationWithKey(TALK03_POS01, false);
                    AddDynamicsCounter();
                    break;
                case IDLE_04:
                    ActAnimationHandler.PlayAnimationWithKey(TALK04_POS01, false);
                    AddDynamicsCounter();
                    break;
                default:
                    break;
            }
            
            // Both branches end by sending EVENT_TYPE_READY_TO_TALK, so every StartTalk call
            // produces the event whether or not a pose changed.
            InTalkingPos = true;
            RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
            DispatchEvent(e);
        }else{
            RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
            DispatchEvent(e);
        }
    }

    public override void StopTalk() {
        // The flag is cleared first, then the pose is mapped back from the current animation:
        // TALK0N_POS01 returns to IDLE_0N. TALK01_POS02 to TALK01_POS04, the TRANS keys and the
        // actions match no case, so any of them is left playing.
        InTalkingPos = false;
        switch (ActAnimationHandler.GetCurrentPlayingAnim()) {
            case TALK01_POS01:
                PlayAnimationWithGivenKey(IDLE_01);
                break;
            case TALK02_POS01:
                PlayAnimationWithGivenKey(IDLE_02);
                break;
            case TALK03_POS01:
                PlayAnimationWithGivenKey(IDLE_03);
                break;
            case TALK04_POS01:
                PlayAnimationWithGivenKey(IDLE_04);
                break;
            default:
                break;
        }

        // RemoveDynamicsCounter runs on every StopTalk, including calls where StartTalk added no
        // counter.
        RemoveDynamicsCounter();
    }

    // Animation Handler Request Layer
    //============================================================================
    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e){
       // Picks what follows a finished transition or action. The outward talk transitions land on
       // the matching TALK01_POSx pose. The three return transitions land on TALK01_POS01 and pass
       // an extra false argument that the outward calls do not pass.
       switch (e.AnimName){
           case TRANS_TALK_POS01_POS02:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS02, false);
               break;
           case TRANS_TALK_POS01_POS03:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS03, false);
               break;
           case TRANS_TALK_POS01_POS04:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS04, false);
               break;
           case TRANS_TALK_POS02_POS01:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false, false);
               break;
           case TRANS_TALK_POS03_POS01:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false, false);
               break;
           case TRANS_TALK_POS04_POS01:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false, false);
               break;
           
           // Idle transitions go through PlayAnimationWithGivenKey rather than the handler
           // directly, as the idle returns in StopTalk do. Example: TRANS_IDLE03_IDLE04 ending
           // starts IDLE_04.
           case TRANS_IDLE01_IDLE02: PlayAnimationWithGivenKey(IDLE_02);
               break;
           case TRANS_IDLE02_IDLE01: PlayAnimationWithGivenKey(IDLE_01);
               break;
           case TRANS_IDLE02_IDLE03: PlayAnimationWithGivenKey(IDLE_03);
               break;
           case TRANS_IDLE03_IDLE01: PlayAnimationWithGivenKey(IDLE_01);
               break;
           case TRANS_IDLE03_IDLE04: PlayAnimationWithGivenKey(IDLE_04);
               break;
           case TRANS_IDLE04_IDLE01: PlayAnimationWithGivenKey(IDLE_01);
               break;
           
           // Actions resume a talk pose rather than an idle, except ACTION_06, which goes to
           // IDLE_05. None of these calls changes InTalkingPos.
           case ACTION_01:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false);
               break;
           case ACTION_02:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false);
               break;
           case ACTION_03:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false);
               break;
           case ACTION_04:
               ActAnimationHandler.PlayAnimationWithKey(TALK02_POS01, false);
               break;
           case ACTION_05:
               ActAnimationHandler.PlayAnimationWithKey(TALK03_POS01, false);
               break;
           case ACTION_06:
               PlayAnimationWithGivenKey(IDLE_05);
               break;
           // ACTION_09 chains into ACTION_07. Because ACTION_07 has no case, it falls to default
           // when it ends and the chain stops there.
           case ACTION_09:
               ActAnimationHandler.PlayAnimationWithKey(ACTION_07, false);
               break;
           case ACTION_08:
               ActAnimationHandler.PlayAnimationWithKey(TALK01_POS01, false);
               break;
           default:
               break;
       }
   }

   public override void DynamicsCounter(RaltaVan.Events.EnterFrameEvent e) {
       // The base implementation runs first. Then, once dynCounter is at or above dynCounterMax (4
       // from Setup), the eyes blink and the counter goes back to 0. The >= test means a counter
       // that has already passed 4 still triggers a blink and a reset.
       base.DynamicsCounter(e);
       
       if (dynCounter >= dynCounterMax){
           ActAnimationHandler.BlinkWithEyes();
           dynCounter = 0;
       }
   }
}
