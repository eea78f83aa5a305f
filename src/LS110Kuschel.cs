/*
 * Controls a character with one idle, two TALK01 poses, and action and TALK02 clips. Setup
 * registers the clips and subscribes RcvAnimationHandlerEvent, which follows transitions into
 * TALK01_POS1 or TALK01_POS2 and back to IDLE. StartTalk maps the current clip to a way into talk,
 * StartTransFor switches between the nervous and defensive poses, and StopTalk leaves through
 * TRANS_POS1_IDLE. GetCurrentPosition shifts the base position by a fixed offset.
 */
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS110Kuschel : CharacterObject {

    public const string IDLE = "ANI_110.200";
    public const string TRANS_IDLE_POS1 = "trans_idle01_talk01_pos1";
    public const string TRANS_POS1_IDLE = "trans_talk01_pos1_idle01";
    public const string TALK01_POS1 = "talk01_pos1";
    /// <summary>
    /// This value starts with a capital T, unlike the other keys. String comparison is
    /// case-sensitive, so callers must use the constant.
    /// </summary>
    public const string TRANS_POS1_POS2 = "trans_Talk01_pos1_pos2";
    public const string TRANS_POS2_POS1 = "trans_talk01_pos2_pos1";
    public const string TALK01_POS2 = "talk01_pos2";

    /// <summary>
    /// The action and TALK02 keys are registered with their own value as the clip name, and
    /// RcvAnimationHandlerEvent starts no follow-up when they end.
    /// </summary>
    public const string ACTION01 = "ANI_110.330";
    public const string ACTION02 = "ANI_110.340";
    public const string ACTION03 = "ANI_110.350";
    public const string ACTION04 = "ANI_110.360";
    public const string TALK02_POS1 = "ANI_110.335";
    public const string TALK02_POS2 = "ANI_110.365";

    public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
    public const string MOUTH_TALK_NEUTRAL = "default_talk";
    public const string MOUTH_CLOSED_SMILE = "smile_closed";
    public const string MOUTH_TALK_SMILE = "smile_talk";

    /// <summary>
    /// These are the pose names StartTransFor accepts; any other name starts nothing.
    /// </summary>
    public const string TALKPOSE_NERVOUS = "default";
    public const string TALKPOSE_DEFENSIVE = "defensive";


    private void Awake() {
        this.Setup();
    }

    private void OnDestroy() {
        RemoveDynamicsCounter();
    }

    public void Setup() {
        SetupAnimations();
        this.objectID = "CH_170";
        this.rootBoneName = "root";
        this.DefaultBubblePos = 2;
        this.BubbleAnchorPointL = new UnityEngine.Vector2(-30, 300);
        this.BubbleAnchorPointR = new UnityEngine.Vector2(105, 300);
        this.ActScale = 1;
        this.dynCounterMax = 4;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);
    }

    public void SetupAnimations() {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE, "Idle_waiting_ANI_110.200", true);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_POS1, "Trans_Idle01_Talk01Pos1", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_IDLE, "Trans_Talk01Pos1_Idle01", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, "Talk01_Pos1_nervous", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS2, "Trans_Talk01_Pos1_Pos2", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS2_POS1, "Trans_Talk01_Pos2_Pos1", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2, "Talk01_Pos2_defensive", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION01, ACTION01, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION02, ACTION02, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION03, ACTION03, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ACTION04, ACTION04, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK02_POS1, TALK02_POS1, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK02_POS2, TALK02_POS2, false);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_NEUTRAL, "mouth_serious_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_NEUTRAL, "mouth_serious_talk", true);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SMILE, "mouth_smile_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SMILE, "mouth_smile_talk", true);
    }

    /// <summary>
    /// Starting from an ACTION or TALK02 clip enters talk at once. From IDLE, talk waits for the transition.
    /// From any other clip, nothing plays and no readiness is signalled here, yet the blink counter
    /// still starts.
    /// </summary>
    public override void StartTalk() {
        if (!this.InTalkingPos) {
            switch (this.ActAnimationHandler.GetCurrentPlayingAnim()) {
                case IDLE:
                    this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE_POS1);
                    // The transition's end event reaches ReadyToTalk, and RcvAnimationHandlerEvent
                    // starts TALK01_POS1.
                    this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
                    break;
                // ACTION01 to ACTION03 all lead to TALK02_POS1 and ACTION04 leads to TALK02_POS2,
                // each with InTalkingPos set and readiness dispatched right away.
                case ACTION01:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK02_POS1);
                    this.InTalkingPos = true;
                    this.DispatchEvent(new Event(EVENT_TYPE_READY_TO_TALK, true));
                    break;
                case ACTION02:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK02_POS1);
                    this.InTalkingPos = true;
                    this.DispatchEvent(new Event(EVENT_TYPE_READY_TO_TALK, true));
                    break;
                case ACTION03:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK02_POS1);
                    this.InTalkingPos = true;
                    this.DispatchEvent(new Event(EVENT_TYPE_READY_TO_TALK, true));
                    break;
                case TALK02_POS1:
                case TALK02_POS2:
                    this.InTalkingPos = true;
                    this.DispatchEvent(new Event(EVENT_TYPE_READY_TO_TALK, true));
                    break;
                case ACTION04:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK02_POS2);
                    this.InTalkingPos = true;
                    this.DispatchEvent(new Event(EVENT_TYPE_READY_TO_TALK, true));
                    break;
            }
            AddDynamicsCounter();
        } else {
            Event e = new Event(EVENT_TYPE_READY_TO_TALK, true);
            this.DispatchEvent(e);

        }
    }

    /// <summary>
    /// Both TALK01 poses leave through TRANS_POS1_IDLE, whose end event starts IDLE; a TALK02 or
    /// action clip keeps playing.
    /// </summary>
    public override void StopTalk() {
        this.InTalkingPos = false;
        if (this.ActAnimationHandler.GetCurrentPlayingAnim() == TALK01_POS1 || this.ActAnimationHandler.GetCurrentPlayingAnim() == TALK01_POS2) {
            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_IDLE);
        }
        RemoveDynamicsCounter();
    }

    /// <summary>
    /// Each transition is chosen by the target alone, so "default" plays TRANS_POS2_POS1 even while
    /// TALK01_POS1 is current.
    /// </summary>
    public override void StartTransFor(string gPos) {
        switch (gPos) {
            case TALKPOSE_NERVOUS:
                PlayTalkPose(TRANS_POS2_POS1, TALK01_POS1);
                break;
            case TALKPOSE_DEFENSIVE:
                PlayTalkPose(TRANS_POS1_POS2, TALK01_POS2);
                break;
        }
    }

    /// <summary>
    /// Only the four TALK01 transitions have follow-ups. IDLE is requested through
    /// PlayAnimationWithGivenKey, and the poses go directly through the handler.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
        switch (e.AnimName) {
            case TRANS_IDLE_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            case TRANS_POS1_IDLE:
                this.PlayAnimationWithGivenKey(IDLE);
                break;
            case TRANS_POS1_POS2:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2);
                break;
            case TRANS_POS2_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Subtracts a fixed offset. The two-argument Vector3 constructor sets z to 0, so only x and y
    /// change. For example, a base position of (500, 200, 5) becomes (116, 1581, 5).
    /// </summary>
    public override UnityEngine.Vector3 GetCurrentPosition() {
        var vec = base.GetCurrentPosition();
        return vec - new UnityEngine.Vector3(384, -1381);
    }
}
