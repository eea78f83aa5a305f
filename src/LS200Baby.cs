/*
 * Animates a speaking character with an appearance clip, idle and talk poses, and mouth clips.
 * StartTransFor picks a talk pose from a pose name. StartTalk and StopTalk bracket a conversation
 * by adjusting the inherited dynamics counter, and StartTalk announces readiness with an event.
 * The animHandlerAnimREnd listener moves each one-shot action clip into the idle that follows it.
 * InTalkingPos is read by StartTalk and cleared by StopTalk.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS200Baby : CharacterObject {
	#region animations_variables
	public const string ACTION_APPEAR = "ANI_200.360";
	public const string IDLE_01 = "ANI_200.370";
	public const string TALK_01 = "ANI_200.380";
	public const string ACTION_02 = "ANI_200.390";
	public const string IDLE_01A = "ANI_200.400";
	public const string TALK_01A = "ANI_200.410";
	public const string TALK_02 = "ANI_200.420";
	public const string ACTION_03 = "ANI_200.430";
	public const string IDLE_02 = "ANI_200.440";

	public const string MOUTH_CLOSED_SMALLHAPPY01 = "default_closed";
	public const string MOUTH_TALK_SMALLHAPPY01 = "default_talk";
	public const string MOUTH_CLOSED_SMALLHAPPY02 = "happy_closed";
	public const string MOUTH_TALK_SMALLHAPPY02 = "happy_talk";
	public const string MOUTH_CLOSED_BIGHAPPY = "bighappy_closed";
	public const string MOUTH_TALK_BIGHAPPY = "bighappy_talk";

    /// <summary>
    /// Pose names accepted by StartTransFor, alongside the literal "default".
    /// </summary>
    public const string TALKPOSE_HAPPY = "happy";
    public const string TALKPOSE_BIG_HAPPY = "bighappy";
    public const string TALKPOSE_CRY = "cry";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "CH_410";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.ACTION_APPEAR, LS200Baby.ACTION_APPEAR, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.IDLE_01, LS200Baby.IDLE_01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.TALK_01, LS200Baby.TALK_01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.ACTION_02, LS200Baby.ACTION_02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.IDLE_01A, LS200Baby.IDLE_01A, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.TALK_01A, LS200Baby.TALK_01A, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.TALK_02, LS200Baby.TALK_02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.ACTION_03, LS200Baby.ACTION_03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200Baby.IDLE_02, LS200Baby.IDLE_02, true, string.Empty);
		
		// Mouth keys differ from clip names here: all three closed keys share one clip, and the
		// second happy talk key and the big happy talk key share the second talk clip.
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_CLOSED_SMALLHAPPY01, "baby_mouth_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_TALK_SMALLHAPPY01, "baby_talk_mouth1", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_CLOSED_SMALLHAPPY02, "baby_mouth_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_TALK_SMALLHAPPY02, "baby_talk_mouth2", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_CLOSED_BIGHAPPY, "baby_mouth_closed", false, string.Empty);
		this.ActAnimationHandler.AddMouthAnimationInfo(LS200Baby.MOUTH_TALK_BIGHAPPY, "baby_talk_mouth2", false, string.Empty);
	}
	
	#endregion
	
	#region public functions
	/// <summary>
	/// Adds a dynamics counter only when InTalkingPos is false, then always dispatches
	/// EVENT_TYPE_READY_TO_TALK with true, so a caller waiting on that event gets an answer even
	/// when no counter was added.
	/// </summary>
	public override void StartTalk() {
		if (!this.InTalkingPos) {
			this.AddDynamicsCounter();
		}
			
		RaltaVan.Events.Event myAnswer = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
		DispatchEvent(myAnswer);
	}

	/// <summary>
	/// Only TALK_02 gets an explicit return to IDLE_01A; any other current clip keeps playing. In
	/// every case the flag is then cleared and one counter removed.
	/// </summary>
	public override void StopTalk() {
		switch (this.ActAnimationHandler.GetCurrentPlayingAnim()) {
			case LS200Baby.TALK_02:
				this.ActAnimationHandler.PlayAnimationWithKey(LS200Baby.IDLE_01A, false, false);
				break;
			default:
				break;
		}
		
		this.InTalkingPos = false; 
		this.RemoveDynamicsCounter();
	}
	
	/// <summary>
	/// Maps a pose name to the key passed to PlayTalkPose. For example, "cry" plays ACTION_03,
	/// which the listener later turns into IDLE_02. An unknown name plays nothing.
	/// </summary>
	public override void StartTransFor(string gPos) {
		switch(gPos){	
			case "default":
				this.PlayTalkPose(TALK_01, TALK_01);
				break;
            case TALKPOSE_HAPPY:
				this.PlayTalkPose(TALK_01A, TALK_01A);
				break;
            case TALKPOSE_BIG_HAPPY:
				this.PlayTalkPose(TALK_02, TALK_02);
				break;
            case TALKPOSE_CRY:
				this.PlayTalkPose( ACTION_03, ACTION_03);
				break;
			default:
				break;
		}
	}

	#endregion
	
	#region listener
	
	/// <summary>
	/// Only the three action clips lead on to an idle; talk clips named in the event fall to the
	/// default case and are left as they are.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS200Baby.ACTION_APPEAR:
				this.ActAnimationHandler.PlayAnimationWithKey(LS200Baby.IDLE_01, false, false);
				break;
			case LS200Baby.ACTION_02:
				this.ActAnimationHandler.PlayAnimationWithKey(LS200Baby.IDLE_01A, false, false);
				break;
			case LS200Baby.ACTION_03:
				this.ActAnimationHandler.PlayAnimationWithKey(LS200Baby.IDLE_02, false, false);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
