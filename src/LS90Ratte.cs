/*
 * Animates a rat with four idle positions and specials tied to those positions. When an appear or
 * hear special ends, RcvAnimationHandlerEvent, registered in Setup, sends the rat back to the idle
 * of the same position. SPECIAL13 chains to SPECIAL01 and from there to IDLE01, while SPECIAL09 to
 * SPECIAL12 and SPECIAL14 get no follow-up from this handler.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS90Ratte : CharacterObject
{
  #region ANI defines
  /// <summary>
  /// IDLE01 to IDLE04 are the four positions. SPECIAL01 to 04 (appear), 05 to 08 (hear) and 09 to
  /// 12 (angry) each cover positions 1 to 4 in that order, going by the clip names in
  /// SetupAnimations.
  /// </summary>
  public const string IDLE01 = "ANI_90.150";
  public const string IDLE02 = "ANI_90.160";
  public const string IDLE03 = "ANI_90.170";
  public const string IDLE04 = "ANI_90.180";
  public const string SPECIAL01 = "ANI_90.310";
  public const string SPECIAL02 = "ANI_90.320";
  public const string SPECIAL03 = "ANI_90.330";
  public const string SPECIAL04 = "ANI_90.340";
  public const string SPECIAL05 = "ANI_90.460";
  public const string SPECIAL06 = "ANI_90.470";
  public const string SPECIAL07 = "ANI_90.480";
  public const string SPECIAL08 = "ANI_90.490";
  public const string SPECIAL09 = "ANI_90.462";
  public const string SPECIAL10 = "ANI_90.472";
  public const string SPECIAL11 = "ANI_90.482";
  public const string SPECIAL12 = "ANI_90.492";
  public const string SPECIAL13 = "ANI_90.390";
  public const string SPECIAL14 = "ANI_90.450";
  #endregion

  private void Awake ()
  {
    Setup ();
  }

  public void Setup ()
  {
    SetupAnimations ();
    objectID = "ACT_90.30";
    DefaultBubblePos = 2;
    ActScale = 1f;
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, "Idle Pos_1_ANI_90.150", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, "Idle Pos_2_ANI_90.160", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE03, "Idle Pos_3_ANI_90.170", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE04, "Idle Pos_4_ANI_90.180", true);
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL01, "RatSpecial01_Pos1_appear_ANI_90.310");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL02, "RatSpecial01_Pos2_appear_ANI_90.320");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL03, "RatSpecial01_Pos3_appear_ANI_90.330");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL04, "RatSpecial01_Pos4_appear_ANI_90.340");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL05, "Special03_Pos_1_hear_ANI_90.460");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL06, "Special03_Pos_2_hear_ANI_90.470");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL07, "Special03_Pos_3_hear_ANI_90.480");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL08, "Special03_Pos_4_hear_ANI_90.490");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL09, "Special04_Pos_1_angry_ANI_90.462");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL10, "Special04_pos_2_angry_ANI_90.472");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL11, "Special04_Pos_3_angry_ANI_90.482");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL12, "Special04_Pos_4_angry_ANI_90.492");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL13, "Special05_pick_up_ANI_90.390");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL14, "RatSpecial06_KitchenRun_ANI_90.450");
  }

  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
      // The appear and hear clips of the same position share a return idle: position n of either
      // group maps to IDLEn.
      case SPECIAL01:
      case SPECIAL05:
        PlayAnimationWithGivenKey (IDLE01);
        break;

      case SPECIAL02:
      case SPECIAL06:
        PlayAnimationWithGivenKey (IDLE02);
        break;

      case SPECIAL03:
      case SPECIAL07:
        PlayAnimationWithGivenKey (IDLE03);
        break;

      case SPECIAL04:
      case SPECIAL08:
        PlayAnimationWithGivenKey (IDLE04);
        break;

      // Example: when SPECIAL13 ends, SPECIAL01 is played, and when that ends the first case plays
      // IDLE01, so the pick-up clip reaches position 1 in two steps.
      case SPECIAL13:
        PlayAnimationWithGivenKey (SPECIAL01);
        break;

      // The angry clips SPECIAL09 to SPECIAL12 and SPECIAL14 end here without a follow-up.
      default:
        break;
    }
  }
}
