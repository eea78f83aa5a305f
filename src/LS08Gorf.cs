/*
 * Sets up a character that alternates between idle, talk and eating poses, all driven by the end
 * of each animation. Awake runs Setup, which gives the character its ID, starts the idle_P02 loop
 * and sets the speech bubble anchors. Setup also subscribes to the scene's enter-frame dispatcher
 * and applies the "honey" layer setting to the idle and talk animations. From then on
 * RcvAnimationHandlerEvent turns each finished transition into the next loop and keeps
 * InTalkingPos in step. StartTalk and StopTalk choose transitions from the animation currently
 * playing, and StartTalkingWithKey picks the mood from another character's layer state.
 */
using UnityEngine;

using RaltaVan;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Animation;

public class LS08Gorf : CharacterObject, SetUpAble 
{
		#region CONST MEMBERS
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
        public LS08Gorf()
		{
		}
        /// <summary>
        /// Setup has to run here because it adds the animation-end listener that every later
        /// transition depends on.
        /// </summary>
        void Awake()
        {
            Setup();
        }
        /// <summary>
        /// Detaches from the dispatcher so its event no longer holds a delegate to this destroyed
        /// object; the null check matches the conditional subscription in Setup.
        /// </summary>
        void OnDestroy()
        {
            if (enterframeDispatcher != null)
            {
                enterframeDispatcher.EnterFrameEvent -= OnEnterFrameHandler;
            }
        }
		#endregion
		#region PUBLIC METHODS
        /// <summary>
        /// Order matters: the end listener is added before idle_P02 starts, so an early end event
        /// is still handled.
        /// </summary>
        private void Setup()
        {
            objectID = "CH_360";

            ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
            ActAnimationHandler.PlayAnimationWithKey("idle_P02", true, false);

            // Both anchors share the same height and differ only in horizontal offset.
            BubbleAnchorPointL = new Vector2(-543.75f, -450f);
            BubbleAnchorPointR = new Vector2(281.25f, -450f);
            DefaultBubblePos = 1;


            //-- don't use real dynamics counter because of timing issues
            enterframeDispatcher = GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>();
            // The handler is attached only when the tagged object has a DispatchEnterFrame
            // component, which is why OnDestroy checks the same field before detaching.
            if (enterframeDispatcher != null)
            {
                //-- Add framebase
                enterframeDispatcher.EnterFrameEvent += OnEnterFrameHandler;
            }

            // Applies the same "honey" layer call, with false, to idle_P02 and to the four
            // transitions between idle_P02, talk_P00 and talk_P03.
            ActAnimationHandler.SetLayerOfAnim("idle_P02", "honey", false);

            ActAnimationHandler.SetLayerOfAnim("trans_talkP00_talkP03", "honey", false);
            ActAnimationHandler.SetLayerOfAnim("trans_talkP03_talkP00", "honey", false);

            ActAnimationHandler.SetLayerOfAnim("trans_idleP02_talkP00", "honey", false);
            ActAnimationHandler.SetLayerOfAnim("trans_talkP00_idleP02", "honey", false);
        }
        /// <summary>
        /// Satisfies SetUpAble; the actual setup is done by the private Setup called from Awake.
        /// </summary>
        public void SetUp()
        {
        }
		#endregion
		#region PRIVATE METHODS
        /// <summary>
        /// Each finished transition named "trans_X_Y" starts the loop for Y. Only the transitions
        /// into and out of talking change InTalkingPos, and they do so when the transition ends,
        /// not when it starts. An animation that matches none of the names and does not start with
        /// "eat" is ignored.
        /// </summary>
        private void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
        {
            if (e.AnimName == "trans_talkP00_talkP01")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P01", true, false);
            }
            else if (e.AnimName == "trans_talkP01_talkP00")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P00", true, false);
            }
            else if (e.AnimName == "trans_talkP00_talkP02")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P02", true, false);
            }
            else if (e.AnimName == "trans_talkP02_talkP00")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P00", true, false);
            }
            else if (e.AnimName == "trans_talkP00_talkP03")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P03", true, false);
            }
            else if (e.AnimName == "trans_talkP03_talkP00")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_P00", true, false);
            }
            else if (e.AnimName == "trans_idleP02_talkP00")
            {
                // The "default" mood animation starts only when the character arrives from
                // idle_P02, not when it moves between talk poses.
                ActAnimationHandler.PlayAnimationWithKey("talk_P00", false, false);
                ActAnimationHandler.StartMoodAnimationWithKey("default", true);
                InTalkingPos = true;
            }
            else if (e.AnimName == "trans_talkP00_idleP02")
            {
                ActAnimationHandler.PlayAnimationWithKey("idle_P02", false, false);
                InTalkingPos = false;
            }
            else if (e.AnimName == "trans_idleP01_talk_puppet")
            {
                ActAnimationHandler.PlayAnimationWithKey("talk_puppet", false, false);
                InTalkingPos = true;
            }
            else if (e.AnimName == "trans_talk_puppet_idleP01")
            {
                ActAnimationHandler.PlayAnimationWithKey("idle_P01", false, false);
                InTalkingPos = false;
            }
            else if(e.AnimName.Split('_')[0] == "eat")
            {
                // Any animation whose first underscore-separated part is "eat" chains into a
                // different eat pose, so eating keeps cycling. For example, "eat_left" ending
                // picks one of eat_right, eat_middle or eat_resisting.
                ActAnimationHandler.PlayAnimationWithKey(GetRandomEatPositionIgnoring(e.AnimName), false, false);
            }
        }
        /// <summary>
        /// Builds the list of the four eat names without the ignored one. Random.Range with int
        /// bounds excludes the upper bound, so the index runs from 0 to Count - 1. The list is
        /// never empty: an unknown name leaves all four candidates, and a known one leaves three.
        /// </summary>
        public string GetRandomEatPositionIgnoring(string gToIgnoreAnim)
        {
            System.Collections.Generic.List<string> availableAnims = new System.Collections.Generic.List<string>();
            if (gToIgnoreAnim != "eat_left")
            {
                availableAnims.Add("eat_left");
            }
            if (gToIgnoreAnim != "eat_right")
            {
                availableAnims.Add("eat_right");
            }
            if (gToIgnoreAnim != "eat_middle")
            {
                availableAnims.Add("eat_middle");
            }
            if (gToIgnoreAnim != "eat_resisting")
            {
                availableAnims.Add("eat_resisting");
            }
            int rndNum = Random.Range(0, availableAnims.Count);
            string rndAnimName = availableAnims[rndNum];
            return rndAnimName;
        }

        #endregion
        #region OVERRIDE METHODS
        /// <summary>
        /// Adds the passed time until the counter reaches dynCounterMax, then sets it to 0 on the
        /// following frame, and triggers nothing itself. With a maximum of 4 and steps of 1.5 it
        /// goes 1.5, 3.0, 4.5, then 0.
        /// </summary>
        public override void DynamicsCounter(EnterFrameEvent e)
        {
            if (dynCounter < dynCounterMax)
            {
                dynCounter += e.PassedTime;
            }
            else
            {
                dynCounter = 0;
            }
        }
        public override void PlaySubAnimationWithGivenKey(string gKey)
        {
            ActAnimationHandler.PlaySubAnimationWithKey(gKey);
        }
        /// <summary>
        /// If the character is not yet in a talking pose, the transition depends on the current
        /// loop: idle_P01 leads to the puppet pose, anything else to talk_P00. ReadyToTalk is
        /// registered for the end of that transition. If the character is already in position, the
        /// ready-to-talk event is sent at once.
        /// </summary>
        public override void StartTalk()
        {
            if (!InTalkingPos)
            {
                if (ActAnimationHandler.GetCurrentPlayingAnim() == "idle_P01")
                {
                    ActAnimationHandler.PlayAnimationWithKey("trans_idleP01_talk_puppet", false, false);

                    ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
                }
                else
                {
                    ActAnimationHandler.PlayAnimationWithKey("trans_idleP02_talkP00", false, false);
                    ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
                }                
            }
            else
            {
                Event e = new Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
                DispatchEvent(e);
            }
        }
        /// <summary>
        /// The flag is cleared at once rather than when the transition ends. Any current animation
        /// other than talk_puppet is treated as the talk_P00 pose.
        /// </summary>
        public override void StopTalk()
        {
            InTalkingPos = false;

            if(ActAnimationHandler.GetCurrentPlayingAnim()=="talk_puppet")
            {
                ActAnimationHandler.PlayAnimationWithKey("trans_talk_puppet_idleP01", false, false);
            }
            else
            {
                ActAnimationHandler.PlayAnimationWithKey("trans_talkP00_idleP02", false, false);
            }  
        }
        /// <summary>
        /// Looks up CH_14 in the set for the active ID. If that character exists and its idle_P02
        /// "honey" layer is not hidden, the requested mood is replaced by "talkingWithHoney";
        /// otherwise gMood is passed through unchanged.
        /// </summary>
        public override void StartTalkingWithKey(string gMood)
        {
            string moodKey = gMood;

            if (GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetCharObjectWithID("CH_14") != null)
            {
                if (!GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetCharObjectWithID("CH_14").GetLayerPropForAnimID("idle_P02").CheckForHiddenLayer("honey"))
                {
                    moodKey = "talkingWithHoney";
                }
            }

            ActAnimationHandler.StartTalkAnimationWithKey(moodKey, false);
        }
        #endregion
}
