/*
 * Drives one character's clips as a small state machine over the animation handler. Setup
 * registers every general, mouth and eye clip under a key and subscribes RcvAnimationHandlerEvent
 * to the handler's "animHandlerAnimREnd" event. StartTalk, StartTransFor and StopTalk choose a
 * clip from the key that is currently playing, and when a transition or special clip ends,
 * RcvAnimationHandlerEvent starts the clip that follows it. The IsSmellingHappy flag is set when
 * SPECIAL02 is requested through PlayAnimationWithGivenKey, and it decides which idle StopTalk
 * falls back to. DynamicsCounter is added on StartTalk and removed on StopTalk or on destroy, and
 * it triggers eye blinks.
 */
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS110Herrklein : CharacterObject {

    public const string IDLE01 = "ANI_110.80";
    public const string IDLE02 = "ANI_110.85";
    public const string SPECIAL01 = "ANI_110.90";
    public const string SPECIAL02 = "ANI_110.95";
    /// <summary>
    /// The value "crying" is also the value of TALKPOSE_CRYING. The two are compared in different
    /// switches, RcvAnimationHandlerEvent for clip ends and StartTransFor for pose names, so they
    /// do not collide.
    /// </summary>
    public const string SPECIAL03 = "crying";
    public const string SPECIAL04 = "sniffing";
    public const string SPECIAL05 = "ANI_110.110";
    public const string TALK01_POS1 = "talk01_pos1";
    public const string TALK01_POS2 = "talk01_pos2";
    public const string TALK01_POS3 = "talk01_pos3";
    public const string TALK01_POS4 = "talk01_pos4";
    public const string TRANS_TALK01_POS1_POS2 = "trans_talk01_pos1_pos2";
    public const string TRANS_TALK01_POS2_POS1 = "trans_talk01_pos2_pos1";
    public const string TRANS_TALK01_POS1_POS3 = "trans_talk01_pos1_pos3";
    public const string TRANS_TALK01_POS3_POS1 = "trans_talk01_pos3_pos1";
    public const string TRANS_TALK01_POS1_POS4 = "trans_talk01_pos1_pos4";
    public const string TRANS_TALK01_POS4_POS1 = "trans_talk01_pos4_pos1";
    /// <summary>
    /// Despite the POS3 in the key, SetupAnimations registers this pair against the talk02 clip
    /// names.
    /// </summary>
    public const string TRANS_TALK01_POS3_IDLE02 = "trans_talk01_pos3_idle02";
    public const string TRANS_IDLE02_TALK01_POS3 = "trans_idle02_talk01_pos3";

    public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
    public const string MOUTH_TALK_NEUTRAL = "default_talk";
    public const string MOUTH_CLOSED_HAPPY = "happy_closed";
    public const string MOUTH_TALK_HAPPY = "happy_talk";
    public const string MOUTH_CLOSED_SAD = "sad_closed";
    public const string MOUTH_TALK_SAD = "sad_talk";
    public const string MOUTH_CLOSED_NEUTRALSHUT = "neutralshut_closed";
    public const string MOUTH_TALK_NEUTRALSHUT = "neutralshut_talk";

    public const string EYES_OPEN_NEUTRAL = "default_open";
    public const string EYES_BLINK_NEUTRAL = "default_blink";
    public const string EYES_OPEN_HAPPY = "happy_open";
    public const string EYES_BLINK_HAPPY = "happy_blink";
    public const string EYES_OPEN_SAD = "sad_open";
    public const string EYES_BLINK_SAD = "sad_blink";

    /// <summary>
    /// These are the pose names StartTransFor accepts; any other string sends the character back
    /// towards TALK01_POS1.
    /// </summary>
    public const string TALKPOSE_EXCITED = "excited";
    public const string TALKPOSE_CRYING = "crying";
    public const string TALKPOSE_HAPPY = "happy";

    /// <summary>
    /// Set by PlayAnimationWithGivenKey when SPECIAL02 is requested. Nothing in this class clears
    /// it, so once it is true, StopTalk's fallback keeps choosing IDLE02 over IDLE01.
    /// </summary>
    private bool IsSmellingHappy = false;

    private void Awake() {
        this.Setup();
    }

    /// <summary>
    /// Stops the blink counter started by StartTalk in case the object is destroyed without
    /// StopTalk running.
    /// </summary>
    private void OnDestroy() {
        RemoveDynamicsCounter();
    }

    public void Setup() {
        SetupAnimations();
        this.objectID = "CH_180";
        this.rootBoneName = "Herrklein_root";
        this.BubbleAnchorPointR = new UnityEngine.Vector2(10, 300);
        this.DefaultBubblePos = 1;
        this.ActScale = 1;
        // Blink interval for DynamicsCounter: once dynCounter reaches 4, the eyes blink and the
        // count restarts.
        this.dynCounterMax = 4;

        // Clip-end notifications from this event drive every follow-up chain in
        // RcvAnimationHandlerEvent. Without this listener, transitions would finish without their
        // target pose starting.
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);

    }

    /// <summary>
    /// Maps each key constant to a clip name. Among the general clips, the boolean is true only for
    /// the two idles; among the mouth clips, it is true only for the talk keys; it is false for
    /// every eye clip.
    /// </summary>
    public void SetupAnimations() {
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "Herrklein_idle01", true);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "Herrklein_idle02", true);

        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Herrklein_idle01_special01", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Herrklein_idle01_special02", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, "Herrklein_talk01_pos1_special03", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, "Herrklein_talk01_pos4_special04", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, "Herrklein_talk02_special05", false, "SFX_ANI_110.110A");

        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, "Herrklein_talk01_pos1", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2, "Herrklein_talk01_pos2", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS3, "Herrklein_talk01_pos3", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS4, "Herrklein_talk01_pos4", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_POS2, "Herrklein_trans_talk01_pos1_pos2", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS2_POS1, "Herrklein_trans_talk01_pos2_pos1", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_POS3, "Herrklein_trans_talk01_pos1_pos3", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS3_POS1, "Herrklein_trans_talk01_pos3_pos1", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS1_POS4, "Herrklein_trans_talk01_pos1_pos4", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS4_POS1, "Herrklein_trans_talk01_pos4_pos1", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK01_POS3_IDLE02, "Herrklein_trans_talk02_idle02", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE02_TALK01_POS3, "Herrklein_trans_idle02_talk02", false);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_NEUTRAL, "Herrklein_mouth_neutral_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_NEUTRAL, "Herrklein_mouth_neutral_talk", true);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "Herrklein_mouth_happy2_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "Herrklein_mouth_happy_talk", true);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SAD, "Herrklein_mouth_sad_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SAD, "Herrklein_mouth_sad_talk", true);

        // Both NEUTRALSHUT keys resolve to the same clip as MOUTH_CLOSED_NEUTRAL; the talk key
        // differs only by its boolean.
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_NEUTRALSHUT, "Herrklein_mouth_neutral_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_NEUTRALSHUT, "Herrklein_mouth_neutral_closed", true);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_NEUTRAL, "Herrklein_eyes_neutral_open", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_NEUTRAL, "Herrklein_eyes_neutral_blink", false);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_HAPPY, "Herrklein_eyes_happy_open", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_HAPPY, "Herrklein_eyes_happy_blink", false);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_SAD, "Herrklein_eyes_sad_open", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_SAD, "Herrklein_eyes_sad_blink", false);
    }

    /// <summary>
    /// Records SPECIAL02 before delegating, so callers must use this method rather than
    /// ActAnimationHandler.PlayAnimationWithKey for the flag to be set. RcvAnimationHandlerEvent
    /// routes its idle and special follow-ups through here for that reason.
    /// </summary>
    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true) {
        if (gKey == SPECIAL02) {
            IsSmellingHappy = true;
        }
        base.PlayAnimationWithGivenKey(gKey, followUp);
    }

    /// <summary>
    /// Each transition chosen here starts from TALK01_POS1, whatever pose is current, and
    /// RcvAnimationHandlerEvent plays the target pose when it ends. For example, "happy" plays
    /// TRANS_TALK01_POS1_POS3, and that clip's end event starts TALK01_POS3.
    /// </summary>
    public override void StartTransFor(string gPos) {

        switch (gPos) {
            case TALKPOSE_EXCITED:
                PlayTalkPose(TRANS_TALK01_POS1_POS4, TALK01_POS4);
                break;
            case TALKPOSE_CRYING:
                PlayTalkPose(TRANS_TALK01_POS1_POS2, TALK01_POS2);
                break;
            case TALKPOSE_HAPPY:
                PlayTalkPose(TRANS_TALK01_POS1_POS3, TALK01_POS3);
                break;
            default:
                // Unknown pose names, including null, land here.
                ReturnToTalkPose1();
                break;
        }
    }

    /// <summary>
    /// Only POS2, POS3 and POS4 have a way back. If POS1 or any other clip is playing, nothing is
    /// started. The chosen transition's end event then plays TALK01_POS1.
    /// </summary>
    private void ReturnToTalkPose1() {
        switch (this.ActAnimationHandler.GetCurrentPlayingAnim()) {
            case TALK01_POS2:
                this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS2_POS1);
                break;
            case TALK01_POS3:
                this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS3_POS1);
                break;
            case TALK01_POS4:
                this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS4_POS1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// There are three outcomes when not yet in talking position. From IDLE01, the talk pose starts
    /// at once and readiness is dispatched immediately. From IDLE02, a transition plays and
    /// ReadyToTalk is attached to wait for its end. From any other clip, nothing plays and nothing
    /// is dispatched here. When already in talking position, readiness is dispatched again without
    /// changing the clip.
    /// </summary>
    public override void StartTalk() {
        if (!this.InTalkingPos) {
            if (this.ActAnimationHandler.GetCurrentPlayingAnim() == IDLE01) {
                this.InTalkingPos = true;
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);

                Event e = new Event(EVENT_TYPE_READY_TO_TALK, true);
                this.DispatchEvent(e);
            } else if (this.ActAnimationHandler.GetCurrentPlayingAnim() == IDLE02) {
                this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE02_TALK01_POS3);
                // InTalkingPos is not set in this branch. The transition's end event reaches both
                // ReadyToTalk and RcvAnimationHandlerEvent, and the latter plays TALK01_POS3.
                this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
            }
            // The blink counter starts on both paths and also when no clip was changed.
            AddDynamicsCounter();
        } else {
            Event e = new Event(EVENT_TYPE_READY_TO_TALK, true);
            this.DispatchEvent(e);

        }
    }

    /// <summary>
    /// The counter is removed and the flag cleared first. TALK01_POS1 then returns directly to
    /// IDLE01, and TALK01_POS3 plays its transition, whose end event starts IDLE02. Any other clip,
    /// such as POS2, POS4 or a special, falls back to IDLE02 if IsSmellingHappy is set, otherwise
    /// to IDLE01.
    /// </summary>
    public override void StopTalk() {
        RemoveDynamicsCounter();
        this.InTalkingPos = false;
        if (this.ActAnimationHandler.GetCurrentPlayingAnim() == TALK01_POS1) {
            this.PlayAnimationWithGivenKey(IDLE01);
        } else if (this.ActAnimationHandler.GetCurrentPlayingAnim() == TALK01_POS3) {
            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK01_POS3_IDLE02);
        } else {
            if (IsSmellingHappy) {
                this.PlayAnimationWithGivenKey(IDLE02);
                
            } else {
                this.PlayAnimationWithGivenKey(IDLE01);
            }
        }
    }

    /// <summary>
    /// Follow-up table keyed on the clip that just ended: transitions lead to their target pose,
    /// and specials return to the idle or talk pose they belong to. Clips with no entry, such as
    /// the idles and the talk poses, start nothing here.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
        switch (e.AnimName) {
            case TRANS_TALK01_POS1_POS2:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2);
                break;
            case TRANS_TALK01_POS2_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            case TRANS_TALK01_POS1_POS3:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS3);
                break;
            case TRANS_TALK01_POS3_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            case TRANS_TALK01_POS1_POS4:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS4);
                break;
            case TRANS_TALK01_POS4_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            // Idle and talk follow-ups go through PlayAnimationWithGivenKey, so its SPECIAL02
            // check still applies; pose targets go straight to the handler.
            case SPECIAL01:
                this.PlayAnimationWithGivenKey(IDLE01);
                break;
            case SPECIAL02:
                this.PlayAnimationWithGivenKey(IDLE02);
                break;
            case SPECIAL03:
                this.PlayAnimationWithGivenKey(TALK01_POS1);
                break;
            case SPECIAL04:
                this.PlayAnimationWithGivenKey(TALK01_POS4);
                break;
            case TRANS_IDLE02_TALK01_POS3:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS3);
                break;
            case SPECIAL05:
                this.PlayAnimationWithGivenKey(IDLE02);
                break;
            case TRANS_TALK01_POS3_IDLE02:
                this.PlayAnimationWithGivenKey(IDLE02);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the base step first. Once dynCounter has reached dynCounterMax (4 from Setup), the eyes
    /// blink and the count restarts at 0. The &gt;= also catches a count that went past the limit.
    /// </summary>
    public override void DynamicsCounter(EnterFrameEvent e) {
        base.DynamicsCounter(e);

        if (dynCounter >= dynCounterMax) {
            this.ActAnimationHandler.BlinkWithEyes();
            dynCounter = 0;
        }
    }
}
