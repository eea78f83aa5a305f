/*
 * Drives an animated scene character through its AnimationHandler and mirrors each animation or
 * skin change into the shared game state set for the current location (GetLSSetForID on
 * ActLS.lsID). Per-frame work comes from EnterFrameEvent handlers. OnEnterFrameHandler advances
 * animation time, IdleCounterFunc waits out idleCounterMax before playing queuedIdleAnimName, and
 * DynamicsCounter accumulates time toward dynCounterMax. The first two do nothing while the
 * Seldevex container reports isPaused. Talking readiness is kept in InTalkingPos and announced
 * with EVENT_TYPE_READY_TO_TALK. Dispose unhooks the frame handlers through the cached dispatcher
 * and disposes the animation handler before base cleanup.
 */
using UnityEngine;

using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;

namespace RaltaVan.SeldevexObject
{ 
	public class CharacterObject : GeneralGameObject
	{
		/// <summary>
		/// Event type dispatched by StartTalk and ReadyToTalk once InTalkingPos has been set to
		/// true.
		/// </summary>
		public const string EVENT_TYPE_READY_TO_TALK = "characterIsReadyToTalk";

		
		public Vector2 BubbleAnchorPoint;
		/// <summary>
		/// Values for DefaultBubblePos; Init starts every character at BUBBLE_POS_RIGHT.
		/// </summary>
		public const int BUBBLE_POS_LEFT = 2;   
		public const int BUBBLE_POS_RIGHT = 1;  
		
		public Vector2 BubbleAnchorPointL;
		public Vector2 BubbleAnchorPointR;
		
		public AnimationHandler ActAnimationHandler;
		public LSAtlasManager AtlasMgr;

        // A counter for play dynamic counter the character has way to much time till it starts listenning to key events
        protected float dynCounter = 0;
        /// <summary>
        /// DynamicsCounter only adds time while dynCounter is below this value, so with both left
        /// at zero the counter never moves.
        /// </summary>
        protected float dynCounterMax = 0;
        [SerializeField]
        protected float dynamicsDelta = 0;

        protected bool waitingForIdle;                   // is character doesn't blink at the moment we should wait with queued animatio 
        [SerializeField]
        protected float idleTime = 0;                      // how long does character wait till next idle animation string is played
        protected float idleCounter = 0;                   // counter for blinking
        protected float idleCounterMax = 0;              // maximum to attain
        /// <summary>
        /// Animation key that IdleCounterFunc plays when the idle timer runs out; IdleReachedEnd
        /// resets that animation and clears this back to null.
        /// </summary>
        protected string queuedIdleAnimName = null; 
		
		public int DefaultBubblePos;
		public bool InTalkingPos;
		
		/// <summary>
		/// Bone name handed to the handler's GetCurrentPosition; it stays empty unless a subclass
		/// sets it.
		/// </summary>
		protected string rootBoneName = string.Empty;
		
		/// <summary>
		/// Guards AddDynamicsCounter against subscribing DynamicsCounter twice;
		/// RemoveDynamicsCounter and Dispose clear it so it can be added again.
		/// </summary>
		protected bool dynamicsCounterAdded = false;

		protected bool followUpWithAnimation = true;

		/// <summary>
		/// Filled lazily by AddDynamicsCounter; Dispose can only unhook handlers through this
		/// reference, so nothing is unhooked there if it is still null.
		/// </summary>
		protected DispatchEnterFrame enterframeDispatcher;

		/// <summary>
		/// The base constructor ignores its argument; objectID is only set by Init(string).
		/// </summary>
		protected CharacterObject(string gOID) : base(gOID) {}
		
		protected CharacterObject() {}

		/// <summary>
		/// Spine characters are shown or hidden through their GameObject's active flag; the others
		/// use the base SeldevexSprite visibility.
		/// </summary>
		public override bool Visible
		{
			get
			{
				if(ActAnimationHandler.isSpineAnimated)
                    return gameObject.activeSelf;
				return base.Visible;
			}
			
			set
			{
                if (ActAnimationHandler.isSpineAnimated)
                {
                    // Use this to stop currently playing
                    ActAnimationHandler.StopCurrentAnimation();
                    
                    gameObject.SetActive(value);
                }
				else
				{
					base.Visible = value;
				}
			}
		}

        public static CharacterObject CreateAndAddCharacterObject(GameObject owner, string gOID)
		{

			CharacterObject tmpGo = owner.AddComponent<CharacterObject>();

			// Init(string) comes first so the container, objectID and scale exist before the
			// parameterless virtual Init applies the character defaults, which sets ActScale to 1
			// a second time.
			tmpGo.Init(gOID);
			tmpGo.Init();
            
			return tmpGo;
		}
		
		
		protected virtual void Init() {
			ActScale = 1;
			DefaultBubblePos = BUBBLE_POS_RIGHT;
			InTalkingPos = false;
		}

        /// <summary>
        /// Plays gKey immediately, then writes that key into the saved state of the current
        /// location so the stored record names gKey as the character's animation.
        /// </summary>
        public virtual void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
		{
			ActAnimationHandler.PlayAnimationWithKey(gKey, true, false);
			// Without a game container there is no current location to record into, so only the
			// animation change takes effect.
			if(GameContainer.GetGC() == null) // We are in the gameinit
				return;
			int lObjRef = GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).CheckStatusOfObject((int)Script.ScriptType.ObjectType.Char, objectID);
			// With no record yet, one is created from the live localPosition, an empty layer, the
			// current Visible value and the current skin; otherwise the stored position, layer,
			// on-screen flag and skin are kept and only the animation key is replaced.
			if(lObjRef == GameStateLSSet.LS_GS_UNDEFINED)
			{
				GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetCharObjectWithID(objectID, gameObject.transform.localPosition, string.Empty, gKey, Visible, ActAnimationHandler.GetCurrentSkin());
			}
			else
			{
				RaltaVan.GameState.Objects.CharObject lObj = GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetCharObjectWithID(objectID);
				GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetCharObjectWithID(objectID, lObj.Position, lObj.CurrLayer, gKey, lObj.OnScreen, lObj.currentSkin);
			}
		}
		
		public virtual void PlaySubAnimationWithGivenKey(string gKey)
		{
			ActAnimationHandler.PlaySubAnimationWithKey( gKey );
		}
	
		/// <summary>
		/// Only Spine-animated characters change skin; for others the call does nothing. Unlike
		/// PlayAnimationWithGivenKey it needs a non-null GameContainer.GetGC(), because the state
		/// update here is not guarded.
		/// </summary>
		public virtual void SetSkin(string skinName, bool addToOld = false)
        {
            if (ActAnimationHandler.isSpineAnimated)
            {
				ActAnimationHandler.ChangeSkin(skinName, addToOld);
				// Same create-or-update as PlayAnimationWithGivenKey, except the stored animation
				// is whatever the handler reports as playing and an existing record also takes the
				// freshly changed skin.
				int lObjRef = GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).CheckStatusOfObject((int)Script.ScriptType.ObjectType.Char, objectID);
				if(lObjRef == GameStateLSSet.LS_GS_UNDEFINED)
				{
					GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetCharObjectWithID(objectID, gameObject.transform.localPosition, string.Empty, ActAnimationHandler.GetCurrentPlayingAnim(), Visible, ActAnimationHandler.GetCurrentSkin());
				}
				else
				{
					RaltaVan.GameState.Objects.CharObject lObj = GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetCharObjectWithID(objectID);
					GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetCharObjectWithID(objectID, lObj.Position, lObj.CurrLayer, ActAnimationHandler.GetCurrentPlayingAnim(), lObj.OnScreen, ActAnimationHandler.GetCurrentSkin());
				}
			}
		}
		
		/// <summary>
		/// Animation time only advances while the game is not paused, so pausing freezes the
		/// character's animation.
		/// </summary>
		public void OnEnterFrameHandler(EnterFrameEvent gEvent)
		{
			if(!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				ActAnimationHandler.AdvanceTime(gEvent.PassedTime);
			}
		}
		
		public AnimationHandler GetActAnimationHandler()
		{
			return ActAnimationHandler;
		}
		
		public virtual void StopTalking()
		{
			if (ActAnimationHandler)
				ActAnimationHandler.StopTalkAnimation();
		}

		public virtual void StartTalking()
		{
			if(ActAnimationHandler == null)	
				return;
			ActAnimationHandler.StartTalkAnimation();
		}
		
		public virtual void StartTalkingWithKey(string gKey)
		{
			if(ActAnimationHandler == null)	
				return;
			
			ActAnimationHandler.StartTalkAnimationWithKey(gKey, false);
		}
		
		public virtual void StartMood(string gMood, bool gLoop = true)
		{
			if(ActAnimationHandler == null)	
				return;
			ActAnimationHandler.StartMoodAnimationWithKey(gMood, gLoop);
		}
		
		/// <summary>
		/// Requires ActAnimationHandler to be set, since there is no null check here; it passes
		/// true where StartTalkingWithKey passes false.
		/// </summary>
		public virtual void StartMouth(string mouth)
        {
			ActAnimationHandler.StartTalkAnimationWithKey(mouth, true);
		}
		
		/// <summary>
		/// Counts idleCounter up by PassedTime. Example: idleCounterMax 3 and frames of 0.5 reach 3
		/// after six frames. The seventh resets the counter and, if the handler is not busy,
		/// unhooks this method and plays queuedIdleAnimName. If the handler is busy, the counter
		/// simply restarts and the wait repeats.
		/// </summary>
		public void IdleCounterFunc(EnterFrameEvent gEvent)
		{
			if(!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				if(idleCounter < idleCounterMax)
        	    {        
        	        idleCounter += gEvent.PassedTime; 
        	    }
        	    else
        	    {
                    idleCounter = 0; 
                    
                    // Check if character is playing onother SpineAnimation and wait with idle until done
                    if(!ActAnimationHandler.IsBusy)
                    {
                        // We'r done with idling so remove eventhandler and resest
                        GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= IdleCounterFunc;
                        // Zeroing the maximum means a later subscription fires on its first
                        // unpaused frame unless a new maximum is set first.
                        idleCounterMax = 0;
                        
                        ActAnimationHandler.PlayAnimationWithKey(queuedIdleAnimName, false, false);
                        // IdleReachedEnd removes this listener again, so it handles a single end
                        // of the idle animation.
                        this.AddEventListener<AnimationControlEvent>("animationReachedEnd", IdleReachedEnd);
                    }
        	    }
			}
		 }
		
		/// <summary>
		/// Runs once per idle animation. It unhooks itself, resets the played animation, and clears
		/// waitingForIdle and the queued key. It then hands over to StandStill, which is empty here
		/// and left to subclasses.
		/// </summary>
		private void IdleReachedEnd(AnimationControlEvent gEvent)
        {
            this.RemoveListener<AnimationControlEvent>("animationReachedEnd", IdleReachedEnd);
            if(queuedIdleAnimName != null)
			{
				ActAnimationHandler.ResetAnimationWithKey(queuedIdleAnimName);
			}
            waitingForIdle = false;
            queuedIdleAnimName = null;
            
            StandStill();
		}
		
		public virtual void StandStill() {}
	
		/// <summary>
		/// Marks the character ready at once; ReadyToTalk does the same but only after the handler
		/// reports animHandlerAnimREnd.
		/// </summary>
		public virtual void StartTalk()
        {
            InTalkingPos = true;
            Events.Event lGEvent = new Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
            DispatchEvent(lGEvent);
        }
		
		public virtual void StopTalk()
        {
            InTalkingPos = false;
		}
		
		public void ReadyToTalk(AnimationHandlerEvent gEvent)
        {
            // The listener removes itself so one animation end announces readiness only once.
            ActAnimationHandler.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
            InTalkingPos = true;
            Events.Event lGEvent = new Events.Event(CharacterObject.EVENT_TYPE_READY_TO_TALK, true, null);
            DispatchEvent(lGEvent);
		}

		public virtual void SetAnchorPointToX(int xPos, int yPos) {}
		
		public virtual void HandleFluteNotes(int gNote, bool gGlow) {}
		
		public void StopAllAnimations()
		{
			ActAnimationHandler.PauseCurrentlyPlayingAnimation();
		}
		
		/// <summary>
		/// Looks up the dispatcher by the EnterFrameDispatcher tag only on first use, then
		/// subscribes DynamicsCounter unless it is already subscribed.
		/// </summary>
		public void AddDynamicsCounter()
		{
			if(enterframeDispatcher == null)
			{
				enterframeDispatcher = GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>();
			}
			if(enterframeDispatcher != null && !dynamicsCounterAdded)
			{
				dynamicsCounterAdded = true;
				enterframeDispatcher.EnterFrameEvent += DynamicsCounter;
			}
            
		}
		/// <summary>
		/// Does nothing unless AddDynamicsCounter subscribed earlier; the character blinks once
		/// before the handler is unhooked.
		/// </summary>
		public void RemoveDynamicsCounter()
		{
			if(enterframeDispatcher != null && dynamicsCounterAdded)
			{
	            if (ActAnimationHandler != null)
	            {
	                ActAnimationHandler.BlinkWithEyes();
	            }
				dynamicsCounterAdded = false;
				enterframeDispatcher.EnterFrameEvent -= DynamicsCounter;
			}
            
		}
		
		/// <summary>
		/// Accumulates elapsed time but never resets dynCounter here. Example: dynCounterMax 2 and
		/// frames of 0.75 give 0.75, 1.5 and 2.25, after which the check fails and the value stays
		/// at 2.25.
		/// </summary>
		public virtual void DynamicsCounter(EnterFrameEvent e)
        {
            //this function is intended to call dynamics strings after a certain time was elapsed
            if (dynCounter < dynCounterMax)
            {
                dynCounter += e.PassedTime;
            }
		}
        
        /// <summary>
        /// Frame handlers are unhooked before the animation handler is disposed and nulled, because
        /// OnEnterFrameHandler and IdleCounterFunc dereference it.
        /// </summary>
        public override void Dispose()
        {
            
            RemoveChildren();
			if(enterframeDispatcher != null)
			{
				enterframeDispatcher.EnterFrameEvent -= OnEnterFrameHandler;
				enterframeDispatcher.EnterFrameEvent -= IdleCounterFunc;
				enterframeDispatcher.EnterFrameEvent -= DynamicsCounter;
				dynamicsCounterAdded = false;
			}
			if(ActAnimationHandler != null)
			{
				ActAnimationHandler.Dispose();
				ActAnimationHandler = null;
			}
			
            AtlasMgr = null;
            base.Dispose();
        }
		
		public virtual void StartTransFor(string gPos)
		{
			
		}

		/// <summary>
		/// Plays talkPose unless the handler is already playing the animation named by exception.
		/// </summary>
		protected virtual void PlayTalkPose(string talkPose, string exception = "")
		{
			if(ActAnimationHandler.GetCurrentPlayingAnim()!= exception)
			{
				ActAnimationHandler.PlayAnimationWithKey( talkPose , false, false);
			}
		}
		
		/// <summary>
		/// Without a handler this is just localPosition. With one, the root bone position is scaled
		/// by localScale in x and y, z is dropped, and localPosition is added. Example: root (10,
		/// 4), scale (2, -1) and localPosition (100, 50, 5) give (20, -4, 0) + (100, 50, 5) = (120,
		/// 46, 5).
		/// </summary>
		public virtual Vector3 GetCurrentPosition()
		{

            var lPos = Vector3.zero;
            if (ActAnimationHandler != null)
            {
                var lRootPos =  ActAnimationHandler.GetCurrentPosition(rootBoneName);
                var lScale = transform.localScale;
                var lScaledPos = new Vector3(lRootPos.x * lScale.x, lRootPos.y * lScale.y, 0);
			    lPos = lScaledPos + transform.localPosition;
            }
            else
            {
                lPos = transform.localPosition;
            }
			
			return lPos;
		}
	}
}
