/*
 * Registers five idle and three special clips for a walking guard and, from the end listener added
 * in Setup, continues each special with a fixed idle. Awake runs Setup, so the clips and the
 * listener exist once the object is created.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS90WalkingGuard : CharacterObject
{
  #region ANI defines
  /// <summary>
  /// Only IDLE02, IDLE03 and IDLE05 are reached from the end of a special; RcvAnimationHandlerEvent
  /// never plays IDLE01 or IDLE04.
  /// </summary>
  public const string IDLE01 = "ANI_90.100";
  public const string IDLE02 = "ANI_90.102";
  public const string IDLE03 = "ANI_90.115";
  public const string IDLE04 = "ANI_90.110";
  public const string IDLE05 = "ANI_90.105";
  public const string SPECIAL01 = "ANI_90.660";
  public const string SPECIAL02 = "ANI_90.670";
  public const string SPECIAL03 = "ANI_90.106";
  #endregion

  private void Awake ()
  {
    Setup ();
  }

  private void OnDestroy ()
  {
  }

  public void Setup ()
  {
    SetupAnimations ();
    objectID = "CH_140";
    ActScale = 1f;
    dynCounterMax = 4f;
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, "guard_LS90_standart_idle01_walk_ANI_90.100", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, "guard_LS90_standart_idle02_walk_wasser_ANI_90.102", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE03, "guard_LS90_standart_idle03_rumliegen_key_ANI_90.115", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE04, "guard_LS90_standart_idle03_rumliegen_key_pfirsich_ANI_90.110", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE05, "guard_LS90_standart_idle03_rumliegen_ohne_key_ANI_90.105", true);
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL01, "guard_LS90_standart_special_walk_wasser_pfirsich_ANI_90.660");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL02, "guard_LS90_standart_special_ausrutschen__ANI_90.670");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL03, "guard_LS90_standart_idle03_rumliegen_trans_schluessel_und_pfirsich_verschwinden_ANI_90.106");
  }

  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
      // Each special has exactly one follow-up. Example: when SPECIAL02 ends, IDLE03 is played,
      // and a later SPECIAL03 end replaces it with IDLE05.
      case SPECIAL01:
        PlayAnimationWithGivenKey (IDLE02);
        break;

      case SPECIAL02:
        PlayAnimationWithGivenKey (IDLE03);
        break;

      case SPECIAL03:
        PlayAnimationWithGivenKey (IDLE05);
        break;

      default:
        break;
    }
  }
}
