/*
 * Drives one character's animations. SetupAnimations registers idle, special, talk-pose and mouth
 * clips under key constants, and RcvAnimationHandlerEvent, subscribed in Setup, starts the next
 * clip whenever one ends. Talking runs through pose 1: StartTalk plays the idle-to-pose-1
 * transition, StartTransFor leaves pose 1 for the button, fist or ketchup pose, and StopTalk heads
 * back to idle. InTalkingPos is the shared flag that decides whether StartTalk must transition
 * first or can signal readiness at once; StopTalk clears it and the end of SPECIAL03 sets it.
 */
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using System.Xml.Serialization;
using RaltaVan.Animation;

public class LS110Foggo : CharacterObject
{
  #region ANI defines
  public const string IDLE01 = "ANI_110.10";
  public const string IDLE02 = "ANI_110.25";
  public const string IDLE03 = "ANI_110.20";
  public const string SPECIAL01 = "ANI_110.32";
  public const string SPECIAL02 = "ANI_110.35";
  public const string SPECIAL03 = "ANI_110.30";
	/// <summary>
	/// Talk keys are not always the clip names: SetupAnimations maps TRANS_IDLE_POS1 to a clip
	/// spelled without the underscore between talk01 and pos1, while the loop keys and
	/// TRANS_POS4_POS1 double as their clip names.
	/// </summary>
	public const string TRANS_IDLE_POS1 = "trans_idle01_talk01_pos1";
	public const string TRANS_POS1_IDLE = "trans_talk01_pos1_idle01";
	public const string TALK01_POS1 = "talk01_pos1"; 
	public const string TRANS_POS1_POS2 = "trans_Talk01_pos1_pos2";
	public const string TRANS_POS2_POS1 = "trans_talk01_pos2_pos1";
	public const string TALK01_POS2 = "talk01_pos2";
	public const string TRANS_POS1_POS3 = "trans_talk01_pos1_pos3";
	public const string TRANS_POS3_POS1 = "trans_talk01_pos3_pos1";
	public const string TALK01_POS3 = "talk01_pos3";
	public const string TALK01_POS4 = "talk01_pos4";
	public const string TRANS_POS4_POS1 = "trans_talk01pos4_pos1";
  #endregion

  #region MOUTH defines
  public const string MOUTH_CLOSED_NEUTRAL = "default_closed";
  public const string MOUTH_TALK_NEUTRAL = "default_talk";
  #endregion

  #region TALK_POSE defines
  /// <summary>
  /// Pose names accepted by StartTransFor; any other string falls through to the default case and
  /// does nothing.
  /// </summary>
  public const string TALKPOSE_BUTTON = "button";
  public const string TALKPOSE_FIST = "fist";
  public const string TALKPOSE_KETCHUP = "ketchup";
  #endregion

  /// <summary>
  /// Setup runs from Awake, so clips and the end listener are registered before any talk method is
  /// called.
  /// </summary>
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
    objectID = "CH_150";
    DefaultBubblePos = 2;
    BubbleAnchorPointL = new Vector2 (-100f, 350f);
    ActScale = 1f;
    dynCounterMax = 4f;
    // Every clip end reaches RcvAnimationHandlerEvent, which is what chains transitions into loops
    // and loops back to idle.
    ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
  }

  public void SetupAnimations ()
  {
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE01, "Idle01_ButtonSpring_ANI_110.10", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE02, "Idle02_distracted_spring_ANI_110.25", true);
    ActAnimationHandler.AddGeneralAnimationInfo (IDLE03, "Idle02_distracted_nospring_ANI_110.20", true);
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL01, "Special01_Turn_ANI_110.32");
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL02, "Special02_turn-back_ANI_110.35", false);
    ActAnimationHandler.AddGeneralAnimationInfo (SPECIAL03, "Special03_turn-hit-splash_ANI_110.30", false);
    // talk pose anims
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_IDLE_POS1, "trans_idle01_talk01pos1");
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS1_IDLE, "trans_talk01pos1_idle01");
    ActAnimationHandler.AddGeneralAnimationInfo (TALK01_POS1, TALK01_POS1);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS1_POS2, "trans_Talk01pos1_pos2");
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS2_POS1, "trans_talk01pos2_pos1");
    ActAnimationHandler.AddGeneralAnimationInfo (TALK01_POS2, TALK01_POS2);
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS1_POS3, "trans_talk01pos1_pos3");
    ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS3_POS1, "trans_talk01pos3_pos1");
    ActAnimationHandler.AddGeneralAnimationInfo (TALK01_POS3, TALK01_POS3);
		ActAnimationHandler.AddGeneralAnimationInfo (TALK01_POS4, TALK01_POS4);
		ActAnimationHandler.AddGeneralAnimationInfo (TRANS_POS4_POS1, TRANS_POS4_POS1);
	  
    // mouth anims
    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_CLOSED_NEUTRAL, "Foggo_mouth_closed");
    ActAnimationHandler.AddMouthAnimationInfo (MOUTH_TALK_NEUTRAL, "Foggo_mouth_talk", true);
  }

  /// <summary>
  /// The button and fist transitions start from pose 1, so this assumes the pose 1 loop is showing;
  /// each passes its transition and the loop it leads to.
  /// </summary>
  public override void StartTransFor (string gPos)
  {
    switch (gPos)
    {
      case TALKPOSE_BUTTON:
        PlayTalkPose (TRANS_POS1_POS2, TALK01_POS2);
        break;
      case TALKPOSE_FIST:
        PlayTalkPose (TRANS_POS1_POS3, TALK01_POS3);
		break;
		case TALKPOSE_KETCHUP:
			// No pose 1 to pose 4 transition clip exists, so pose 4 starts directly here or when
			// SPECIAL03 ends.
			PlayTalkPose (TALK01_POS4, string.Empty);
			break;
      default:
        break;
    }
  }

  /// <summary>
  /// Chooses the return transition from the loop currently playing, so it must run before anything
  /// replaces that clip; in pose 1 or any other clip it plays nothing. The pose 2 and pose 3
  /// returns end in the pose 1 loop, while the pose 4 return carries on to idle through
  /// RcvAnimationHandlerEvent.
  /// </summary>
  private void ReturnToTalkPose1 ()
  {
	switch (ActAnimationHandler.GetCurrentPlayingAnim ())
	{
	  case TALK01_POS2:
		ActAnimationHandler.PlayAnimationWithKey (TRANS_POS2_POS1, false, false);
		break;
  
	  case TALK01_POS3:
		ActAnimationHandler.PlayAnimationWithKey (TRANS_POS3_POS1, false, false);
		break;
  
		case TALK01_POS4:
			ActAnimationHandler.PlayAnimationWithKey (TRANS_POS4_POS1, false, false);
			break;

		default:
		break;
	}
  }

  public override void StartTalk ()
  {
	  // Outside the talk pose, readiness is left to ReadyToTalk once the idle-to-pose-1 transition
	  // ends; inside it, the ready event is dispatched immediately.
	  if (!InTalkingPos)
	  {
		ActAnimationHandler.PlayAnimationWithKey (TRANS_IDLE_POS1, false, false);
		ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", ReadyToTalk);
	  } else
	  {
		RaltaVan.Events.Event e = new RaltaVan.Events.Event (EVENT_TYPE_READY_TO_TALK, true, null);
		DispatchEvent (e);
	  }
  }

  /// <summary>
  /// Pose 4 first goes back to pose 1, which then continues to idle; all other cases play the pose
  /// 1 to idle transition straight away.
  /// </summary>
  public override void StopTalk ()
  {
    // Cleared first, so a StartTalk that comes during the way back replays the idle-to-pose-1
    // transition.
    InTalkingPos = false;
    // Example: in pose 4, TRANS_POS4_POS1 plays, its end starts TRANS_POS1_IDLE, and that end
    // starts IDLE01, which makes three clips before idle.
    if (ActAnimationHandler.GetCurrentPlayingAnim () == TALK01_POS4)
    {
      ReturnToTalkPose1 ();
    } else
    {
      ActAnimationHandler.PlayAnimationWithKey (TRANS_POS1_IDLE, false, false);
    }
  }

  /// <summary>
  /// Transitions between poses continue with the target talk loop; TRANS_POS4_POS1 continues with
  /// the pose 1 to idle transition.
  /// </summary>
  public void RcvAnimationHandlerEvent (AnimationHandlerEvent e)
  {
    switch (e.AnimName)
    {
		case TRANS_IDLE_POS1:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
		
		case TRANS_POS1_IDLE:
			PlayAnimationWithGivenKey (IDLE01);
			break;
			
		case TRANS_POS1_POS2:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS2, false, false);
			break;
			
		case TRANS_POS2_POS1:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
			
		case TRANS_POS1_POS3:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS3, false, false);
			break;
			
		case TRANS_POS3_POS1:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS1, false, false);
			break;
			
		case TRANS_POS4_POS1:
			ActAnimationHandler.PlayAnimationWithKey (TRANS_POS1_IDLE, false, false);
			break;
		      
		// SPECIAL01 hands over to IDLE02, and SPECIAL02 returns to IDLE01.
		case SPECIAL01:
			PlayAnimationWithGivenKey (IDLE02);
			break;
			
		case SPECIAL02:
			PlayAnimationWithGivenKey (IDLE01);
			break;
			
		// SPECIAL03 ends in the pose 4 loop and marks the character as already in talking
		// position. The next StartTalk therefore skips the transition, and StopTalk takes the pose
		// 4 route back.
		case SPECIAL03:
			ActAnimationHandler.PlayAnimationWithKey (TALK01_POS4, false, false);
			InTalkingPos = true;
			break;

		default:
		break;
    }
  }
}
