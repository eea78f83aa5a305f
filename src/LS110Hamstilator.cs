/*
 * Registers three clips for an object and, when SPECIAL01 ends, switches it to the IDLE02 clip
 * through the end listener added in Setup. Awake runs Setup, so the registration happens as soon
 * as the object is created.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS110Hamstilator : CharacterObject
{
  #region ANI defines
	public const string IDLE01 = "ANI_110.160";
	public const string IDLE02 = "ANI_110.170";
	public const string SPECIAL01 = "ANI_110.180";
  #endregion

  private void Awake ()
  {
    Setup ();
  }

  public void Setup ()
  {
    SetupAnimations ();
    objectID = "ACT_110.160";
    ActScale = 1f;
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
	ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, "ANI_110.160_hamstilator_abzugmodus", true);
	ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, "ANI_110.170_hamstilator_pustemodus", true);
	ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL01, "ANI_110.180_hamster_sieht_bild_aendert_richtung");
  }

  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
		// Only SPECIAL01 has a follow-up; the end of any other clip, including both idles, is
		// ignored.
		case SPECIAL01:
			PlayAnimationWithGivenKey (IDLE02);
		break;
      
		default:
		break;
    }
  }
}
