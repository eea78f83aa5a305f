/*
 * Drives a prop with four steady idle animations and four one-shot specials. When a special ends,
 * the prop settles into a matching idle. Setup registers the animations and then listens for
 * "animHandlerAnimREnd", and RcvAnimationHandlerEvent maps each finished special to its follow-up
 * idle. The clip names passed at registration differ from the keys, and only the keys are used to
 * play or match animations.
 */
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS80Klo : CharacterObject
{
    public LS80Klo()
    {

    }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();

        this.objectID = "ACT_80.15";

        this.ActScale = 1.0f;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        // Idles are registered with true and specials with false; the specials are the entries
        // RcvAnimationHandlerEvent chains from.
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "Idle01_normal_ANI_80.20", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, "Idle02_normal_w_cushion_ANI_80.65", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE03, "Idle03_half_w_cushion_ANI_80.70", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE04, "Idle04_full_w_cushion_ANI_80.80", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Special02_flush_normal_to_half_w_cushion_Idle02-03 ANI_80.9", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Special04_flusing_half_to_full_w_cushion_Idle03_Idle04_ANI_80.100", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, "Special03_take_out_cushion_half_flush_ANI_80.120", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, "Special05_take_out_cushion_full_flush_ANI_80.100", false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // For example, the end of SPECIAL01 plays IDLE03, and SPECIAL03 and SPECIAL04 both return
        // to IDLE01. The end of an idle falls to the default branch and changes nothing.
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE03, true);
                break;

            case SPECIAL02:
                PlayAnimationWithGivenKey(IDLE04, true);
                break;

            case SPECIAL03:
                PlayAnimationWithGivenKey(IDLE01, true);
                break;

            case SPECIAL04:
                PlayAnimationWithGivenKey(IDLE01, true);
                break;

            default:
                break;
        }
    }

    public const string IDLE01 = "ANI_80.62";
    public const string IDLE02 = "ANI_80.65";
    public const string IDLE03 = "ANI_80.70";
    public const string IDLE04 = "ANI_80.80";
    public const string SPECIAL01 = "ANI_80.90";
    public const string SPECIAL02 = "ANI_80.100";
    public const string SPECIAL03 = "ANI_80.120";
    public const string SPECIAL04 = "ANI_80.130";
}
