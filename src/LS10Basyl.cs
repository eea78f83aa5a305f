/*
 * Registers the animation set for the actor with object ID "ACT_10.60" and chains each one-shot
 * special animation back to an idle. Awake calls Setup, which registers every key with the
 * animation handler and then subscribes to its "animHandlerAnimREnd" event.
 * RcvAnimationHandlerEvent then chooses the idle to play from the animation name the event
 * reports. Five idle keys and twelve special keys are defined, and every special has a follow-up
 * idle.
 */
using Rewired;
using RaltaVan;
using UnityEngine.SceneManagement;
using DG.Tweening;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using UnityEngine;

public class LS10Basyl : CharacterObject
{
    /// <summary>
    /// Idle keys, registered with true as the third argument of AddGeneralAnimationInfo; the
    /// special keys below are registered with false.
    /// </summary>
    public const string IDLE_START = "ANI_10.220";
    public const string IDLE_VINE = "ANI_10.230";
    public const string IDLE_ANTS = "ANI_10.240";
    public const string IDLE_GONE = "ANI_10.250";
    public const string IDLE_DEPETRIFIED = "ANI_10.260";
    /// <summary>
    /// The SPECIAL numbers do not follow the key order (SPECIAL01 is .290, SPECIAL02 is .270), so
    /// match on the constant, not on the digits.
    /// </summary>
    public const string SPECIAL01 = "ANI_10.290";
    public const string SPECIAL02 = "ANI_10.270";
    public const string SPECIAL03 = "ANI_10.280";
    public const string SPECIAL04 = "ANI_10.300";
    public const string SPECIAL05 = "ANI_10.580";
    public const string SPECIAL06 = "ANI_10.590";
    public const string SPECIAL07 = "ANI_10.600A";
    public const string SPECIAL08 = "ANI_10.610";
    public const string SPECIAL09 = "ANI_10.540";
    public const string SPECIAL10 = "ANI_10.550";
    public const string SPECIAL11 = "ANI_10.560";
    public const string SPECIAL12 = "ANI_10.570";
    
    
    /// <summary>
    /// Setup runs in Awake so that the keys and the end listener are in place before any Start
    /// method in the scene can ask this actor to play.
    /// </summary>
    private void Awake()
    {
        Setup();
    }

    /// <summary>
    /// Public, so it can also be called outside Awake; each call registers the keys and adds the
    /// listener again.
    /// </summary>
    public void Setup()
    {
        SetupAnimations();
        objectID = "ACT_10.60";
        DefaultBubblePos = 2;
        ActScale = 1f;
        ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    /// <summary>
    /// Maps each key to a clip name; the fourth argument is empty except for SPECIAL05 and
    /// SPECIAL08, which pass an "SFX_" key.
    /// </summary>
    public void SetupAnimations()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_START, "Ants_Idle01_AllCovered_ANI_10.220", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_VINE, "Ants_Idle02_VineIsDown_ANI_10.230", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_ANTS, "Ants_Idle03_AntsOnHead_ANI_10.240", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_GONE, "Ants_Idle04_AntsGone_ANI_10.250", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE_DEPETRIFIED, "Ants_Idle05_RobertGone_ANI_10.260", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01, "Ants_Special01_AntsAtHome_ANI_10.290", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02, "Ants_Special02_VineFalls_ANI_10.270", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03, "Ants_Special03_EatVinesFromHead_ANI_10.280", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, "Ants_Special04_AntsEatRobertVines_ANI_10.300", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, "laser_red_ground_ANI_10.580", false, "SFX_ANI_10.540");
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL06, "laser_red_robert_ANI_10.590", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL07, "laser_red_farn_ANI_10.600A", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL08, "laser_red_distance_ANI_10.610", false, "SFX_ANI_10.570");
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL09, "laser_blue_ground_ANI_10.540", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL10, "laser_blue_robert_ANI_10.550", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL11, "laser_blue_farn_ANI_10.560", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL12, "laser_blue_distance_ANI_10.570", false, string.Empty);
    }

    /// <summary>
    /// Switches on e.AnimName and plays an idle with followUp true; an ended idle or any other name
    /// matches no case, so nothing plays. Example: when SPECIAL03 (ANI_10.280) ends, IDLE_ANTS
    /// (ANI_10.240) starts.
    /// </summary>
    public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e)
    {
        switch (e.AnimName)
        {
            case SPECIAL01:
                PlayAnimationWithGivenKey(IDLE_START, true);
                break;
            case SPECIAL02:
                PlayAnimationWithGivenKey(IDLE_VINE, true);
                break;
            case SPECIAL03:
                PlayAnimationWithGivenKey(IDLE_ANTS, true);
                break;
            // SPECIAL04, 05, 06 and 09 all end in IDLE_GONE, while SPECIAL07, 08, 10, 11 and 12
            // end in IDLE_DEPETRIFIED.
            case SPECIAL04:
                PlayAnimationWithGivenKey(IDLE_GONE, true);
                break;
            case SPECIAL05:
                PlayAnimationWithGivenKey(IDLE_GONE, true);
                break;
            case SPECIAL06:
                PlayAnimationWithGivenKey(IDLE_GONE, true);
                break;
            case SPECIAL07:
                PlayAnimationWithGivenKey(IDLE_DEPETRIFIED, true);
                break;
            case SPECIAL08:
                PlayAnimationWithGivenKey(IDLE_DEPETRIFIED, true);
                break;
            case SPECIAL09:
                PlayAnimationWithGivenKey(IDLE_GONE, true);
                break;
            case SPECIAL10:
                PlayAnimationWithGivenKey(IDLE_DEPETRIFIED, true);
                break;
            case SPECIAL11:
                PlayAnimationWithGivenKey(IDLE_DEPETRIFIED, true);
                break;
            case SPECIAL12:
                PlayAnimationWithGivenKey(IDLE_DEPETRIFIED, true);
                break;
        }
    }
    
}
