/*
 * Drives the player character "CH_00" in a Unity scene. It registers every body, eye and mouth
 * animation with the inherited animation handler. It then chooses clips for walking in five
 * directions, idling, taking and using items, and a talking stance with six poses. Awake runs
 * Setup, which registers the clips and subscribes RcvAnimationHandlerEvent to the handler's
 * animation-end event. Start then picks the first clip and the skin. From then on, most sequences
 * are chained: a method starts one clip, and RcvAnimationHandlerEvent starts the next when it
 * ends. The shared state is inTalkingPos, idlePoseSet, followUpWithAnimation,
 * lastTimeStandingFront/Left and currentWalkDirection, and it decides which clip comes next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;

public class PCRobert : PlayerSprite
{
	/// <summary>
	/// Same value that Setup assigns to objectID, so Start reads the skin entry "CH_00_skin".
	/// </summary>
	public const string CHAR_ID = "CH_00";

	public const string IDLE_FQ = "Rob_Idle01_FQ";

	public const string IDLE_BQ = "Rob_Idle02_BQ";

	public const string WALK_B = "Rob_WalkB";

	public const string WALK_BQ = "Rob_WalkBQ";

	public const string WALK_S = "Rob_WalkS";

	public const string WALK_FQ = "Rob_WalkFQ";

	public const string WALK_F = "Rob_WalkF";

	public const string IDLEPOSE_FQ = "Rob_FQ_Idlepose";

	public const string IDLEPOSE_BQ = "Rob_BQ_Idlepose";

	/// <summary>
	/// Keys that PlayAnimationWithGivenKey switches on; GIVE has no case of its own there and goes
	/// to the base default.
	/// </summary>
	public const string GIVE = "GIVE";

	public const string TAKE = "TAKE";

	public const string USE = "USE";

	/// <summary>
	/// Height states compared in PlayTakeAnimWithState and PlayUseAnimWithState; any value other
	/// than "up" or "down", "middle" included, selects the middle clip.
	/// </summary>
	public const string HEIGHT_MOD_DOWN = "down";

	public const string HEIGHT_MOD_MIDDLE = "middle";

	public const string HEIGHT_MOD_TOP = "up";

	public const string GIVE_BQ_MIDDLE = "Rob_Give_BQ_middle";

	public const string GIVE_FQ_MIDDLE = "Rob_Give_FQ_middle";

	public const string TAKE_BQ_MIDDLE = "Rob_Take_BQ_middle";

	public const string TAKE_FQ_TOP = "Rob_Take_FQ_top";

	public const string TAKE_FQ_MIDDLE = "Rob_Take_FQ_middle";

	public const string TAKE_FQ_DOWN = "Rob_Take_FQ_down";

	public const string USE_FQ_TOP = "Rob_Use_FQ_top";

	public const string USE_FQ_MIDDLE = "Rob_Use_FQ_middle";

	public const string USE_FQ_DOWN = "Rob_Use_FQ_down";

	public const string USE_BQ_MIDDLE = "Rob_Use_BQ_middle";

	/// <summary>
	/// Talk poses are numbered 1 to 6. Pose 1 is the hub: every other pose is entered from pose 1
	/// and left back to pose 1, and only pose 1 has transitions to and from idle.
	/// </summary>
	public const string TRANS_IDLE_POS1 = "Rob_Talk01_Trans_Idle01_Pos01";

	public const string TRANS_POS1_IDLE = "Rob_Talk01_Trans_Pos1_Idle01";

	public const string TALK01_POS1 = "Rob_Talk01_Pos01";

	public const string TRANS_POS1_POS2 = "Rob_Talk01_Trans_Pos1_Pos2";

	public const string TRANS_POS2_POS1 = "Rob_Talk01_Trans_Pos2_Pos1";

	public const string TALK01_POS2 = "Rob_Talk01_Pos02";

	public const string TRANS_POS1_POS3 = "Rob_Talk01_Trans_Pos1_Pos3";

	public const string TRANS_POS3_POS1 = "Rob_Talk01_Trans_Pos3_Pos1";

	public const string TALK01_POS3 = "Rob_Talk01_Pos03";

	public const string TRANS_POS1_POS4 = "Rob_Talk01_Trans_Pos1_Pos4";

	public const string TRANS_POS4_POS1 = "Rob_Talk01_Trans_Pos4_Pos1";

	public const string TALK01_POS4 = "Rob_Talk01_Pos04";

	public const string TRANS_POS1_POS5 = "Rob_Talk01_Trans_Pos1_Pos5";

	public const string TRANS_POS5_POS1 = "Rob_Talk01_Trans_Pos5_Pos1";

	public const string TALK01_POS5 = "Rob_Talk01_Pos05";

	public const string TRANS_POS1_POS6 = "Rob_Talk01_Trans_Pos1_Pos6";

	public const string TRANS_POS6_POS1 = "Rob_Talk01_Trans_Pos6_Pos1";

	public const string TALK01_POS6 = "Rob_Talk01_Pos06";

	/// <summary>
	/// This key and TRANS_FLUTE_IDLE are registered under different clip names in SetupAnimations.
	/// RcvAnimationHandlerEvent matches on these key strings.
	/// </summary>
	public const string TRANS_IDLE_FLUTE = "R_FN_START";

	public const string TRANS_FLUTE_IDLE = "R_FN_STOP";

	public const string FLUTE = "Rob_Plays_Flute";

	public const string COVER_ON = "Rob_PutsOnCover";

	public const string COVER_OFF = "Rob_TakesOffCover";

	public const string FLASHBACK_01 = "Rob_Special_Flashb01";

	public const string FLASHBACK_HOLD_01 = "Rob_Special_Flashb01_hold";

	public const string FLASHBACK_02 = "Rob_Special_Flashb02";

	public const string FLASHBACK_HOLD_02 = "Rob_Special_Flashb02_hold";

	public const string FLASHBACK_03 = "Rob_Special_Flashb03";

	public const string FLASHBACK_HOLD_03 = "Rob_Special_Flashb03_hold";

	public const string FLASHBACK_04 = "Rob_Special_Flashb04";

	public const string FLASHBACK_HOLD_04 = "Rob_Special_Flashb04_hold";

	public const string FLASHBACK_05 = "Rob_Special_Flashb05";

	public const string FLASHBACK_06 = "Rob_Special_Flashb06";

	public const string WIND = "Rob_WindOverlay";

	/// <summary>
	/// Registered with the clip name "Rob_backaway"; when it ends, RcvAnimationHandlerEvent returns
	/// to IDLE_FQ.
	/// </summary>
	public const string BACK_AWAY = "ANI_40.140";

	public const string SPECIAL_INJECTION = "Rob_Special_Impfen";

	public const string SPECIAL_WRING_OUT = "Rob_Special_Auswringen";

	/// <summary>
	/// When the action clip ends, RcvAnimationHandlerEvent chains it into LAURA_HAND_IDLE.
	/// </summary>
	public const string LAURA_HAND_ACTION = "ANI_220.540";

	public const string LAURA_HAND_IDLE = "ANI_220.550";

	public const string LAURA_HAND_LIBRETTA = "ANI_220.560";

	public const string GETS_UP = "ANI_190.510";

	/// <summary>
	/// Eye keys come in open/blink pairs, each bound to its own clip in SetupAnimations.
	/// </summary>
	public const string EYES_NORMAL_LEFT_OPEN = "default_open";

	public const string EYES_NORMAL_LEFT_BLINK = "default_blink";

	public const string EYES_NORMAL_LEFT_UP_OPEN = "normal_left_up_open";

	public const string EYES_NORMAL_LEFT_UP_BLINK = "normal_left_up_blink";

	public const string EYES_NORMAL_LEFT_DOWN_OPEN = "normal_left_down_open";

	public const string EYES_NORMAL_LEFT_DOWN_BLINK = "normal_left_down_blink";

	public const string EYES_NORMAL_RIGHT_OPEN = "normal_right_open";

	public const string EYES_NORMAL_RIGHT_BLINK = "normal_right_open_blink";

	public const string EYES_NORMAL_RIGHT_UP_OPEN = "normal_right_up_open";

	public const string EYES_NORMAL_RIGHT_UP_BLINK = "normal_right_up_blink";

	public const string EYES_CHEEKY_OPEN = "cheeky_open";

	public const string EYES_CHEEKY_BLINK = "cheeky_blink";

	public const string EYES_MAD_LEFT_OPEN = "mad_left_open";

	public const string EYES_MAD_LEFT_BLINK = "mad_left_blink";

	public const string EYES_MAD_LEFT_DOWN_OPEN = "mad_left_down_open";

	public const string EYES_MAD_LEFT_DOWN_BLINK = "mad_left_down_blink";

	public const string EYES_MAD_RIGHT_DOWN_OPEN = "mad_right_down_open";

	public const string EYES_MAD_RIGHT_DOWN_BLINK = "mad_right_down_blink";

	public const string EYES_MAD_RIGHT_UP_OPEN = "mad_right_up_open";

	public const string EYES_MAD_RIGHT_UP_BLINK = "mad_right_up_blink";

	public const string EYES_SAD_LEFT_OPEN = "sad_left_open";

	public const string EYES_SAD_LEFT_BLINK = "sad_left_blink";

	public const string EYES_SAD_RIGHT_OPEN = "sad_right_open";

	public const string EYES_SAD_RIGHT_BLINK = "sad_right_blink";

	public const string EYES_SHY_RIGHT_DOWN_OPEN = "shy_right_down_open";

	public const string EYES_SHY_RIGHT_DOWN_BLINK = "shy_right_down_blink";

	public const string EYES_SHOCK_OPEN = "shock_open";

	public const string EYES_SHOCK_BLINK = "shock_blink";

	public const string EYES_SQUINT_LEFT_OPEN = "squint_left_open";

	public const string EYES_SQUINT_LEFT_BLINK = "squint_left_blink";

	/// <summary>
	/// The closed mouth clips are registered with false as their third argument and the talk clips
	/// with true.
	/// </summary>
	public const string MOUTH_HAPPY_CLOSED = "default_closed";

	public const string MOUTH_HAPPY_TALK = "default_talk";

	public const string MOUTH_SERIOUS_CLOSED = "serious_closed";

	public const string MOUTH_SERIOUS_TALK = "serious_talk";

	/// <summary>
	/// Pose names accepted by StartTransFor; each selects talk poses 2 to 6 in this order.
	/// </summary>
	public const string TALKPOSE_ARGUMENT01 = "argument01";

	public const string TALKPOSE_ARGUMENT02 = "argument02";

	public const string TALKPOSE_POINTING = "pointing";

	public const string TALKPOSE_WONDERING = "wondering";

	public const string TALKPOSE_CONFIDENT = "confident";

	/// <summary>
	/// COUNT marks "not walking": it is set here and by StandStill, so the next Walk* call always
	/// passes its direction check and restarts a walk clip.
	/// </summary>
	private WalkDirection currentWalkDirection = WalkDirection.COUNT;

	private float idleCounter;

	private float idleCounterMax;

	private string queuedIdleAnimName;

	private string playingSubAnim;

	[SerializeField]
	private float dynamicsDelta;

	private bool dynamicsCounterActive;

	/// <summary>
	/// Face keys kept by SetIdlePose; StandStill applies them only in the front-facing idle pose.
	/// </summary>
	private string idleMouth;

	private string idleEyes;

	/// <summary>
	/// When true, StandStill uses the IDLEPOSE clips instead of the plain idle clips.
	/// </summary>
	private bool idlePoseSet;

	private static Dictionary<string, int> kx;

	private static Dictionary<string, int> ky;

	public PCRobert()
	{
	}

	/// <summary>
	/// Setup runs in Awake, so animation keys and the end-event listener exist before Start plays
	/// the first clip.
	/// </summary>
	private void Awake()
	{
		Setup();
	}

	private void Start()
	{
		actAnimationHandler.PlayAnimationWithKey(IDLE_FQ, false, false);
		// Because Setup already set objectID, the lookup key is "CH_00_skin"; the value "EMPTY"
		// means no stored skin, and "Rob_Shadow_right" is used instead.
		string customDataSetEntry = RaltaVan.GameState.GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(objectID + "_skin");
		if (customDataSetEntry != "EMPTY")
		{
			actAnimationHandler.ChangeSkin(customDataSetEntry, false);
		}
		else
		{
			actAnimationHandler.ChangeSkin("Rob_Shadow_right", false);
		}
	}

	/// <summary>
	/// Static, so it is shared by every instance. When true, the front/back and upper/lower walk
	/// methods swap their clips and facing.
	/// </summary>
	public static bool isFlipped = false;
	/// <summary>
	/// SetupAnimations runs before base.Setup, and the fields below are assigned after it, so these
	/// values are the ones that remain.
	/// </summary>
	public override void Setup()
	{
		SetupAnimations();
		base.Setup();
		objectID = "CH_00";
		charHorizSpeed = 840f;
		charDiagSpeed = 540f;
		charVertSpeed = 480f;
		// Single permanent subscription to the end event; all clip chaining in
		// RcvAnimationHandlerEvent depends on it.
		actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		lastTimeStandingLeft = false;
		// Matches lastTimeStandingLeft = false, since StandStill also uses orientation 2 when not
		// standing left.
		SetOrientationTo(2);
		// Mathf.Round turns 56.25 into 56 and 618.75 into 619, so the anchor is (56, 619).
		charBubbleAnchorPointR = new Vector2((float)Mathf.Round(56.25f), (float)Mathf.Round(618.75f));
		idleTime = 29f;
		dynamicsDelta = 2.6f;
		// Compared with lr in DynamicsCounter to space out eye blinks.
		blinkTime = 5f;
	}

	/// <summary>
	/// Binds each key to a clip name. In the general list, the third argument is true only for the
	/// idle, idle-pose, walk and flute entries. The five walk clips share the tag "R_WALK", and the
	/// front and back middle take and use clips share "R_TAKE_MIDDLE" and "R_USE_MIDDLE".
	/// </summary>
	private void SetupAnimations()
	{
		actAnimationHandler.AddGeneralAnimationInfo(IDLE_FQ, IDLE_FQ, true, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(IDLE_BQ, IDLE_BQ, true, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(IDLEPOSE_FQ, IDLEPOSE_FQ, true, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(IDLEPOSE_BQ, IDLEPOSE_BQ, true, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(WALK_B, WALK_B, true, "R_WALK");
		actAnimationHandler.AddGeneralAnimationInfo(WALK_BQ, WALK_BQ, true, "R_WALK");
		actAnimationHandler.AddGeneralAnimationInfo(WALK_S, WALK_S, true, "R_WALK");
		actAnimationHandler.AddGeneralAnimationInfo(WALK_FQ, WALK_FQ, true, "R_WALK");
		actAnimationHandler.AddGeneralAnimationInfo(WALK_F, WALK_F, true, "R_WALK");
		actAnimationHandler.AddGeneralAnimationInfo(GIVE_BQ_MIDDLE, GIVE_BQ_MIDDLE, false, "R_GIVE_BACK");
		actAnimationHandler.AddGeneralAnimationInfo(GIVE_FQ_MIDDLE, GIVE_FQ_MIDDLE, false, "R_GIVE_FRONT");
		actAnimationHandler.AddGeneralAnimationInfo(TAKE_BQ_MIDDLE, TAKE_BQ_MIDDLE, false, "R_TAKE_MIDDLE");
		actAnimationHandler.AddGeneralAnimationInfo(TAKE_FQ_TOP, TAKE_FQ_TOP, false, "R_TAKE_UP");
		actAnimationHandler.AddGeneralAnimationInfo(TAKE_FQ_MIDDLE, TAKE_FQ_MIDDLE, false, "R_TAKE_MIDDLE");
		actAnimationHandler.AddGeneralAnimationInfo(TAKE_FQ_DOWN, TAKE_FQ_DOWN, false, "R_TAKE_DOWN");
		actAnimationHandler.AddGeneralAnimationInfo(USE_FQ_TOP, USE_FQ_TOP, false, "R_USE_UP");
		actAnimationHandler.AddGeneralAnimationInfo(USE_FQ_MIDDLE, USE_FQ_MIDDLE, false, "R_USE_MIDDLE");
		actAnimationHandler.AddGeneralAnimationInfo(USE_FQ_DOWN, USE_FQ_DOWN, false, "R_USE_DOWN");
		actAnimationHandler.AddGeneralAnimationInfo(USE_BQ_MIDDLE, USE_BQ_MIDDLE, false, "R_USE_MIDDLE");
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_POS1, TRANS_IDLE_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_IDLE, TRANS_POS1_IDLE, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS1, TALK01_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS2, TRANS_POS1_POS2, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS2_POS1, TRANS_POS2_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS2, TALK01_POS2, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS3, TRANS_POS1_POS3, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS3_POS1, TRANS_POS3_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS3, TALK01_POS3, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS4, TRANS_POS1_POS4, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS4_POS1, TRANS_POS4_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS4, TALK01_POS4, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS5, TRANS_POS1_POS5, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS5_POS1, TRANS_POS5_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS5, TALK01_POS5, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS1_POS6, TRANS_POS1_POS6, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_POS6_POS1, TRANS_POS6_POS1, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TALK01_POS6, TALK01_POS6, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE_FLUTE, "Rob_Trans_Idle_flute", false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(TRANS_FLUTE_IDLE, "Rob_trans_flute_idle", false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLUTE, FLUTE, true, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(COVER_OFF, COVER_OFF, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(COVER_ON, COVER_ON, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_01, FLASHBACK_01, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_HOLD_01, FLASHBACK_HOLD_01, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_02, FLASHBACK_02, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_HOLD_02, FLASHBACK_HOLD_02, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_03, FLASHBACK_03, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_HOLD_03, FLASHBACK_HOLD_03, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_04, FLASHBACK_04, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_HOLD_04, FLASHBACK_HOLD_04, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_05, FLASHBACK_05, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(FLASHBACK_06, FLASHBACK_06, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(LAURA_HAND_ACTION, LAURA_HAND_ACTION, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(LAURA_HAND_IDLE, LAURA_HAND_IDLE, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(LAURA_HAND_LIBRETTA, LAURA_HAND_LIBRETTA, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(GETS_UP, GETS_UP, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(WIND, WIND, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(BACK_AWAY, "Rob_backaway", false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(SPECIAL_INJECTION, SPECIAL_INJECTION, false, string.Empty);
		actAnimationHandler.AddGeneralAnimationInfo(SPECIAL_WRING_OUT, SPECIAL_WRING_OUT, false, string.Empty);
		// Eye and mouth clips go into separate lists from the body clips; StandStill and the walk
		// methods remove or restart them independently of the body clip.
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_OPEN, "Rob_eyes_normalLeft", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_BLINK, "Rob_eyes_normalLeft_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_UP_OPEN, "Rob_eyes_normalLeftUp", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_UP_BLINK, "Rob_eyes_normalLeftUp_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_DOWN_OPEN, "Rob_eyes_normalLeftDown", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_DOWN_BLINK, "Rob_eyes_normalLeftDown_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_OPEN, "Rob_eyes_normalRight", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_BLINK, "Rob_eyes_normalRight_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_UP_OPEN, "Rob_eyes_normalRightUp", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_UP_BLINK, "Rob_eyes_normalRightUp_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_CHEEKY_OPEN, "Rob_eyes_cheekyUp", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_CHEEKY_BLINK, "Rob_eyes_cheekyUp_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_OPEN, "Rob_eyes_madLeft", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_BLINK, "Rob_eyes_madLeft_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_DOWN_OPEN, "Rob_eyes_madLeftDown", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_DOWN_BLINK, "Rob_eyes_madLeftDown_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_DOWN_OPEN, "Rob_eyes_madRightDown", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_DOWN_BLINK, "Rob_eyes_madRightDown_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_UP_OPEN, "Rob_eyes_madRightTop", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_UP_BLINK, "Rob_eyes_madRightTop_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SAD_LEFT_OPEN, "Rob_eyes_sadLeft", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SAD_LEFT_BLINK, "Rob_eyes_sadLeft_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SAD_RIGHT_OPEN, "Rob_eyes_sadRightDown", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SAD_RIGHT_BLINK, "Rob_eyes_sadRightDown_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SHY_RIGHT_DOWN_OPEN, "Rob_eyes_shyRightDown", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SHY_RIGHT_DOWN_BLINK, "Rob_eyes_shyRightDown_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_OPEN, "Rob_eyes_shocked", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_BLINK, "Rob_eyes_shocked_blink", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SQUINT_LEFT_OPEN, "Rob_eyes_squintLeft", false, string.Empty);
		actAnimationHandler.AddEyeAnimationInfo(EYES_SQUINT_LEFT_BLINK, "Rob_eyes_squintLeft_blink", false, string.Empty);
		actAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_CLOSED, "Rob_Talk_mouth_happy", false, string.Empty);
		actAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_TALK, "Rob_Talk_mouth_happy_loop", true, string.Empty);
		actAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_CLOSED, "Rob_Talk_mouth_serious", false, string.Empty);
		actAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_TALK, "Rob_Talk_mouth_serious_loop", true, string.Empty);
	}

	/// <summary>
	/// Routes scripted animation keys. TAKE and USE are expanded to a height variant, and three
	/// talk transitions also switch talk mode on. The remaining keys are handed to the base
	/// implementation.
	/// </summary>
	public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		followUpWithAnimation = followUp;
		// Takes the last character of gKey; Math.Min guards the empty string, where Substring(0)
		// yields "". For "TAKE" the result is "E", which matches neither "up" nor "down", so the
		// middle take clip plays.
		string text = gKey.Substring(gKey.Length - Math.Min(1, gKey.Length));
		switch (gKey)
		{
		case "TAKE":
			// These calls pass followUp true, which sets followUpWithAnimation again, so the
			// end-of-clip chaining stays on for take and use.
			PlayTakeAnimWithState(text, true);
			break;
		case "USE":
			PlayUseAnimWithState(text, true);
			break;
		case "Rob_Talk01_Trans_Idle01_Pos01":
		case "Rob_Talk01_Trans_Pos1_Pos4":
		case "Rob_Talk01_Trans_Pos1_Pos5":
			// Entering a talk stance: the flag makes a later PosN-to-Pos1 transition settle at
			// pose 1 instead of going back to idle.
			inTalkingPos = true;
			actAnimationHandler.PlayAnimationWithKey(gKey, false, false);
			AddDynamicsCounter();
			break;
		case "Rob_Talk01_Trans_Pos1_Idle01":
			// The flag is cleared and the counter removed before the clip starts, so the chain
			// ends in StandStill rather than back at pose 1.
			inTalkingPos = false;
			RemoveDynamicsCounter();
			actAnimationHandler.PlayAnimationWithKey(gKey, false, false);
			break;
		default:
			base.PlayAnimationWithGivenKey(gKey, true);
			break;
		}
	}

	/// <summary>
	/// Adds blinking to the base per-frame update: once lr reaches blinkTime (5 from Setup), the
	/// eyes blink and lr is set back to zero.
	/// </summary>
	protected override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter(e);
		if (lr >= blinkTime)
		{
			actAnimationHandler.BlinkWithEyes();
			lr = 0f;
		}
	}

	/// <summary>
	/// Goes from pose 1 to one of poses 2 to 6 by name. For example, "pointing" passes
	/// Trans_Pos1_Pos4 and Pos04 to PlayTalkPose. Any unknown name, including an empty one, sends
	/// the character back toward pose 1.
	/// </summary>
	public override void StartTransFor(string gPos)
	{
		switch (gPos)
		{
		case "argument01":
			PlayTalkPose("Rob_Talk01_Trans_Pos1_Pos2", "Rob_Talk01_Pos02");
			break;
		case "argument02":
			PlayTalkPose("Rob_Talk01_Trans_Pos1_Pos3", "Rob_Talk01_Pos03");
			break;
		case "pointing":
			PlayTalkPose("Rob_Talk01_Trans_Pos1_Pos4", "Rob_Talk01_Pos04");
			break;
		case "wondering":
			PlayTalkPose("Rob_Talk01_Trans_Pos1_Pos5", "Rob_Talk01_Pos05");
			break;
		case "confident":
			PlayTalkPose("Rob_Talk01_Trans_Pos1_Pos6", "Rob_Talk01_Pos06");
			break;
		default:
			ReturnToTalkPose1();
			break;
		}
	}

	/// <summary>
	/// Plays a reverse transition only while a held pose 2 to 6 is current. During pose 1 or any
	/// transition nothing is played, so a call mid-transition has no effect.
	/// </summary>
	private void ReturnToTalkPose1()
	{
		switch (actAnimationHandler.GetCurrentPlayingAnim())
		{
		case "Rob_Talk01_Pos02":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos2_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos03":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos3_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos04":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos4_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos05":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos5_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos06":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos6_Pos1", false, false);
			break;
		}
	}

	/// <summary>
	/// Drives the clip chains. When a clip ends, its key selects the next clip. Nothing happens
	/// when followUpWithAnimation is false. Take and use variants not listed here, such as
	/// TAKE_FQ_TOP, get no follow-up clip from this method.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		if (!followUpWithAnimation)
		{
			return;
		}
		string animName = e.AnimName;
		switch (animName)
		{
		case "Rob_Give_FQ_middle":
		case "Rob_Give_BQ_middle":
		case "Rob_Take_FQ_middle":
		case "Rob_Use_FQ_top":
		case "Rob_Use_FQ_middle":
			actAnimationHandler.PlayAnimationWithKey(IDLE_FQ, false, false);
			break;
		case "Rob_Talk01_Trans_Idle01_Pos01":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos01", false, false);
			break;
		case "Rob_Talk01_Trans_Pos1_Idle01":
			// Final step of leaving a talk stance; StandStill picks the idle or idle-pose clip
			// from the stored facing and idle-pose state.
			StandStill();
			break;
		case "Rob_Talk01_Trans_Pos1_Pos2":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos02", false, false);
			break;
		case "Rob_Talk01_Trans_Pos1_Pos3":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos03", false, false);
			break;
		case "Rob_Talk01_Trans_Pos1_Pos4":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos04", false, false);
			break;
		case "Rob_Talk01_Trans_Pos1_Pos5":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos05", false, false);
			break;
		case "Rob_Talk01_Trans_Pos1_Pos6":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos06", false, false);
			break;
		case "Rob_Talk01_Trans_Pos2_Pos1":
		case "Rob_Talk01_Trans_Pos3_Pos1":
		case "Rob_Talk01_Trans_Pos4_Pos1":
		case "Rob_Talk01_Trans_Pos5_Pos1":
		case "Rob_Talk01_Trans_Pos6_Pos1":
			// The same reverse transition serves two purposes: a pose change during talking
			// settles at pose 1, while StopTalk (which clears inTalkingPos first) continues to the
			// idle transition. Example: StopTalk in pose 3 plays Pos3 to Pos1, then Pos1 to
			// Idle01, then StandStill.
			if (inTalkingPos)
			{
				actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Pos01", false, false);
			}
			else
			{
				actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos1_Idle01", false, false);
			}
			break;
		case "R_FN_START":
			actAnimationHandler.PlayAnimationWithKey(FLUTE, false, false);
			break;
		case "R_FN_STOP":
		case "ANI_40.140":
			actAnimationHandler.PlayAnimationWithKey(IDLE_FQ, false, false);
			break;
		case "ANI_220.540":
			actAnimationHandler.PlayAnimationWithKey("ANI_220.550", false, false);
			break;
		case "Rob_Special_Flashb01":
			// After the first flashback clip, empty keys are passed to both the mood and talk
			// channels.
			actAnimationHandler.StartMoodAnimationWithKey(string.Empty, false);
			actAnimationHandler.StartTalkAnimationWithKey(string.Empty, true);
			break;
		}
	}

	/// <summary>
	/// Resets the walk state, then picks an idle clip. With an idle pose set and facing front, the
	/// stored mouth and eyes are restarted. Facing back, only the body pose plays. Without an idle
	/// pose, the face animations are removed first.
	/// </summary>
	public override void StandStill()
	{
		currentWalkDirection = WalkDirection.COUNT;
		if (idlePoseSet)
		{
			if (lastTimeStandingFront)
			{
				actAnimationHandler.PlayAnimationWithKey(IDLEPOSE_FQ, false, false);
				actAnimationHandler.StartTalkAnimationWithKey(idleMouth, true);
				actAnimationHandler.StartMoodAnimationWithKey(idleEyes, false);
			}
			else
			{
				actAnimationHandler.PlayAnimationWithKey(IDLEPOSE_BQ, false, false);
			}
			if (lastTimeStandingLeft)
			{
				// Orientation 1 is used when the last standing side was left, otherwise 2, in both
				// branches.
				SetOrientationTo(1);
			}
			else
			{
				SetOrientationTo(2);
			}
		}
		else
		{
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			if (lastTimeStandingFront)
			{
				actAnimationHandler.PlayAnimationWithKey(IDLE_FQ, false, false);
			}
			else
			{
				actAnimationHandler.PlayAnimationWithKey(IDLE_BQ, false, false);
			}
			if (lastTimeStandingLeft)
			{
				SetOrientationTo(1);
			}
			else
			{
				SetOrientationTo(2);
			}
		}
	}

	/// <summary>
	/// Stores the face keys and applies them at once by calling StandStill; they stay in effect
	/// until ResetIdlePose.
	/// </summary>
	public override void SetIdlePose(string gIdleMouth, string gIdleEyes)
	{
		idleMouth = gIdleMouth;
		idleEyes = gIdleEyes;
		idlePoseSet = true;
		StandStill();
	}

	/// <summary>
	/// Clears the idle pose and applies the plain idle at once; the stored keys become "default".
	/// </summary>
	public override void ResetIdlePose()
	{
		idlePoseSet = false;
		idleMouth = "default";
		idleEyes = "default";
		StandStill();
	}

	/// <summary>
	/// Empty override, so turn requests have no effect on this character.
	/// </summary>
	public override void TurnTo(bool up, bool left)
	{
	}

	/// <summary>
	/// The direction check keeps repeated calls in the same direction from restarting the clip.
	/// Every walk method here sets the speed to charHorizSpeed (840) and removes the face
	/// animations before the walk clip.
	/// </summary>
	public override void WalkLeft()
	{
		if (currentWalkDirection != WalkDirection.SIDE)
		{
			currentWalkDirection = WalkDirection.SIDE;
			lastTimeStandingFront = true;
			actCharacterSpeed = charHorizSpeed;
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			actAnimationHandler.PlayAnimationWithKey(WALK_S, false, false);
		}
	}

	public override void WalkFront()
	{
		// Unflipped, walking front plays WALK_F and faces front; flipped, it plays WALK_B and
		// faces back, the mirror of WalkBack.
		if (!isFlipped)
		{
			if (currentWalkDirection != WalkDirection.DOWN)
			{
				currentWalkDirection = WalkDirection.DOWN;
				lastTimeStandingFront = true;
				actCharacterSpeed = charHorizSpeed;
				actAnimationHandler.RemoveEyesAndMouthAnimations();
				actAnimationHandler.PlayAnimationWithKey(WALK_F, false, false);
			}
		}
		else if (currentWalkDirection != WalkDirection.UP)
		{
			currentWalkDirection = WalkDirection.UP;
			lastTimeStandingFront = false;
			actCharacterSpeed = charHorizSpeed;
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			actAnimationHandler.PlayAnimationWithKey(WALK_B, false, false);
		}
	}
	/// <summary>
	/// Lower-left is the front-quarter walk normally and the back-quarter walk when isFlipped is
	/// set; WalkQuarterUpperLeft does the reverse.
	/// </summary>
	public override void WalkQuarterLowerLeft()
	{
		if (!isFlipped)
		{
			if (currentWalkDirection != WalkDirection.SIDE_DOWN)
			{
				currentWalkDirection = WalkDirection.SIDE_DOWN;
				lastTimeStandingFront = true;
				actCharacterSpeed = charHorizSpeed;
				actAnimationHandler.RemoveEyesAndMouthAnimations();
				actAnimationHandler.PlayAnimationWithKey(WALK_FQ, false, false);
			}
		}
		else if (currentWalkDirection != WalkDirection.SIDE_UP)
		{
			currentWalkDirection = WalkDirection.SIDE_UP;
			lastTimeStandingFront = false;
			actCharacterSpeed = charHorizSpeed;
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			actAnimationHandler.PlayAnimationWithKey(WALK_BQ, false, false);
		}
	}

	public override void WalkQuarterUpperLeft()
	{
		if (!isFlipped)
		{
			if (currentWalkDirection != WalkDirection.SIDE_UP)
			{
				currentWalkDirection = WalkDirection.SIDE_UP;
				lastTimeStandingFront = false;
				actCharacterSpeed = charHorizSpeed;
				actAnimationHandler.RemoveEyesAndMouthAnimations();
				actAnimationHandler.PlayAnimationWithKey(WALK_BQ, false, false);
			}
		}
		else if (currentWalkDirection != WalkDirection.SIDE_DOWN)
		{
			currentWalkDirection = WalkDirection.SIDE_DOWN;
			lastTimeStandingFront = true;
			actCharacterSpeed = charHorizSpeed;
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			actAnimationHandler.PlayAnimationWithKey(WALK_FQ, false, false);
		}
	}

	/// <summary>
	/// The lastTimeStandingFront value set here decides whether StandStill later plays the front or
	/// back idle.
	/// </summary>
	public override void WalkBack()
	{
		if (!isFlipped)
		{
			if (currentWalkDirection != WalkDirection.UP)
			{
				currentWalkDirection = WalkDirection.UP;
				lastTimeStandingFront = false;
				actCharacterSpeed = charHorizSpeed;
				actAnimationHandler.RemoveEyesAndMouthAnimations();
				actAnimationHandler.PlayAnimationWithKey(WALK_B, false, false);
			}
		}
		else if (currentWalkDirection != WalkDirection.DOWN)
		{
			currentWalkDirection = WalkDirection.DOWN;
			lastTimeStandingFront = true;
			actCharacterSpeed = charHorizSpeed;
			actAnimationHandler.RemoveEyesAndMouthAnimations();
			actAnimationHandler.PlayAnimationWithKey(WALK_F, false, false);
		}
	}

	/// <summary>
	/// Only COUNT has a special role: it is the "not walking" value; the others record the clip
	/// last started.
	/// </summary>
	private enum WalkDirection
	{
		UP,
		SIDE,
		SIDE_UP,
		SIDE_DOWN,
		DOWN,
		COUNT
	}

	/// <summary>
	/// Facing back always plays the back middle take clip, whatever gState is. Facing front, "up"
	/// and "down" select their clips and anything else selects middle. The base AnimCompleted
	/// handler is then subscribed to the end event as well.
	/// </summary>
	public override void PlayTakeAnimWithState(string gState, bool followUp = true)
	{
		followUpWithAnimation = followUp;
		if (!lastTimeStandingFront)
		{
			actAnimationHandler.PlayAnimationWithKey(TAKE_BQ_MIDDLE, false, false);
		}
		else if (gState == "up")
		{
			actAnimationHandler.PlayAnimationWithKey(TAKE_FQ_TOP, false, false);
		}
		else if (gState == "down")
		{
			actAnimationHandler.PlayAnimationWithKey(TAKE_FQ_DOWN, false, false);
		}
		else
		{
			actAnimationHandler.PlayAnimationWithKey(TAKE_FQ_MIDDLE, false, false);
		}
		actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", AnimCompleted);
	}

	/// <summary>
	/// Same selection as PlayTakeAnimWithState, using the use clips.
	/// </summary>
	public override void PlayUseAnimWithState(string gState, bool followUp = true)
	{
		followUpWithAnimation = followUp;
		if (!lastTimeStandingFront)
		{
			actAnimationHandler.PlayAnimationWithKey(USE_BQ_MIDDLE, false, false);
		}
		else if (gState == "up")
		{
			actAnimationHandler.PlayAnimationWithKey(USE_FQ_TOP, false, false);
		}
		else if (gState == "down")
		{
			actAnimationHandler.PlayAnimationWithKey(USE_FQ_DOWN, false, false);
		}
		else
		{
			actAnimationHandler.PlayAnimationWithKey(USE_FQ_MIDDLE, false, false);
		}
		actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", AnimCompleted);
	}

	/// <summary>
	/// First call plays the idle-to-pose-1 transition, waits for its end through ReadyToTalk, and
	/// starts the blink counter. When already in the talk stance, the ready event is dispatched at
	/// once, since no transition is needed.
	/// </summary>
	public override void StartTalk()
	{
		if (!inTalkingPos)
		{
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Idle01_Pos01", false, false);
			actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
			AddDynamicsCounter();
		}
		else
		{
			RaltaVan.Events.Event gEvent = new RaltaVan.Events.Event(PlayerSprite.EVENT_TYPE_READY_TO_TALK, true, null);
			DispatchEvent(gEvent);
		}
	}

	/// <summary>
	/// Does nothing unless in the talk stance. The flag is cleared before ReturnFromTalkpose so
	/// that RcvAnimationHandlerEvent routes the reverse transitions toward idle.
	/// </summary>
	public override void StopTalk()
	{
		if (!inTalkingPos)
		{
			return;
		}
		inTalkingPos = false;
		// With an idle pose set, the face is left alone, so the idle face survives the end of
		// talking.
		if (!idlePoseSet)
		{
			actAnimationHandler.ResetMouthAndEyes();
		}
		StopTalking();
		// Forces the front-facing choice, so the StandStill at the end of the chain uses a front
		// idle clip.
		lastTimeStandingFront = true;
		ReturnFromTalkpose();
		RemoveDynamicsCounter();
	}

	/// <summary>
	/// Starts the way back to idle from wherever the talk stance is, including mid-transition. For
	/// example, if Trans_Pos1_Pos4 is playing, Trans_Pos4_Pos1 plays, and the chain then continues
	/// to idle. If the idle-to-pose-1 transition is still playing, nothing is started here.
	/// </summary>
	private void ReturnFromTalkpose()
	{
		switch (actAnimationHandler.GetCurrentPlayingAnim())
		{
		case "Rob_Talk01_Pos01":
		case "Rob_Talk01_Trans_Pos2_Pos1":
		case "Rob_Talk01_Trans_Pos3_Pos1":
		case "Rob_Talk01_Trans_Pos4_Pos1":
		case "Rob_Talk01_Trans_Pos5_Pos1":
		case "Rob_Talk01_Trans_Pos6_Pos1":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos1_Idle01", false, false);
			break;
		case "Rob_Talk01_Pos02":
		case "Rob_Talk01_Trans_Pos1_Pos2":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos2_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos03":
		case "Rob_Talk01_Trans_Pos1_Pos3":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos3_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos04":
		case "Rob_Talk01_Trans_Pos1_Pos4":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos4_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos05":
		case "Rob_Talk01_Trans_Pos1_Pos5":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos5_Pos1", false, false);
			break;
		case "Rob_Talk01_Pos06":
		case "Rob_Talk01_Trans_Pos1_Pos6":
			actAnimationHandler.PlayAnimationWithKey("Rob_Talk01_Trans_Pos6_Pos1", false, false);
			break;
		}
	}
}
