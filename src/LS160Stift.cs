/*
 * Sets up a character that talks from two body poses, with mouth and eye animations and timed
 * blinking. Setup registers body, mouth and eye animations, mapping the local keys to clip names.
 * It then sets the bubble position, the blink interval and the animation-end listener. StartTalk
 * plays the idle-to-pos1 transition, registers ReadyToTalk and starts the dynamics counter.
 * RcvAnimationHandlerEvent then chains each transition into its talk loop, and StartTransFor moves
 * between pos1 and pos2. StopTalk returns to idle and removes the counter, and OnDestroy removes
 * it as well.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS160Stift : CharacterObject
{
		#region CONST MEMBERS
		/// <summary>
		/// Animation Constants
		/// </summary>
        public const string IDLE = "ANI_160.10";
        // --
        public const string SPECIAL01 = "ANI_160.11";
        // --
        public const string TRANS_IDLE_POS1 = "trans_idle_pos1";
        public const string TRANS_POS1_IDLE = "trans_pos1_idle";
        public const string TALK01_POS1 = "talk01_pos1";
        public const string TRANS_POS1_POS2 = "trans_pos1_pos2";
        public const string TRANS_POS2_POS1 = "trans_pos2_pos1";
        public const string TALK01_POS2 = "talk01_pos2";
        // --
        public const string MOUTH_CLOSED_HAPPY = "default_closed";
        public const string MOUTH_TALK_HAPPY = "default_talk";
        // --
        public const string EYES_OPEN_NEUTRAL = "default_open";
        public const string EYES_BLINK_NEUTRAL = "default_blink";

        /// <summary>
        /// The pose name that StartTransFor maps to pos2; "default" maps back to pos1.
        /// </summary>
        public const string TALKPOSE_SHOW = "show"; 
		#endregion
		#region STATIC MEMBERS
		#endregion
		#region PUBLIC MEMBERS
		#endregion
		#region PROPERTIES
		#endregion
		#region PRIVATE MEMBERS
		#endregion

		#region CONSTRUCTION
        public LS160Stift(){}
        void Awake()
        {
            Setup();
        }
        void OnDestroy()
        {
            RemoveDynamicsCounter();
        }
		#endregion
		#region PUBLIC METHODS
        public void Setup()
        {
            SetupAnimations();
            
            this.objectID = "CH_290";

            this.DefaultBubblePos = 2;
            this.BubbleAnchorPointL = new Vector2(1550, -480);
            this.ActScale = 1f;
            
            // This is the blink interval checked in DynamicsCounter.
            this.dynCounterMax = 4f;
            
            this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
        }
        public void SetupAnimations()
        {
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.IDLE, LS160Stift.IDLE, true, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.SPECIAL01, LS160Stift.SPECIAL01, false, string.Empty);
            // For these entries the key differs from the clip name. Callers and the switch in
            // RcvAnimationHandlerEvent use the key.
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TRANS_IDLE_POS1, "TransIdle01_talk01", false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TRANS_POS1_IDLE, "TransTalk01Pos1_Idle01", false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TALK01_POS1, "talk01_pose1", false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TRANS_POS1_POS2, "TransTalk01Pos1_Pos2", false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TRANS_POS2_POS1, "TransTalk01Pos2_Pos1", false, string.Empty);
            ActAnimationHandler.AddGeneralAnimationInfo(LS160Stift.TALK01_POS2, LS160Stift.TALK01_POS2, false, string.Empty);
            // Mouth and eye entries go to their own registration methods, separate from the body
            // animations above.
            ActAnimationHandler.AddMouthAnimationInfo(LS160Stift.MOUTH_CLOSED_HAPPY, "mouth_closed", false, string.Empty);
            ActAnimationHandler.AddMouthAnimationInfo(LS160Stift.MOUTH_TALK_HAPPY, "mouth_loop", true, string.Empty);
            ActAnimationHandler.AddEyeAnimationInfo(LS160Stift.EYES_OPEN_NEUTRAL, "talk_01_eyes_open", false, string.Empty);
            ActAnimationHandler.AddEyeAnimationInfo(LS160Stift.EYES_BLINK_NEUTRAL, "talk01_eyes_blink", false, string.Empty);
        }

        #region TALK BASE
        public override void StartTalk()
        {
            // The counter starts only on the path that plays the transition. When the character is
            // already in position, only the ready event is sent.
            if(!this.InTalkingPos)
            {
                ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE_POS1, false, false);

                this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
                AddDynamicsCounter();
            }
            else
            {
                Event e = new Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
                DispatchEvent(e);
            }
        }
        /// <summary>
        /// The flag is cleared before the transition plays, and blinking stops at once because the
        /// counter is removed.
        /// </summary>
        public override void StopTalk()
        {
            InTalkingPos = false;

            this.ActAnimationHandler.PlayAnimationWithKey(TRANS_POS1_IDLE, false, false);
            RemoveDynamicsCounter();
        }
        /// <summary>
        /// Only "show" and "default" act; any other pose name is ignored.
        /// </summary>
        public override void StartTransFor(string gPos)
        {
            if(gPos == TALKPOSE_SHOW)
            {
                PlayTalkPose(TRANS_POS1_POS2, TALK01_POS2);
            }
            else if(gPos == "default")
            {
                PlayTalkPose(TRANS_POS2_POS1, TALK01_POS1);
            }
        }
        #endregion
		#endregion
		#region PRIVATE METHODS
        /// <summary>
        /// The pose transitions end in their matching talk loops. Leaving to idle goes through
        /// PlayAnimationWithGivenKey, and SPECIAL01 also returns to IDLE.
        /// </summary>
        public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
        {
            switch (e.AnimName)
            {
                case LS160Stift.TRANS_IDLE_POS1:
                    ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1, false, false);
                    break;
                case LS160Stift.TRANS_POS1_IDLE:
                    this.PlayAnimationWithGivenKey(IDLE, true);
                    break;
                case TRANS_POS1_POS2:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS2, false, false);
                    break;
                case TRANS_POS2_POS1:
                    this.ActAnimationHandler.PlayAnimationWithKey(TALK01_POS1, false, false);
                    break;
                case LS160Stift.SPECIAL01:
                    ActAnimationHandler.PlayAnimationWithKey(LS160Stift.IDLE, false, false);
                    break;
                default:
                    break;
            }
        }
		#endregion
        #region OVERRIDE METHODS
        /// <summary>
        /// After the base update, a counter at or past dynCounterMax makes the eyes blink and
        /// resets to 0. With the 4 set in Setup, a blink follows about every 4 units of accumulated
        /// time while the counter is registered.
        /// </summary>
        public override void DynamicsCounter(EnterFrameEvent e)
        {
            base.DynamicsCounter(e);

            if (dynCounter >= dynCounterMax)
            {
                ActAnimationHandler.BlinkWithEyes();
                dynCounter = 0f;
            }
        }
        #endregion
}
