/*
 * Drives a prop with one steady idle and one one-shot special. Setup registers both and listens
 * for the handler's end event, and when the special ends, the prop goes back to its idle.
 */
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS80Spuelung : CharacterObject
{
    public LS80Spuelung()
    {

    }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();

        this.objectID = "ACT_80.20";

        this.DefaultBubblePos = 2;

        this.ActScale = 1.0f;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE, "Idle01 ANI_80.140", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Special01 Pulled and dangles ANI_80.150_NEW", false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // Only the end of SPECIAL01 is acted on, by replaying IDLE; the end of any other animation
        // is ignored.
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE, true);
                break;

            default:
                break;
        }
    }

    public const string IDLE = "ANI_80.140";
    public const string SPECIAL01 = "ANI_80.150";
}
