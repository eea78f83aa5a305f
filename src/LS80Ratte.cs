/*
 * Drives a prop with two steady idles and two one-shot specials. When a special ends, the prop
 * rests in the idle that belongs to it. Setup registers the animations and then listens for the
 * handler's end event.
 */
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS80Ratte : CharacterObject
{
    public LS80Ratte()
    {

    }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();

        this.objectID = "ACT_80.30";

        this.DefaultBubblePos = 2;

        this.ActScale = 1.0f;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE01, "Soup_Empty_ANI_80.160", true, string.Empty);
        // IDLE02 uses its key as the clip name, while the other entries map to separately named
        // clips.
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE02, IDLE02, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "soup_rat_jump_nokeys_ANI_80.180", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "soup_rat_jump_withkeys_ANI_80.190", false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // SPECIAL01 returns to IDLE01, while SPECIAL02 moves on to IDLE02, so which special played
        // decides the idle the prop keeps afterwards.
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE01, true);
                break;

            case SPECIAL02:
                PlayAnimationWithGivenKey(IDLE02, true);
                break;

            default:
                break;
        }
    }

    public const string IDLE01 = "ANI_80.160";
    public const string IDLE02 = "ANI_80.170";
    public const string SPECIAL01 = "ANI_80.180";
    public const string SPECIAL02 = "ANI_80.190";
	
}
