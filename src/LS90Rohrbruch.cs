/*
 * Registers two idle and two vibration clips and, through the end listener added in Setup, returns
 * either vibration to IDLE01 when it finishes. Awake runs Setup, so this is in place once the
 * object exists.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS90Rohrbruch : CharacterObject
{
  #region ANI defines
  public const string IDLE01 = "ANI_90.600";
  public const string VIBRATE = "ANI_90.610";
  public const string VIBRATE_STRONG = "ANI_90.620";
  public const string IDLE02 = "ANI_90.630";
  #endregion

  private void Awake ()
  {
    Setup ();
  }

  public void Setup ()
  {
    SetupAnimations ();
    objectID = "ACT_90.40";
    DefaultBubblePos = 2;
    ActScale = 1f;
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, IDLE01, true);
    ActAnimationHandler.AddGeneralAnimationInfo (VIBRATE, VIBRATE);
    ActAnimationHandler.AddGeneralAnimationInfo (VIBRATE_STRONG, VIBRATE_STRONG);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, IDLE02, true);
  }

  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
      // Both vibration strengths fall back to IDLE01, and this handler never chooses IDLE02, so
      // any use of IDLE02 has to be requested by a caller.
      case VIBRATE:
      case VIBRATE_STRONG:
        PlayAnimationWithGivenKey (IDLE01);
        break;
      default:
        break;
    }
  }
}
