/*
 * Drives a cell door whose animation handler holds a closed state, an opening action that ends in
 * an open state, and eight one-shot knocks in four colours, each done by hand or by needle. Setup
 * registers the animations and then listens for the handler's end event. When the opening action
 * ends, the door stays open; when any knock ends, it returns to its closed animation.
 */
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;

public class LS90CellDoorAndLaura : CharacterObject
{
    public LS90CellDoorAndLaura()
    {

    }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        SetupAnimations();

        this.objectID = "ACT_90.10";

        this.ActScale = 1.0f;
		
		this.dynCounterMax = 4.0f;

        this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        // The keys double as clip names. Only DOOR_CLOSED and DOOR_OPEN are registered with true,
        // and RcvAnimationHandlerEvent chains from every other entry.
        ActAnimationHandler.AddGeneralAnimationInfo(DOOR_CLOSED, DOOR_CLOSED, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(DOOR_ACTION, DOOR_ACTION, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(DOOR_OPEN, DOOR_OPEN, true, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_HAND_GREY, KNOCK_HAND_GREY, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_NEEDLE_GREY, KNOCK_NEEDLE_GREY, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_HAND_RED, KNOCK_HAND_RED, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_NEEDLE_RED, KNOCK_NEEDLE_RED, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_HAND_YELLOW, KNOCK_HAND_YELLOW, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_NEEDLE_YELLOW, KNOCK_NEEDLE_YELLOW, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_HAND_PURPLE, KNOCK_HAND_PURPLE, false, string.Empty);
		ActAnimationHandler.AddGeneralAnimationInfo(KNOCK_NEEDLE_PURPLE, KNOCK_NEEDLE_PURPLE, false, string.Empty);
    }

    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // DOOR_ACTION moves the door to DOOR_OPEN, and all eight knocks share one branch back to
        // DOOR_CLOSED. A knock therefore always leaves the door showing closed, whatever it showed
        // before.
        switch (e.AnimName)
        {
            case DOOR_ACTION:
                PlayAnimationWithGivenKey(DOOR_OPEN, true);
                break;
			case KNOCK_HAND_GREY:
			case KNOCK_HAND_PURPLE:
			case KNOCK_HAND_RED:
			case KNOCK_HAND_YELLOW:
			case KNOCK_NEEDLE_GREY:
			case KNOCK_NEEDLE_PURPLE:
			case KNOCK_NEEDLE_RED:
			case KNOCK_NEEDLE_YELLOW:
				PlayAnimationWithGivenKey(DOOR_CLOSED, true);
				break;
            default:
                break;
        }
    }

    public const string DOOR_CLOSED = "ANI_90.10";
    public const string DOOR_ACTION = "ANI_90.20";
    public const string DOOR_OPEN = "ANI_90.25";
	
	/// <summary>
	/// A new knock key must be added to both SetupAnimations and the shared case list above, or the
	/// door stays on the knock's last frame state instead of returning to closed.
	/// </summary>
	public const string KNOCK_HAND_GREY = "ANI_90.500";
	public const string KNOCK_NEEDLE_GREY = "ANI_90.540";
	public const string KNOCK_HAND_RED = "ANI_90.520";
	public const string KNOCK_NEEDLE_RED = "ANI_90.560";
	public const string KNOCK_HAND_YELLOW = "ANI_90.530";
	public const string KNOCK_NEEDLE_YELLOW = "ANI_90.570";
	public const string KNOCK_HAND_PURPLE = "ANI_90.510"; 
	public const string KNOCK_NEEDLE_PURPLE = "ANI_90.550";
}
