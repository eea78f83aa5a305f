/*
 * Configures a character with two general animations and several mouth and eye animations, all
 * keyed by the constants below. When its entry animation ends, it moves straight into its talk
 * animation. Awake calls Setup, which registers every animation before it connects
 * RcvAnimationHandlerEvent to the handler's "animHandlerAnimREnd" event. Talking has no transition
 * into a pose. StartTalk dispatches the ready-to-talk event at once and adds the dynamics counter,
 * and StopTalk and OnDestroy remove it again.
 */
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS80Emil : CharacterObject
{
    public LS80Emil()
    {

    }

    void Awake()
    {
        Setup();
    }

    void OnDestroy()
    {
        // The counter is removed here as well, so a counter added by StartTalk does not outlive
        // the object when StopTalk was never called.
        RemoveDynamicsCounter();
    }

    public void Setup()
    {
        // Registration comes first because the listener added below reacts to animation names from
        // this same table.
        SetupAnimations();

        this.objectID = "ACT_75.20";

        this.ActScale = 1.0f;

        // Each animHandlerAnimREnd event reaches RcvAnimationHandlerEvent carrying the AnimName it
        // reports.
        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        //General Animations
        ActAnimationHandler.AddGeneralAnimationInfo(ENTER, ENTER, false, string.Empty);
        // ENTER and TALK use their key as the clip name too. ENTER gets false because
        // RcvAnimationHandlerEvent follows it up; TALK, the state it settles in, gets true.
        ActAnimationHandler.AddGeneralAnimationInfo(TALK, TALK, true, string.Empty);

        //Character Animations
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_NEUTRAL_CLOSED, "mouth_neutral_closed", false, string.Empty);
        // Each mouth expression has a closed and a talking variant, and only the talking ones are
        // registered with true.
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_NEUTRAL_TALK, "mouth_neutral_talk", true, string.Empty);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SMILE_CLOSED, "mouth_smile_closed", false, string.Empty);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SMILE_TALK, "mouth_smile_talk", true, string.Empty);

        // Eye entries come in open/blink pairs for neutral and angry in three directions, plus one
        // shock pair, and all are registered with false.
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_DOWN_OPEN, "eyes_neutral_down_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_DOWN_BLINK, "eyes_neutral_down_blink", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_UP_OPEN, "eyes_neutral_up_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_UP_BLINK, "eyes_neutral_up_blink", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_SIDE_OPEN, "eyes_neutral_side_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NEUTRAL_SIDE_BLINK, "eyes_neutral_side_blink", false, string.Empty);

        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_DOWN_OPEN, "eyes_angry_down_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_DOWN_BLINK, "eyes_angry_down_blink", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_UP_OPEN, "eyes_angry_up_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_UP_BLINK, "eyes_angry_up_blink", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_SIDE_OPEN, "eyes_angry_side_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_ANGRY_SIDE_BLINK, "eyes_angry_side_blink", false, string.Empty);

        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_OPEN, "eyes_shock_open", false, string.Empty);
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_BLINK, "eyes_shock_blink", false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // Only the end of ENTER is acted on: TALK follows it, so no outside call is needed to
        // start talking. The default branch ignores the end of any other animation.
        switch (e.AnimName)
        {
            case ENTER:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK, false, false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// These keys are read both by the registrations in SetupAnimations and by the switch above, so
    /// a changed value stays consistent between them.
    /// </summary>
    public const string ENTER = "ANI_80.300";
    public const string TALK = "ANI_80.310";

    public const string MOUTH_NEUTRAL_CLOSED = "default_closed";
    public const string MOUTH_NEUTRAL_TALK = "default_talk";
    public const string MOUTH_SMILE_CLOSED = "smile_closed";
    public const string MOUTH_SMILE_TALK = "smile_talk";

    public const string EYES_NEUTRAL_UP_OPEN = "neutral_up_open";
    public const string EYES_NEUTRAL_UP_BLINK = "neutral_up_blink";
    public const string EYES_NEUTRAL_DOWN_OPEN = "default_open";
    public const string EYES_NEUTRAL_DOWN_BLINK = "default_blink";
    public const string EYES_NEUTRAL_SIDE_OPEN = "neutral_side_open";
    public const string EYES_NEUTRAL_SIDE_BLINK = "neutral_side_blink";

    public const string EYES_ANGRY_DOWN_OPEN = "angry_down_open";
    public const string EYES_ANGRY_DOWN_BLINK = "angry_down_blink";
    public const string EYES_ANGRY_UP_OPEN = "angry_up_open";
    public const string EYES_ANGRY_UP_BLINK = "angy_up_blink";
    public const string EYES_ANGRY_SIDE_OPEN = "angry_side_open";
    public const string EYES_ANGRY_SIDE_BLINK = "angry_side_blink";

    public const string EYES_SHOCK_OPEN = "angry_shock_open";
    public const string EYES_SHOCK_BLINK = "angy_shock_blink";

    public override void StartTalk()
    {
        // Readiness is reported at once with true and a null payload, because no talk-pose
        // transition has to finish first.
        Event re = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
        DispatchEvent(re);

        AddDynamicsCounter();
    }

    public override void StopTalk()
    {
        // Clears InTalkingPos and removes the counter but leaves the current animation playing.
        InTalkingPos = false;
        RemoveDynamicsCounter();
    }
}
