/*
 * Controls a character whose idle and exit from talk depend on a bonbonLost flag. Setup registers
 * the clips and subscribes RcvAnimationHandlerEvent to clip ends; that handler alternates IDLE01
 * and IDLE02 and leads transitions into the talk pose or back to an idle. StartTalk picks an entry
 * transition or a paired clip from what is playing, and StopTalk picks the exit transition by the
 * flag. The flag is set by requesting SPECIAL01 or IDLE03, by StartTalk from IDLE03, and when
 * SPECIAL01 ends; nothing in this class resets it.
 */
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS110Kontrolleur : CharacterObject {

    public const string IDLE01 = "ANI_110.192";
    public const string IDLE02 = "ANI_110.190";
    public const string IDLE03 = "ANI_110.195";
    public const string SPECIAL01 = "ANI_110.197";
    public const string TALK01_POS1 = "talk01_pos1";
    public const string TRANS_IDLE01_POS1 = "trans_idle01_talk01_pos1";
    public const string TRANS_POS1_IDLE01 = "trans_talk01_pos1_idle01";
    public const string TRANS_IDLE03_POS1 = "trans_idle03_talk01_pos1";
    public const string TRANS_POS1_IDLE03 = "trans_talk01_pos1_idle03";

    public const string EYES_OPEN_NEUTRAL = "default_open";
    public const string EYES_BLINK_NEUTRAL = "default_blink";

    public const string EYES_OPEN_SAD = "sad_open";
    public const string EYES_BLINK_SAD = "sad_blink";

    public const string EYES_OPEN_MAD = "mad_open";
    public const string EYES_BLINK_MAD = "mad_blink";

    public const string MOUTH_CLOSED_HAPPY = "default_closed";
    public const string MOUTH_TALK_HAPPY = "default_talk";
    public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
    public const string MOUTH_TALK_SERIOUS = "serious_talk";
    public const string ANI_110_230 = "ANI_110.230";
    public const string ANI_110_235 = "ANI_110.235";
    public const string ANI_110_240 = "ANI_110.240";
    public const string ANI_110_250 = "ANI_110.250";
    public const string ANI_110_260 = "ANI_110.260";
    public const string ANI_110_265 = "ANI_110.265";

    /// <summary>
    /// False by default. Once it is true, leaving TALK01_POS1 returns to IDLE03 instead of IDLE01.
    /// </summary>
    private bool bonbonLost;

    private void Awake() {
        this.Setup();
    }

    private void OnDestroy() {
        RemoveDynamicsCounter();
    }

    public void Setup() {
        SetupAnimations();
        this.objectID = "CH_160";
        this.rootBoneName = "guard_root";
        this.DefaultBubblePos = 2;
        this.BubbleAnchorPointL = new UnityEngine.Vector2(-100, -300);
        this.ActScale = 1;
        this.dynCounterMax = 4;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.RcvAnimationHandlerEvent);

    }

    public void SetupAnimations() {
        // IDLE01 and IDLE02 are registered with false and are restarted by
        // RcvAnimationHandlerEvent, each starting the other when it ends; IDLE03 is the only
        // general clip registered with true.
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "guard_LS110_idle01_rumstehen_mit_bonbon_ANI_110.192", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "guard_LS110_idle02_bonbon_schnippen_ANI_110.190", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, "guard_LS110_idle03_rumstehen_ohne_bonbon_ANI_110.195", true);
        this.ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "guard_LS110_action01_bonbonklau", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, "guard_LS110_talk", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE01_POS1, "guard_LS110_trans_idle01_talk", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_IDLE01, "guard_LS110_trans_talk_idle01", false);

        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE03_POS1, "guard_LS110_trans_ilde03_talk", false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_IDLE03, "guard_LS110_trans_talk_idle03", false);

        // These keys are registered with their own value as the clip name.
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_230, ANI_110_230, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_235, ANI_110_235, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_240, ANI_110_240, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_250, ANI_110_250, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_260, ANI_110_260, false);
        this.ActAnimationHandler.AddGeneralAnimationInfo(ANI_110_265, ANI_110_265, false);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_NEUTRAL, "guard_eyes_open_normal", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_NEUTRAL, "guard_eyes_blink_normal", false);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_SAD, "guard_eyes_open_sad", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_SAD, "guard_eyes_blink_sad", false);

        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN_MAD, "guard_eyes_open_mad", false);
        this.ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK_MAD, "guard_eyes_blink_mad", false);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "guard_talk_mouth_happy_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "guard_talk_mouth_happy", true);

        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SERIOUS, "guard_talk_mouth_serious_closed", false);
        this.ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SERIOUS, "guard_talk_mouth_serious", true);

    }

    /// <summary>
    /// Any request for SPECIAL01 or IDLE03 through this method marks the bonbon as lost before
    /// playing. Follow-ups that request IDLE03 here, as after TRANS_POS1_IDLE03, therefore keep the
    /// flag set.
    /// </summary>
    public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true) {
        switch (gKey) {
            case SPECIAL01:
                bonbonLost = true;
                break;
            case IDLE03:
                bonbonLost = true;
                break;
            default:
                break;
        }
        base.PlayAnimationWithGivenKey(gKey, followUp);
    }
    
    public override void StartTalk() {
        if (!this.InTalkingPos) {
            switch (this.ActAnimationHandler.GetCurrentPlayingAnim()) {
                case IDLE01:
                case IDLE02:
                    // IDLE01 and IDLE02 share one entry transition. Its end event reaches
                    // ReadyToTalk and, through RcvAnimationHandlerEvent, starts TALK01_POS1.
                    this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE01_POS1);
                    this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
                    break;
                case IDLE03:
                    bonbonLost = true;
                    this.ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE03_POS1);
                    this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", this.ReadyToTalk);
                    break;
                // These clips have a paired follow-up that plays at once, with readiness
                // dispatched immediately and TALK01_POS1 skipped: 230, 240 and 250 lead to 235,
                // and 260 leads to 265.
                case ANI_110_230:
                case ANI_110_240:
                case ANI_110_250:
                    this.ActAnimationHandler.PlayAnimationWithKey(ANI_110_235);
                    Event e = new Event(EVENT_TYPE_READY_TO_TALK, true);
                    this.DispatchEvent(e);
                    break;
                case ANI_110_260:
                    this.ActAnimationHandler.PlayAnimationWithKey(ANI_110_265);
                    Event e2 = new Event(EVENT_TYPE_READY_TO_TALK, true);
                    this.DispatchEvent(e2);
                    break;
                // Any other clip, including TALK01_POS1 or an entry transition still playing,
                // dispatches readiness without changing the animation.
                default:
                    Event e3 = new Event(EVENT_TYPE_READY_TO_TALK, true);
                    this.DispatchEvent(e3);
                    break;
            }
            // The blink counter starts on every path that is not yet in talking position.
            AddDynamicsCounter();
        } else {
            Event e = new Event(EVENT_TYPE_READY_TO_TALK, true);
            this.DispatchEvent(e);

        }
    }

    /// <summary>
    /// The exit depends on the playing clip. TALK01_POS1 takes the transition that matches
    /// bonbonLost. ANI_110_265 goes straight to IDLE03 through the handler, not through
    /// PlayAnimationWithGivenKey. Anything else, such as ANI_110_235, is left playing.
    /// </summary>
    public override void StopTalk() {
        this.InTalkingPos = false;
        switch (this.ActAnimationHandler.GetCurrentPlayingAnim()) {
            case TALK01_POS1:
                if (bonbonLost) {
                    this.ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_IDLE03);
                } else {
                    this.ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_IDLE01);
                }
                break;
            case ANI_110_265:
                this.ActAnimationHandler.PlayAnimationWithKey(IDLE03);
                break;
            default:
                break;
        }
        RemoveDynamicsCounter();
    }

    /// <summary>
    /// Follow-ups on clip end. The IDLE01/IDLE02 pair keeps the idle alternating until another clip
    /// replaces it: when IDLE01 ends, IDLE02 plays, and when IDLE02 ends, IDLE01 plays again.
    /// </summary>
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
        switch (e.AnimName) {
            case IDLE01:
                this.PlayAnimationWithGivenKey(IDLE02);
                break;
            case IDLE02:
                this.PlayAnimationWithGivenKey(IDLE01);
                break;
            case TRANS_IDLE01_POS1:
            case TRANS_IDLE03_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1);
                break;
            case TRANS_POS1_IDLE01:
                this.PlayAnimationWithGivenKey(IDLE01);
                break;
            case TRANS_POS1_IDLE03:
                this.PlayAnimationWithGivenKey(IDLE03);
                break;
            // After SPECIAL01, the idle switches to IDLE03, so a later StopTalk from TALK01_POS1
            // takes TRANS_POS1_IDLE03.
            case SPECIAL01:
                bonbonLost = true;
                PlayAnimationWithGivenKey(IDLE03);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With dynCounterMax 4 from Setup, the eyes blink once the count reaches 4, and the count
    /// resets to 0.
    /// </summary>
    public override void DynamicsCounter(EnterFrameEvent e) {
        base.DynamicsCounter(e);

        if (dynCounter >= dynCounterMax) {
            this.ActAnimationHandler.BlinkWithEyes();
            dynCounter = 0;
        }
    }
}
