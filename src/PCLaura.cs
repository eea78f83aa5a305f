/*
 * Drives one player character's sprite by turning game requests (walking, take, use and give
 * gestures, talking and idle poses, in a normal and a Hocker pose set) into keyed clips on the
 * inherited actAnimationHandler. Setup, called from Awake, registers every key-to-clip mapping and
 * subscribes RcvAnimationHandlerEvent to the handler's end event; Start then picks the opening
 * idle and skin. Talk poses run as a transition clip, a held pose and a return transition, and
 * RcvAnimationHandlerEvent chains the next clip when one ends. The inHockerState, inTalkingPos,
 * followUpWithAnimation, lastTimeStandingFront and idle-pose fields are shared by these paths and
 * decide which branch each method takes.
 */
using System;
using UnityEngine;
using RaltaVan;
using RaltaVan.Animation;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;
using RaltaVan.GameState;
using RaltaVan.LocationScreen;

public class PCLaura : PlayerSprite
{
	/// <summary>
	/// The methods below pass string literals equal to these constants, not the constants
	/// themselves. Changing a value here therefore changes no behaviour: the matching literal in
	/// SetupAnimations and in every switch must change with it.
	/// </summary>
	public const string CHAR_ID = "CH_10";

	public const string IDLE_FQ = "Laura_FQ_idle";

	public const string IDLE_BQ = "Laura_BQ_Idle";

	public const string WALK_B = "Laura_Walk_B";

	public const string WALK_BQ = "Laura_Walk_BQ";

	public const string WALK_S = "Laura_Walk_S";

	public const string WALK_FQ = "Laura_Walk_FQ";

	public const string WALK_F = "Laura_Walk_F";

	public const string IDLEPOSE_FQ = "Laura_FQ_Idlepose";

	public const string IDLEPOSE_BQ = "Laura_BQ_Idlepose";

	/// <summary>
	/// GIVE, TAKE and USE are the keys PlayAnimationWithGivenKey sends to the gesture methods
	/// instead of to the base player.
	/// </summary>
	public const string GIVE = "GIVE";

	public const string TAKE = "TAKE";

	public const string USE = "USE";

	/// <summary>
	/// These match the gState values that PlayTakeAnimWithState and PlayUseAnimWithState compare
	/// against. "up" picks the top clip and "down" the lower clip, while any other string,
	/// including "middle", picks the middle clip.
	/// </summary>
	public const string HEIGHT_MOD_DOWN = "down";

	public const string HEIGHT_MOD_MIDDLE = "middle";

	public const string HEIGHT_MOD_TOP = "up";

	public const string GIVE_FQ_MIDDLE = "Laura_Give_FQ_middle";

	public const string TAKE_BQ_MIDDLE = "Laura_BQ_Take_middle";

	public const string TAKE_BQ_TOP = "Laura_BQ_Take_top";

	public const string TAKE_FQ_TOP = "Laura_FQ_Take_top";

	public const string TAKE_FQ_MIDDLE = "Laura_FQ_Take_middle";

	public const string TAKE_FQ_DOWN = "Laura_FQ_Take_down";

	public const string USE_FQ_TOP = "Laura_FQ_Use_top";

	public const string USE_FQ_MIDDLE = "Laura_FQ_Use_middle";

	public const string USE_FQ_DOWN = "Laura_FQ_Use_down";

	public const string USE_BQ_MIDDLE = "Laura_BQ_Use_middle";

	public const string USE_BQ_TOP = "Laura_BQ_Use_top";

	/// <summary>
	/// Pose 1 is the hub of the talk set. Each other pose N has a TRANS_POS1_POSN clip into it and
	/// a TRANS_POSN_POS1 clip back, and no clip links two non-hub poses directly.
	/// </summary>
	public const string TALK01_POS1 = "Laura_Talk1pose1";

	public const string TRANS_POS1_POS2 = "Laura_Trans_Talk1pose1_pose2";

	public const string TRANS_POS2_POS1 = "Laura_Trans_Talk1pose2_pose1";

	public const string TALK01_POS2 = "Laura_Talk1pose2";

	public const string TRANS_POS1_POS3 = "Laura_Trans_Talk1pose1_pose3";

	public const string TRANS_POS3_POS1 = "Laura_Trans_Talk1pose3_pose1";

	public const string TALK01_POS3 = "Laura_Talk1pose3";

	public const string TRANS_POS1_POS4 = "Laura_Trans_Talk1pose1_pose4";

	public const string TRANS_POS4_POS1 = "Laura_Trans_Talk1pose4_pose1";

	public const string TALK01_POS4 = "Laura_Talk1pose4";

	public const string TRANS_POS1_POS5 = "Laura_Trans_Talk1pose1_pose5";

	public const string TRANS_POS5_POS1 = "Laura_Trans_Talk1pose5_pose1";

	public const string TALK01_POS5 = "Laura_Talk1pose5";

	public const string TRANS_POS1_POS6 = "Laura_Trans_Talk1pose1_pose6";

	public const string TRANS_POS6_POS1 = "Laura_Trans_Talk1pose6_pose1";

	public const string TALK01_POS6 = "Laura_Talk1pose6";

	public const string TRANS_POS1_POS7 = "Laura_Trans_Talk1pose1_pose7";

	public const string TRANS_POS7_POS1 = "Laura_Trans_Talk1pose7_pose1";

	public const string TALK01_POS7 = "Laura_Talk1pose7";

	public const string KNEBEL_ON = "Laura_Knebel_up";

	public const string KNEBEL_OFF = "Laura_Knebel_down";

	public const string WACHE_KNEBEL = "Laura_Hocker_GuardKnebel";

	/// <summary>
	/// This key is registered with a clip name that differs from it, so callers must use the key,
	/// not the clip name.
	/// </summary>
	public const string KNEBEL_SPECIAL = "ANI_00.10";

	public const string HOCKER_IDLE = "Laura_Hocker_Idle";

	public const string HOCKER_TALK02_POS1 = "Laura_Hocker_Talk2Pose1";

	public const string HOCKER_TRANS_POS1_POS2 = "Laura_Hocker_Trans_Talk2Pose1_pose2";

	public const string HOCKER_TRANS_POS2_POS1 = "Laura_Hocker_Trans_Talk2Pose2_pose1";

	public const string HOCKER_TALK02_POS2 = "Laura_Hocker_Talk2pose2";

	public const string HOCKER_TRANS_POS1_POS3 = "Laura_Hocker_Trans_Talk2Pose1_pose3";

	public const string HOCKER_TRANS_POS3_POS1 = "Laura_Hocker_Trans_Talk2Pose3_pose1";

	public const string HOCKER_TALK02_POS3 = "Laura_Hocker_Talk2pose3";

	public const string HOCKER_TRANS_POS1_POS4 = "Laura_Hocker_Trans_Talk2Pose1_pose4";

	public const string HOCKER_TRANS_POS4_POS1 = "Laura_Hocker_Trans_Talk2Pose4_pose1";

	public const string HOCKER_TALK02_POS4 = "Laura_Hocker_Talk2pose4";

	/// <summary>
	/// Eye keys come in open/blink pairs and mouth keys in closed/talk pairs. Within this class
	/// they are started only from the idleMouth and idleEyes values handed to SetIdlePose.
	/// </summary>
	public const string EYES_NORMAL_LEFT_OPEN = "default_open";

	public const string EYES_NORMAL_LEFT_BLINK = "default_blink";

	public const string EYES_NORMAL_LEFT_UP_OPEN = "normal_left_up_open";

	public const string EYES_NORMAL_LEFT_UP_BLINK = "normal_left_up_blink";

	public const string EYES_NORMAL_LEFT_DOWN_OPEN = "normal_left_down_open";

	public const string EYES_NORMAL_LEFT_DOWN_BLINK = "normal_left_down_blink";

	public const string EYES_NORMAL_RIGHT_OPEN = "normal_right_open";

	public const string EYES_NORMAL_RIGHT_BLINK = "normal_right_blink";

	public const string EYES_NORMAL_RIGHT_UP_OPEN = "normal_right_up_open";

	public const string EYES_NORMAL_RIGHT_UP_BLINK = "normal_right_up_blink";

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

	public const string EYES_SQUINT_LEFT_OPEN = "squint_left_open";

	public const string EYES_SQUINT_LEFT_BLINK = "squint_left_blink";

	public const string EYES_SQUINT_RIGHT_OPEN = "squint_right_open";

	public const string EYES_SQUINT_RIGHT_BLINK = "squint_right_blink";

	public const string EYES_ANNOYED_LEFT_OPEN = "annoyed_left_open";

	public const string EYES_ANNOYED_LEFT_BLINK = "annoyed_left_blink";

	public const string EYES_ANNOYED_RIGHT_OPEN = "annoyed_right_open";

	public const string EYES_ANNOYED_RIGHT_BLINK = "annoyed_right_blink";

	public const string EYES_SHOCKED_OPEN = "shocked_open";

	public const string EYES_SHOCKED_BLINK = "shocked_blink";

	public const string MOUTH_HAPPY_CLOSED = "happy_closed";

	public const string MOUTH_HAPPY_TALK = "happy_talk";

	public const string MOUTH_SERIOUS_CLOSED = "default_closed";

	public const string MOUTH_SERIOUS_TALK = "default_talk";

	/// <summary>
	/// These are the pose names StartTransFor accepts. The first six act only outside the Hocker
	/// state and the three hocker_ names with cases act only inside it. hocker_default matches no
	/// case, so like any unknown name it goes to ReturnToTalkPose1.
	/// </summary>
	public const string TALKPOSE_ARGUMENT01 = "argument01";

	public const string TALKPOSE_ARGUMENT02 = "argument02";

	public const string TALKPOSE_POINTING = "pointing";

	public const string TALKPOSE_WONDERING = "wondering";

	public const string TALKPOSE_ANGRY01 = "angry01";

	public const string TALKPOSE_ANGRY02 = "angry02";

	public const string TALKPOSE_HOCKER_NEUTRAL = "hocker_default";

	public const string TALKPOSE_HOCKER_ANNOYED = "hocker_annoyed";

	public const string TALKPOSE_HOCKER_ANGRY = "hocker_angry";

	public const string TALKPOSE_HOCKER_DEPRESSED = "hocker_depressed";

	/// <summary>
	/// When this clip ends, RcvAnimationHandlerEvent goes through PlayAnimationWithGivenKey to
	/// Laura_Hocker_Idle, which also sets InHockerState to true.
	/// </summary>
	public const string SPECIAL01 = "ANI_75.540";

	/// <summary>
	/// COUNT serves as "no walk in progress". It is the starting value and the value StandStill
	/// resets to.
	/// </summary>
	private PCLaura.WalkDirection currentWalkDirection = PCLaura.WalkDirection.COUNT;

	private float idleCounter;

	private float idleCounterMax;

	/// <summary>
	/// The talk-pose switches read this field directly. Write it through InHockerState so that the
	/// matching idle is played once Start has run.
	/// </summary>
	private bool inHockerState;

	/// <summary>
	/// Set in Start. Until then the InHockerState setter only stores the flag, because Start itself
	/// plays the idle that matches it.
	/// </summary>
	private bool started;

	private string queuedIdleAnimName;

	private string playingSubAnim;

	/// <summary>
	/// Setup assigns 2.6 during Awake, which replaces any value serialized on the component.
	/// </summary>
	[SerializeField]
	private float dynamicsDelta;

	private bool dynamicsCounterActive;

	/// <summary>
	/// idleMouth and idleEyes are the mouth and eye keys that StandStill starts along with the
	/// front idle pose.
	/// </summary>
	private string idleMouth;

	private string idleEyes;

	/// <summary>
	/// True between SetIdlePose and ResetIdlePose. It makes StandStill pick the Idlepose clips, and
	/// it makes StopTalk skip ResetMouthAndEyes.
	/// </summary>
	private bool idlePoseSet;

	/// <summary>
	/// UP, SIDE, SIDE_UP, SIDE_DOWN and DOWN pair one-to-one with WalkBack, WalkLeft,
	/// WalkQuarterUpperLeft, WalkQuarterLowerLeft and WalkFront.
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
	/// Switches between the normal and Hocker pose sets. After Start the setter plays the matching
	/// idle before storing the flag: Laura_Hocker_Idle for true, Laura_FQ_idle for false. It does
	/// this even when the value is unchanged. Before Start it only stores the flag.
	/// </summary>
	public bool InHockerState
	{
		get
		{
			return this.inHockerState;
		}
		set
		{
			if (this.started)
			{
				if (value)
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Idle", false, false);
				}
				else
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_idle", false, false);
				}
			}
			this.inHockerState = value;
		}
	}

	/// <summary>
	/// Setup runs in Awake so that objectID and the animation keys exist before Start reads
	/// objectID for the skin lookup and plays the first idle.
	/// </summary>
	private void Awake()
	{
		this.Setup();
	}

	private void Start()
	{
		this.started = true;
		// The lookup key is objectID plus "_skin", which is "CH_10_skin" once Setup has run. The
		// entry is applied below as a skin name unless it equals "EMPTY".
		string customDataSetEntry = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(this.objectID + "_skin");
		// Honours an InHockerState value assigned before Start, at a time when the setter could
		// not yet play a clip.
		if (this.inHockerState)
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Idle", false, false);
		}
		else
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_idle", false, false);
		}
		if (customDataSetEntry != "EMPTY")
		{
			this.actAnimationHandler.ChangeSkin(customDataSetEntry, false);
		}
		else
		{
			// With no stored skin entry, the handler falls back to the "Shadow-right" skin.
			this.actAnimationHandler.ChangeSkin("Shadow-right", false);
		}
	}

	/// <summary>
	/// Order matters here. The keys are registered before base.Setup, while objectID, the speeds
	/// and the timing values are assigned after it, so these values win over any that base.Setup
	/// sets.
	/// </summary>
	public override void Setup()
	{
		this.SetupAnimations();
		base.Setup();
		this.objectID = "CH_10";
		this.charHorizSpeed = 840f;
		this.charDiagSpeed = 540f;
		this.charVertSpeed = 480f;
		// Subscribes RcvAnimationHandlerEvent to the handler's end event, so that transitions
		// chain into held poses and gestures return to an idle.
		this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.RcvAnimationHandlerEvent));
		this.lastTimeStandingLeft = false;
		// Orientation 2 pairs with lastTimeStandingLeft false, the same pairing StandStill uses.
		this.SetOrientationTo(2);
		// Mathf.Round turns (56.25, 618.75) into (56, 619).
		this.charBubbleAnchorPointR = new Vector2(Mathf.Round(56.25f), Mathf.Round(618.75f));
		this.idleTime = 29f;
		this.dynamicsDelta = 2.6f;
		// blinkTime is the threshold DynamicsCounter compares against before it blinks.
		this.blinkTime = 5f;
	}

	/// <summary>
	/// Each call pairs a key with a clip name, and the key is what PlayAnimationWithKey and the
	/// event switches use. The boolean is true for the idle, walk, Knebel and looping mouth
	/// entries. It is false for every clip whose end RcvAnimationHandlerEvent reacts to. The last
	/// argument tags walks with "R_WALK" and gestures with R_ tags, and is empty for the rest.
	/// </summary>
	private void SetupAnimations()
	{
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_idle", "Laura_FQ_idle", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Idle", "Laura_BQ_Idle", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Idlepose", "Laura_FQ_Idlepose", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Idlepose", "Laura_BQ_Idlepose", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Walk_B", "Laura_Walk_B", true, "R_WALK");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Walk_BQ", "Laura_Walk_BQ", true, "R_WALK");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Walk_S", "Laura_Walk_S", true, "R_WALK");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Walk_FQ", "Laura_Walk_FQ", true, "R_WALK");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Walk_F", "Laura_Walk_F", true, "R_WALK");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Give_FQ_middle", "Laura_Give_FQ_middle", false, "R_GIVE_FRONT");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Take_top", "Laura_BQ_Take_top", false, "R_TAKE_UP");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Take_middle", "Laura_BQ_Take_middle", false, "R_TAKE_MIDDLE");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Take_top", "Laura_FQ_Take_top", false, "R_TAKE_UP");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Take_middle", "Laura_FQ_Take_middle", false, "R_TAKE_MIDDLE");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Take_down", "Laura_FQ_Take_down", false, "R_TAKE_DOWN");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Use_top", "Laura_FQ_Use_top", false, "R_USE_UP");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Use_middle", "Laura_FQ_Use_middle", false, "R_USE_MIDDLE");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_FQ_Use_down", "Laura_FQ_Use_down", false, "R_USE_DOWN");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Use_top", "Laura_BQ_Use_top", false, "R_USE_UP");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_BQ_Use_middle", "Laura_BQ_Use_middle", false, "R_USE_MIDDLE");
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose1", "Laura_Talk1pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose2", "Laura_Trans_Talk1pose1_pose2", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose2_pose1", "Laura_Trans_Talk1pose2_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose2", "Laura_Talk1pose2", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose3", "Laura_Trans_Talk1pose1_pose3", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose3_pose1", "Laura_Trans_Talk1pose3_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose3", "Laura_Talk1pose3", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose4", "Laura_Trans_Talk1pose1_pose4", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose4_pose1", "Laura_Trans_Talk1pose4_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose4", "Laura_Talk1pose4", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose5", "Laura_Trans_Talk1pose1_pose5", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose5_pose1", "Laura_Trans_Talk1pose5_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose5", "Laura_Talk1pose5", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose6", "Laura_Trans_Talk1pose1_pose6", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose6_pose1", "Laura_Trans_Talk1pose6_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose6", "Laura_Talk1pose6", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose1_pose7", "Laura_Trans_Talk1pose1_pose7", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Trans_Talk1pose7_pose1", "Laura_Trans_Talk1pose7_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Talk1pose7", "Laura_Talk1pose7", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Knebel_up", "Laura_Knebel_up", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Knebel_down", "Laura_Knebel_down", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_GuardKnebel", "Laura_Hocker_GuardKnebel", false, string.Empty);
		// The key and the clip name differ here and for ANI_75.540 below, and every switch in this
		// class uses the key.
		this.actAnimationHandler.AddGeneralAnimationInfo("ANI_00.10", "Laura_Hocker_ShakesOffKnebel", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Idle", "Laura_Hocker_Idle", true, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Talk2Pose1", "Laura_Hocker_Talk2Pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose1_pose2", "Laura_Hocker_Trans_Talk2Pose1_pose2", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose2_pose1", "Laura_Hocker_Trans_Talk2Pose2_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Talk2pose2", "Laura_Hocker_Talk2pose2", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose1_pose3", "Laura_Hocker_Trans_Talk2Pose1_pose3", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose3_pose1", "Laura_Hocker_Trans_Talk2Pose3_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Talk2pose3", "Laura_Hocker_Talk2pose3", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose1_pose4", "Laura_Hocker_Trans_Talk2Pose1_pose4", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Trans_Talk2Pose4_pose1", "Laura_Hocker_Trans_Talk2Pose4_pose1", false, string.Empty);
		this.actAnimationHandler.AddGeneralAnimationInfo("Laura_Hocker_Talk2pose4", "Laura_Hocker_Talk2pose4", false, string.Empty);
		// Eye and mouth entries use their own registration calls. StandStill starts them on top of
		// a body clip such as Laura_FQ_Idlepose.
		this.actAnimationHandler.AddEyeAnimationInfo("default_open", "Laura_eyes_normalLeft", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("default_blink", "Laura_eyes_normalLeft_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_left_up_open", "Laura_eyes_normalLeftUp", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_left_up_blink", "Laura_eyes_normalLeftUp_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_left_down_open", "Laura_eyes_normal_LeftDown", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_left_down_blink", "Laura_eyes_normal_LeftDown_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_right_open", "Laura_eyes_normalRight", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_right_blink", "Laura_eyes_normalRight_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_right_up_open", "Laura_eyes_normalRightUp", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("normal_right_up_blink", "Laura_eyes_normalRightUp_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_left_open", "Laura_eyes_madLeft", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_left_blink", "Laura_eyes_madLeft_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_left_down_open", "Laura_eyes_madLeftDown", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_left_down_blink", "Laura_eyes_madLeftDown_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_right_down_open", "Laura_eyes_madRightDown", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_right_down_blink", "Laura_eyes_madRightDown_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_right_up_open", "Laura_eyes_madRightTop", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("mad_right_up_blink", "Laura_eyes_madRightTop_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("sad_left_open", "Laura_eyes_sadLeft", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("sad_left_blink", "Laura_eyes_sadLeft_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("sad_right_open", "Laura_eyes_sadRight", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("sad_right_blink", "Laura_eyes_sadRight_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("shy_right_down_open", "Laura_eyes_shyRightDown", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("shy_right_down_blink", "Laura_eyes_shyRightDown_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("shocked_open", "Laura_eyes_shocked", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("shocked_blink", "Laura_eyes_shocked_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("squint_left_open", "Laura_eyes_squintLeft", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("squint_left_blink", "Laura_eyes_squintLeft_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("squint_right_open", "Laura_eyes_squintRight", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("squint_right_blink", "Laura_eyes_squintRight_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("annoyed_left_open", "Laura_eyes_annoyedLeft", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("annoyed_left_blink", "Laura_eyes_annoyedLeft_blink", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("annoyed_right_open", "Laura_eyes_annoyedRight", false, string.Empty);
		this.actAnimationHandler.AddEyeAnimationInfo("annoyed_right_blink", "Laura_eyes_annoyedRight", false, string.Empty);
		this.actAnimationHandler.AddMouthAnimationInfo("happy_closed", "Laura_Talk_Mouth_happy", false, string.Empty);
		this.actAnimationHandler.AddMouthAnimationInfo("happy_talk", "Laura_Talk_mouth_happy_loop", true, string.Empty);
		this.actAnimationHandler.AddMouthAnimationInfo("default_closed", "Laura_Talk_mouth_serious", false, string.Empty);
		this.actAnimationHandler.AddMouthAnimationInfo("default_talk", "Laura_Talk_mouth_serious_loop", true, string.Empty);
		// The end of this entry is matched in RcvAnimationHandlerEvent by its key, ANI_75.540.
		this.actAnimationHandler.AddGeneralAnimationInfo("ANI_75.540", "Laura_Hocker_PressDoll", false, string.Empty);
	}

	/// <summary>
	/// Sends a requested key either to a gesture method or to the base player, and first updates
	/// talk and Hocker state for the few keys that change them. followUp is stored so that
	/// RcvAnimationHandlerEvent knows whether to chain clips after this request.
	/// </summary>
	public override void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
	{
		this.followUpWithAnimation = followUp;
		string a = gKey.Substring(gKey.Length - Math.Min(1, gKey.Length));
		switch (gKey)
		{
		// The TAKE, USE and GIVE branches pass true, so followUpWithAnimation ends up true
		// whatever followUp was.
		case "TAKE":
			this.PlayTakeAnimWithState(a, true);
			return;
		case "USE":
			this.PlayUseAnimWithState(a, true);
			return;
		case "GIVE":
			this.PlayGiveAnimWithState(a, true);
			return;
		// Entering pose 1 directly counts as talking. inTalkingPos makes return transitions end on
		// pose 1 instead of calling StandStill, and the dynamics counter is added as StartTalk
		// does.
		case "Laura_Talk1pose1":
			this.inTalkingPos = true;
			this.AddDynamicsCounter();
			base.PlayAnimationWithGivenKey(gKey, true);
			return;
		// Going to a normal idle leaves the Hocker state, removes the dynamics counter and ends
		// talking. With started true, the setter first plays Laura_FQ_idle and the base call then
		// plays the requested key, so Laura_BQ_Idle still wins.
		case "Laura_FQ_idle":
		case "Laura_BQ_Idle":
			this.InHockerState = false;
			this.RemoveDynamicsCounter();
			this.inTalkingPos = false;
			base.PlayAnimationWithGivenKey(gKey, true);
			return;
		// After Start, setting the property already plays Laura_Hocker_Idle, and the base call
		// then plays the same key again.
		case "Laura_Hocker_Idle":
			this.InHockerState = true;
			base.PlayAnimationWithGivenKey(gKey, true);
			return;
		default:
			base.PlayAnimationWithGivenKey(gKey, true);
			return;
		}
	}

	/// <summary>
	/// Moves the sprite from its hub pose to a named talk pose. A name from the other pose set is
	/// ignored unless it matches inHockerState. For example, "pointing" outside the Hocker state
	/// passes Laura_Trans_Talk1pose1_pose4 and Laura_Talk1pose4 to PlayTalkPose. If that transition
	/// ends with followUpWithAnimation true, RcvAnimationHandlerEvent plays Laura_Talk1pose4.
	/// </summary>
	public override void StartTransFor(string gPos)
	{
		switch (gPos)
		{
		case "argument01":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose2", "Laura_Talk1pose2");
			}
			return;
		case "argument02":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose3", "Laura_Talk1pose3");
			}
			return;
		case "pointing":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose4", "Laura_Talk1pose4");
			}
			return;
		case "wondering":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose5", "Laura_Talk1pose5");
			}
			return;
		case "angry01":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose6", "Laura_Talk1pose6");
			}
			return;
		case "angry02":
			if (!this.inHockerState)
			{
				this.PlayTalkPose("Laura_Trans_Talk1pose1_pose7", "Laura_Talk1pose7");
			}
			return;
		case "hocker_angry":
			if (this.inHockerState)
			{
				this.PlayTalkPose("Laura_Hocker_Trans_Talk2Pose1_pose3", "Laura_Hocker_Talk2pose3");
			}
			return;
		case "hocker_annoyed":
			if (this.inHockerState)
			{
				this.PlayTalkPose("Laura_Hocker_Trans_Talk2Pose1_pose2", "Laura_Hocker_Talk2pose2");
			}
			return;
		case "hocker_depressed":
			if (this.inHockerState)
			{
				this.PlayTalkPose("Laura_Hocker_Trans_Talk2Pose1_pose4", "Laura_Hocker_Talk2pose4");
			}
			return;
		// Any other name goes to ReturnToTalkPose1, which leaves the clip unchanged if no held
		// pose is playing.
		default:
			this.ReturnToTalkPose1();
			return;
		}
	}

	/// <summary>
	/// Plays the return transition from the held pose now on the handler to pose 1. It matches only
	/// settled poses, not inbound transitions, and only when the pose set agrees with
	/// inHockerState; in every other case it does nothing. For example, with Laura_Talk1pose3
	/// playing outside the Hocker state it plays Laura_Trans_Talk1pose3_pose1. The end of that clip
	/// leads to pose 1 while inTalkingPos is true, or to StandStill otherwise.
	/// </summary>
	private void ReturnToTalkPose1()
	{
		string currentPlayingAnim = this.actAnimationHandler.GetCurrentPlayingAnim();
		switch (currentPlayingAnim)
		{
		case "Laura_Talk1pose2":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose2_pose1", false, false);
				return;
			}
			break;
		case "Laura_Talk1pose3":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose3_pose1", false, false);
				return;
			}
			break;
		case "Laura_Talk1pose4":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose4_pose1", false, false);
				return;
			}
			break;
		case "Laura_Talk1pose5":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose5_pose1", false, false);
				return;
			}
			break;
		case "Laura_Talk1pose6":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose6_pose1", false, false);
				return;
			}
			break;
		case "Laura_Talk1pose7":
			if (!this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose7_pose1", false, false);
				return;
			}
			break;
		case "Laura_Hocker_Talk2pose2":
			if (this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose2_pose1", false, false);
				return;
			}
			break;
		case "Laura_Hocker_Talk2pose3":
			if (this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose3_pose1", false, false);
				return;
			}
			break;
		case "Laura_Hocker_Talk2pose4":
			if (this.inHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose4_pose1", false, false);
				return;
			}
			break;
		}
	}

	/// <summary>
	/// Chains clips when the handler reports that one has ended. While followUpWithAnimation is
	/// false, no follow-up clip is started for any ending.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
	{
		if (!this.followUpWithAnimation)
		{
			return;
		}
		string animName = e.AnimName;
		switch (animName)
		{
		case "Laura_Hocker_Trans_Talk2Pose1_pose2":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Talk2pose2", false, false);
			return;
		case "Laura_Hocker_Trans_Talk2Pose1_pose3":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Talk2pose3", false, false);
			return;
		case "Laura_Hocker_Trans_Talk2Pose1_pose4":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Talk2pose4", false, false);
			return;
		// Return transitions land on the hub pose while talking continues. Once StopTalk has
		// cleared inTalkingPos, they hand over to StandStill, which picks the idle.
		case "Laura_Hocker_Trans_Talk2Pose2_pose1":
		case "Laura_Hocker_Trans_Talk2Pose3_pose1":
		case "Laura_Hocker_Trans_Talk2Pose4_pose1":
			if (this.inTalkingPos)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Talk2Pose1", false, false);
				return;
			}
			this.StandStill();
			return;
		// Front-quarter gestures return to the front-quarter idle, and back-quarter gestures
		// return to the back-quarter idle.
		case "Laura_Give_FQ_middle":
		case "Laura_FQ_Take_middle":
		case "Laura_FQ_Use_top":
		case "Laura_FQ_Use_middle":
		case "Laura_FQ_Use_down":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_idle", false, false);
			return;
		case "Laura_BQ_Take_middle":
		case "Laura_BQ_Take_top":
		case "Laura_BQ_Use_top":
		case "Laura_BQ_Use_middle":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_BQ_Idle", false, false);
			return;
		// Inbound transitions hand over to the held pose they lead into.
		case "Laura_Trans_Talk1pose1_pose2":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose2", false, false);
			return;
		case "Laura_Trans_Talk1pose1_pose3":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose3", false, false);
			return;
		case "Laura_Trans_Talk1pose1_pose4":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose4", false, false);
			return;
		case "Laura_Trans_Talk1pose1_pose5":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose5", false, false);
			return;
		case "Laura_Trans_Talk1pose1_pose6":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose6", false, false);
			return;
		case "Laura_Trans_Talk1pose1_pose7":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose7", false, false);
			return;
		case "Laura_Trans_Talk1pose2_pose1":
		case "Laura_Trans_Talk1pose3_pose1":
		case "Laura_Trans_Talk1pose4_pose1":
		case "Laura_Trans_Talk1pose5_pose1":
		case "Laura_Trans_Talk1pose6_pose1":
		case "Laura_Trans_Talk1pose7_pose1":
			if (this.inTalkingPos)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose1", false, false);
				return;
			}
			this.StandStill();
			return;
		// Going through PlayAnimationWithGivenKey, rather than straight to the handler, also sets
		// InHockerState to true.
		case "ANI_75.540":
			this.PlayAnimationWithGivenKey("Laura_Hocker_Idle", true);
			return;
		}
	}

	/// <summary>
	/// Picks the idle clip from three flags. idlePoseSet chooses the Idlepose clips over the plain
	/// idles, lastTimeStandingFront chooses front over back quarter, and InHockerState is checked
	/// inside each branch. For example, with idlePoseSet true, facing front and not Hocker, it
	/// plays Laura_FQ_Idlepose and starts idleMouth and idleEyes. The same flags facing back play
	/// Laura_BQ_Idlepose and start no mouth or eyes.
	/// </summary>
	public override void StandStill()
	{
		// Resetting to COUNT lets the next Walk call restart its clip, even in the direction
		// walked before stopping.
		this.currentWalkDirection = PCLaura.WalkDirection.COUNT;
		if (this.idlePoseSet)
		{
			if (this.lastTimeStandingFront)
			{
				if (this.InHockerState)
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Idle", false, false);
				}
				else
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Idlepose", false, false);
					// The mouth is started with true and the eyes with false, the same flags
					// StopTalk uses when it clears them.
					this.actAnimationHandler.StartTalkAnimationWithKey(this.idleMouth, true);
					this.actAnimationHandler.StartMoodAnimationWithKey(this.idleEyes, false);
				}
			}
			else if (this.InHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Idle", false, false);
			}
			else
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_BQ_Idlepose", false, false);
			}
			// Restores the orientation from lastTimeStandingLeft: 1 when true, 2 when false.
			if (this.lastTimeStandingLeft)
			{
				this.SetOrientationTo(1);
			}
			else
			{
				this.SetOrientationTo(2);
			}
		}
		else
		{
			if (this.lastTimeStandingFront)
			{
				if (this.InHockerState)
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Idle", false, false);
				}
				else
				{
					this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_idle", false, false);
				}
			}
			else if (this.InHockerState)
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_idle", false, false);
			}
			else
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_BQ_Idle", false, false);
			}
			if (this.lastTimeStandingLeft)
			{
				this.SetOrientationTo(1);
			}
			else
			{
				this.SetOrientationTo(2);
			}
		}
	}

	/// <summary>
	/// Stores the mouth and eye keys and shows them at once through StandStill. They are started
	/// only when the sprite faces front and is not in the Hocker state.
	/// </summary>
	public override void SetIdlePose(string gIdleMouth, string gIdleEyes)
	{
		this.idleMouth = gIdleMouth;
		this.idleEyes = gIdleEyes;
		this.idlePoseSet = true;
		this.StandStill();
	}

	/// <summary>
	/// Clears the pose flag so that StandStill plays the plain idle. The stored keys become
	/// "default", but they are not read again until SetIdlePose replaces them.
	/// </summary>
	public override void ResetIdlePose()
	{
		this.idlePoseSet = false;
		this.idleMouth = "default";
		this.idleEyes = "default";
		this.StandStill();
	}

	public override void TurnTo(bool up, bool left)
	{
	}

	/// <summary>
	/// Each Walk method acts only on a change of direction, so repeated calls in the same direction
	/// do not restart the clip. On a change it records whether the sprite now faces front for
	/// StandStill, sets the speed from charHorizSpeed, and drops the eye and mouth overlays before
	/// the walk clip starts.
	/// </summary>
	public override void WalkLeft()
	{
		if (this.currentWalkDirection != PCLaura.WalkDirection.SIDE)
		{
			this.currentWalkDirection = PCLaura.WalkDirection.SIDE;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;
			this.actAnimationHandler.RemoveEyesAndMouthAnimations();
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Walk_S", false, false);
		}
	}

	public override void WalkFront()
	{
		if (this.currentWalkDirection != PCLaura.WalkDirection.DOWN)
		{
			this.currentWalkDirection = PCLaura.WalkDirection.DOWN;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;
			this.actAnimationHandler.RemoveEyesAndMouthAnimations();
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Walk_F", false, false);
		}
	}

	public override void WalkQuarterLowerLeft()
	{
		if (this.currentWalkDirection != PCLaura.WalkDirection.SIDE_DOWN)
		{
			this.currentWalkDirection = PCLaura.WalkDirection.SIDE_DOWN;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;
			this.actAnimationHandler.RemoveEyesAndMouthAnimations();
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Walk_FQ", false, false);
		}
	}

	/// <summary>
	/// Upper-left and back walks mark the sprite as facing away, so the next StandStill picks a
	/// back-quarter idle.
	/// </summary>
	public override void WalkQuarterUpperLeft()
	{
		if (this.currentWalkDirection != PCLaura.WalkDirection.SIDE_UP)
		{
			this.currentWalkDirection = PCLaura.WalkDirection.SIDE_UP;
			this.lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charHorizSpeed;
			this.actAnimationHandler.RemoveEyesAndMouthAnimations();
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Walk_BQ", false, false);
		}
	}

	public override void WalkBack()
	{
		if (this.currentWalkDirection != PCLaura.WalkDirection.UP)
		{
			this.currentWalkDirection = PCLaura.WalkDirection.UP;
			this.lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charHorizSpeed;
			this.actAnimationHandler.RemoveEyesAndMouthAnimations();
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Walk_B", false, false);
		}
	}

	/// <summary>
	/// Chooses a take clip from facing and height. Facing away always plays Laura_BQ_Take_middle.
	/// Facing front, "up" plays the top clip, "down" the lower one and anything else the middle
	/// one. For example, gState "middle" facing front plays Laura_FQ_Take_middle, and with followUp
	/// true RcvAnimationHandlerEvent turns its end into Laura_FQ_idle.
	/// </summary>
	public override void PlayTakeAnimWithState(string gState, bool followUp = true)
	{
		this.followUpWithAnimation = followUp;
		if (!this.lastTimeStandingFront)
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_BQ_Take_middle", false, false);
		}
		else if (gState == "up")
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Take_top", false, false);
		}
		else if (gState == "down")
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Take_down", false, false);
		}
		else
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Take_middle", false, false);
		}
		// AnimCompleted is subscribed to the same end event that RcvAnimationHandlerEvent already
		// listens on.
		this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.AnimCompleted));
	}

	/// <summary>
	/// Uses the same selection as PlayTakeAnimWithState, but with the use clips, so facing away
	/// always gives Laura_BQ_Use_middle. Each use clip returns to its own quarter's idle through
	/// RcvAnimationHandlerEvent.
	/// </summary>
	public override void PlayUseAnimWithState(string gState, bool followUp = true)
	{
		this.followUpWithAnimation = followUp;
		if (!this.lastTimeStandingFront)
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_BQ_Use_middle", false, false);
		}
		else if (gState == "up")
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Use_top", false, false);
		}
		else if (gState == "down")
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Use_down", false, false);
		}
		else
		{
			this.actAnimationHandler.PlayAnimationWithKey("Laura_FQ_Use_middle", false, false);
		}
		this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.AnimCompleted));
	}

	/// <summary>
	/// Plays the single give clip whatever gState and facing are. Its end returns to Laura_FQ_idle
	/// through RcvAnimationHandlerEvent.
	/// </summary>
	public override void PlayGiveAnimWithState(string gState, bool followUp = true)
	{
		this.followUpWithAnimation = followUp;
		this.actAnimationHandler.PlayAnimationWithKey("Laura_Give_FQ_middle", true, false);
		this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", new EventDispatcher.EventDelegate<AnimationHandlerEvent>(this.AnimCompleted));
	}

	/// <summary>
	/// Puts the sprite into its talk stance if it is not there yet. It always dispatches
	/// EVENT_TYPE_READY_TO_TALK, so listeners get the event on repeated calls too. The stance
	/// follows the clip now playing: the Hocker idle goes to Laura_Hocker_Talk2Pose1, either normal
	/// idle goes to Laura_Talk1pose1, and any other clip is left running while inTalkingPos is
	/// still set.
	/// </summary>
	public override void StartTalk()
	{
		if (!this.inTalkingPos)
		{
			if (this.actAnimationHandler.GetCurrentPlayingAnim() == "Laura_Hocker_Idle")
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Talk2Pose1", false, false);
			}
			else if (this.actAnimationHandler.GetCurrentPlayingAnim() == "Laura_FQ_idle" || this.actAnimationHandler.GetCurrentPlayingAnim() == "Laura_BQ_Idle")
			{
				this.actAnimationHandler.PlayAnimationWithKey("Laura_Talk1pose1", false, false);
			}
			this.inTalkingPos = true;
			Event evt = new Event(PlayerSprite.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(evt);
			this.AddDynamicsCounter();
		}
		else
		{
			Event evt2 = new Event(PlayerSprite.EVENT_TYPE_READY_TO_TALK, true, null);
			this.DispatchEvent(evt2);
		}
	}

	/// <summary>
	/// Does nothing unless the sprite is talking. inTalkingPos is cleared before
	/// ReturnFromTalkpose, so that the end of the return transition makes RcvAnimationHandlerEvent
	/// call StandStill rather than replay pose 1.
	/// </summary>
	public override void StopTalk()
	{
		if (!this.inTalkingPos)
		{
			return;
		}
		// Empty keys clear the mood and talk overlays that talking or an idle pose started.
		this.actAnimationHandler.StartMoodAnimationWithKey(string.Empty, false);
		this.actAnimationHandler.StartTalkAnimationWithKey(string.Empty, true);
		this.inTalkingPos = false;
		// With an idle pose set, the mouth and eyes are not reset, because StandStill can start
		// idleMouth and idleEyes again.
		if (!this.idlePoseSet)
		{
			this.actAnimationHandler.ResetMouthAndEyes();
		}
		this.StopTalking();
		// Forcing front facing makes the StandStill that ends this sequence pick a front idle.
		this.lastTimeStandingFront = true;
		this.ReturnFromTalkpose();
		this.RemoveDynamicsCounter();
	}

	/// <summary>
	/// Unwinds whatever talk clip is current. Pose 1, a return transition already running, or
	/// Laura_Hocker_Talk2Pose1 go straight to StandStill. A held pose, or the transition into it,
	/// gets its return transition, which ends in StandStill through RcvAnimationHandlerEvent when
	/// followUpWithAnimation is true. Any other clip is left alone. For example, StopTalk during
	/// Laura_Trans_Talk1pose1_pose5 plays Laura_Trans_Talk1pose5_pose1.
	/// </summary>
	private void ReturnFromTalkpose()
	{
		string currentPlayingAnim = this.actAnimationHandler.GetCurrentPlayingAnim();
		switch (currentPlayingAnim)
		{
		case "Laura_Talk1pose1":
		case "Laura_Trans_Talk1pose2_pose1":
		case "Laura_Trans_Talk1pose3_pose1":
		case "Laura_Trans_Talk1pose4_pose1":
		case "Laura_Trans_Talk1pose5_pose1":
		case "Laura_Trans_Talk1pose6_pose1":
		case "Laura_Trans_Talk1pose7_pose1":
		case "Laura_Hocker_Talk2Pose1":
			this.StandStill();
			return;
		case "Laura_Talk1pose2":
		case "Laura_Trans_Talk1pose1_pose2":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose2_pose1", false, false);
			return;
		case "Laura_Talk1pose3":
		case "Laura_Trans_Talk1pose1_pose3":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose3_pose1", false, false);
			return;
		case "Laura_Talk1pose4":
		case "Laura_Trans_Talk1pose1_pose4":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose4_pose1", false, false);
			return;
		case "Laura_Talk1pose5":
		case "Laura_Trans_Talk1pose1_pose5":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose5_pose1", false, false);
			return;
		case "Laura_Talk1pose6":
		case "Laura_Trans_Talk1pose1_pose6":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose6_pose1", false, false);
			return;
		case "Laura_Talk1pose7":
		case "Laura_Trans_Talk1pose1_pose7":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Trans_Talk1pose7_pose1", false, false);
			return;
		case "Laura_Hocker_Talk2pose2":
		case "Laura_Hocker_Trans_Talk2Pose1_pose2":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose2_pose1", false, false);
			return;
		case "Laura_Hocker_Talk2pose3":
		case "Laura_Hocker_Trans_Talk2Pose1_pose3":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose3_pose1", false, false);
			return;
		case "Laura_Hocker_Talk2pose4":
		case "Laura_Hocker_Trans_Talk2Pose1_pose4":
			this.actAnimationHandler.PlayAnimationWithKey("Laura_Hocker_Trans_Talk2Pose4_pose1", false, false);
			return;
		}
	}

	/// <summary>
	/// Runs the base per-frame work first. Then, once lr reaches blinkTime (5, set in Setup), it
	/// blinks and sets lr back to 0.
	/// </summary>
	protected override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter(e);
		if (this.lr >= this.blinkTime)
		{
			this.actAnimationHandler.BlinkWithEyes();
			this.lr = 0f;
		}
	}
}
