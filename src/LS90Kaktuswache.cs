/*
 * Animates a guard character with two idle variants, one shared talk loop, and sets of mouth and
 * eye clips. StartTalk picks the transition into TALK from the current idle,
 * RcvAnimationHandlerEvent chains each transition's end to the talk loop or back to an idle, and
 * StopTalk picks the return transition from hasMissingCactus, which PlayAnimationWithGivenKey sets
 * once IDLE02 is requested. While talking, the dynamics counter registered in StartTalk drives
 * DynamicsCounter, which blinks the eyes each time the counter reaches dynCounterMax.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS90Kaktuswache : CharacterObject
{
  #region ANI defines
  public const string IDLE01 = "ANI_90.30";
  public const string TRANS_IDLE01_TALK = "ANI_90.32";
  public const string TALK = "ANI_90.50";
  public const string TRANS_TALK_IDLE01 = "ANI_90.35";

  public const string IDLE02 = "ANI_90.40";
  public const string TRANS_IDLE02_TALK = "ANI_90.42";
  public const string TRANS_TALK_IDLE02 = "ANI_90.45";
  #endregion

  #region MOUTH defines
  public const string MOUTH_CLOSED_HAPPY = "default_closed";
  public const string MOUTH_TALK_HAPPY = "default_talk";
  public const string MOUTH_CLOSED_SERIOUS = "serious_closed";
  public const string MOUTH_TALK_SERIOUS = "serious_talk";
  #endregion

  #region EYES defines
  public const string EYES_HAPPY_OPEN = "default_open";
  public const string EYES_HAPPY_BLINK = "default_blink";
  public const string EYES_SAD_OPEN = "sad_open";
  public const string EYES_SAD_BLINK = "sad_blink";
  public const string EYES_MAD_OPEN = "mad_open";
  public const string EYES_MAD_BLINK = "mad_blink";
  #endregion

  /// <summary>
  /// Only ever set to true, when IDLE02 is requested, and never reset here. Once the second idle
  /// has been shown, every StopTalk returns to IDLE02.
  /// </summary>
  private bool hasMissingCactus;

  private void Awake ()
  {
    Setup ();
  }

  private void OnDestroy ()
  {
    RemoveDynamicsCounter ();
  }

  public void Setup ()
  {
    SetupAnimations ();
    objectID = "CH_130";
    BubbleAnchorPointL = new Vector2 (1806.25f, -337.5f);
    BubbleAnchorPointR = new Vector2 (80f, 490f);
    rootBoneName = "guard_root";
    DefaultBubblePos = 1;
    ActScale = 1f;
    dynCounterMax = 4f;
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, IDLE01, true);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_IDLE01_TALK, TRANS_IDLE01_TALK);
    ActAnimationHandler.AddGeneralAnimationInfo (TALK, TALK, true);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_TALK_IDLE01, TRANS_TALK_IDLE01);

    ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, IDLE02, true);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_IDLE02_TALK, TRANS_IDLE02_TALK);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_TALK_IDLE02, TRANS_TALK_IDLE02);

    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_CLOSED_HAPPY, "guard_talk_mouth_happy_closed");
    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_TALK_HAPPY, "guard_talk_mouth_happy", true);
    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_CLOSED_SERIOUS, "guard_talk_mouth_serious_closed");
    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_TALK_SERIOUS, "guard_talk_mouth_serious", true);

    ActAnimationHandler.AddEyeAnimationInfo (EYES_HAPPY_OPEN, "guard_eyes_open_normal");
    ActAnimationHandler.AddEyeAnimationInfo (EYES_HAPPY_BLINK, "guard_eyes_blink_normal");
    ActAnimationHandler.AddEyeAnimationInfo (EYES_SAD_OPEN, "guard_eyes_open_sad");
    ActAnimationHandler.AddEyeAnimationInfo (EYES_SAD_BLINK, "guard_eyes_blink_sad");
    ActAnimationHandler.AddEyeAnimationInfo (EYES_MAD_OPEN, "guard_eyes_open_mad");
    ActAnimationHandler.AddEyeAnimationInfo (EYES_MAD_BLINK, "guard_eyes_blink_mad");
  }

  /// <summary>
  /// Records the switch to IDLE02 before delegating. The IDLE02 follow-up after TRANS_TALK_IDLE02
  /// also passes through here, so it sets the flag again.
  /// </summary>
  public override void PlayAnimationWithGivenKey (string gKey, bool followUp = true)
  {
    if (gKey == IDLE02)
    {
      hasMissingCactus = true;
    }
    base.PlayAnimationWithGivenKey (gKey, followUp);
  }

  public override void StartTalk ()
  {
    if (!InTalkingPos)
    {
      // Any current clip other than IDLE01, not only IDLE02, takes the IDLE02 transition.
      if (ActAnimationHandler.GetCurrentPlayingAnim () == IDLE01)
      {
        ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE01_TALK, false, false);
      } else
      {
        ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE02_TALK, false, false);
      }
      ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", ReadyToTalk);
    } else
    {
      RaltaVan.Events.Event e = new RaltaVan.Events.Event (EVENT_TYPE_READY_TO_TALK, true, null);
      DispatchEvent (e);
    }
    // Added on both paths and removed in StopTalk and OnDestroy, so blinking runs only between
    // StartTalk and StopTalk.
    AddDynamicsCounter ();
  }

  public override void StopTalk ()
  {
    InTalkingPos = false;
    // Mouth and eye overlays are reset before the return transition, so the idle does not keep the
    // talk mood.
    ActAnimationHandler.ResetMouthAndEyes ();
    if (!hasMissingCactus)
    {
      ActAnimationHandler.PlayAnimationWithKey (TRANS_TALK_IDLE01, false, false);
    } else
    {
      ActAnimationHandler.PlayAnimationWithKey (TRANS_TALK_IDLE02, false, false);
    }
    RemoveDynamicsCounter ();
  }

  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
      // Both entry transitions end in the same TALK loop with the default mood started.
      case TRANS_IDLE01_TALK:
        ActAnimationHandler.PlayAnimationWithKey (TALK, false, false);
        ActAnimationHandler.StartMoodAnimationWithKey ("default", false);
        break;

      case TRANS_TALK_IDLE01:
        PlayAnimationWithGivenKey (IDLE01);
        break;

      case TRANS_IDLE02_TALK:
        ActAnimationHandler.PlayAnimationWithKey (TALK, false, false);
        ActAnimationHandler.StartMoodAnimationWithKey ("default", false);
        break;

      case TRANS_TALK_IDLE02:
        PlayAnimationWithGivenKey (IDLE02);
        break;

      default:
        break;
    }
  }

  public override void DynamicsCounter (EnterFrameEvent e)
  {
    base.DynamicsCounter (e);
    // Example: with dynCounterMax 4, once the base update brings dynCounter to 4 or more, the eyes
    // blink and the counter starts again from 0.
    if (dynCounter >= dynCounterMax)
    {
      ActAnimationHandler.BlinkWithEyes ();
      dynCounter = 0f;
    }
  }
}
