/*
 * Plays a named animation as one script step, on the main player, on a player object CH_00, CH_10
 * or CH_20, or on any other character. ExecuteStep picks the target by animActor and always
 * returns true, and the step finishes later through StepCompleted. When wait is false the step
 * completes as soon as the animation starts. When wait is true, a completion handler is subscribed
 * and completes the step when it fires. TAKE, USE and GIVE use dedicated player calls and finish
 * on the skeleton's first Spine event, or fall back to a timer or a player event when there is no
 * skeleton. Each handler removes its own subscription before completing.
 */
namespace RaltaVan.Script.ScriptType
{
	using System;
	using UnityEngine;
	using RaltaVan.Events;
	using RaltaVan.Animation;
	using RaltaVan.LocationScreen;
	using RaltaVan.GameState;
	using RaltaVan.Sound;
	using RaltaVan.Script.ScriptElements;
	using RaltaVan.SeldevexObject;
	using DG.Tweening;

	using Spine.Unity;
	using Spine;

	public class ScriptPlayAnim : ScriptStep
	{
		/// <summary>
		/// Either PLAYER_ID for the active player, CH_00, CH_10 or CH_20 for a player object looked
		/// up by ID, or the ID of any other character.
		/// </summary>
		private string animActor = string.Empty;
		private string animName = string.Empty;
		/// <summary>
		/// Appended to animName to form the animation key, or passed as the height state for TAKE,
		/// USE and GIVE.
		/// </summary>
		private string animExtraData = string.Empty;
		/// <summary>
		/// Filled by the factory from a "mouth.mood" string; an empty value means no mood or mouth
		/// change is started.
		/// </summary>
		private string mood = string.Empty;
		private string mouth = string.Empty;
		
		private const string PLAYER_ID = "PLAYER";
        private const string TAKE_ANIM = "TAKE";
        private const string USE_ANIM = "USE";
        private const string GIVE_ANIM = "GIVE";
        private const string NOPE = "P_NOPE";		
		
		private bool finishOnFrame = false;
		private bool wait = false;
		/// <summary>
		/// Length of the timer fallback in animation frames, counted at 12 frames per second by
		/// SpecialCounter.
		/// </summary>
		private float frameNrToFinish;
		/// <summary>
		/// Seconds accumulated by SpecialCounter while the game is not paused.
		/// </summary>
		private float passedTime;
		/// <summary>
		/// When true, the key is played as a sub-animation: mood and mouth are skipped, and the
		/// step listens for the sub-animation end event instead.
		/// </summary>
		private bool isSubAnim = false;
		/// <summary>
		/// Passed through unchanged to every player and character play call that takes it.
		/// </summary>
		private bool followUp = false;

		/// <summary>
		/// Kept so TransactionEventListener can unsubscribe from the same animation state it
		/// subscribed to.
		/// </summary>
		private Spine.Unity.SkeletonAnimation savedSkeletonAnim;
		/// <summary>
		/// Instances come from the factory's AddComponent call rather than from new.
		/// </summary>
		private ScriptPlayAnim() { }

		/// <summary>
		/// Create and add a new ScriptPlayAnim on gameObject owner.
		/// </summary>
		/// <returns>
		/// The created AFScriptPlayAnim.
		/// </returns>
		/// <param name='owner'>
		/// The GameObject that will get the new Script
		/// </param>
		/// <param name='gAnimActor'>
		/// The Character the will perform the anim ("PLAYER" for the main player character)
		/// </param>
		/// <param name='gAnimName'>
		/// The Anim Name WITHOUT ANY EXTRA DATA. 
		/// </param>
		/// <param name='gExtra'>
		/// The Extra Data that will get appended after the Anim Name.
		/// </param>
		/// <param name='gWait'>
		/// Should the Script wait till the animation finish?
		/// </param>		
		public static ScriptPlayAnim CreateAnddAddScriptPlayAnim(GameObject owner, string gAnimActor, string gAnimName, string gExtra = "", string mood = "", bool isSubAnim = false, bool gWait = true, bool followUp = true)
		{
            ScriptPlayAnim newAFScript = owner.AddComponent<ScriptPlayAnim>();			
			newAFScript.animActor = gAnimActor;
			newAFScript.animName = gAnimName;
			newAFScript.animExtraData = gExtra;			
			newAFScript.wait = gWait;			
			newAFScript.isSubAnim = isSubAnim;
            newAFScript.followUp = followUp;
			// Splitting on '.' reads a "mouth.mood" pair: "open.happy" gives mouth "open" and mood
			// "happy", while "happy" with no dot is all mood with no mouth. With three or more
			// parts only the first two are used, and an empty string gives one empty part, so both
			// stay empty.
			string[] tempMood = mood.Split('.');			
			if(tempMood.Length > 1)
			{
				newAFScript.mood = tempMood[1];
				newAFScript.mouth = tempMood[0];
			}
			else
			{
				newAFScript.mood = mood;
				newAFScript.mouth = string.Empty;
			}
            return newAFScript;
		}

        public override bool ExecuteStep()
        {
            GameContainer GC = GameContainer.GetGC();
            // The switch decides which lookup the actor ID needs: the active player, a player
            // object by ID, or a general character.
            switch (this.animActor)
            {
                case PLAYER_ID:
                    PlayerSprite tempPlayer = GC.ActLS.actPlayer;
                    this.PlayAnimationWithPlayer(tempPlayer);
                    break;
                case "CH_00":
				case "CH_10":
				case "CH_20":
                    PlayerSprite tempPlayerL = GameContainer.GetGC().ActLS.GetPlayerObjectByID(animActor);
					this.PlayAnimationWithPlayer(tempPlayerL);
                    break;
                default:
                    CharacterObject tempTalker = GameContainer.GetGC().ActLS.GetCharacterByID(animActor);
					// PlayAnimation(CharacterObject) handles a null character itself and also
					// completes the step when not waiting.
					this.PlayAnimation(tempTalker);
                    break;
            }
			
            // True only signals that the step started; completion is reported separately through
            // StepCompleted.
            return true;
		}
		
		private void PlayAnimationWithPlayer(PlayerSprite player)
		{
			if(player != null)
			{				
				if (this.animName == TAKE_ANIM)
                {
					PlayTakeAnimation(player, animExtraData);
                }
                else if (this.animName == USE_ANIM)
                {
					PlayUseAnimation(player, animExtraData);
                }
                else if (this.animName == GIVE_ANIM)
                {
					PlayGiveAnimation(player, animExtraData);
                }
                else if (this.animName == NOPE && GameContainer.GetGC().ActLS.actPlayer.objectID == "CH_20")
                {
                    player.SetOrientationTo(GameContainer.GetGC().ActLS.CheckOrientation());
                    PlayAnimation(player);									
                }
                else
                {
					PlayAnimation(player);                    
                }
				
				// Non-waiting steps complete here, right after the animation started; waiting
				// steps are completed later by whichever listener the play method registered.
				if(!this.wait)
				{	
					this.StepCompleted();
				}				
			}
			else
			{
				// A missing player still completes the step, so the script does not stay on this
				// step.
				Debug.LogWarning("ActPlayer not found for playing anim");
                StepCompleted();
			}
		}

        /// This method checks what kind of take anim should be played with the given player
        private void PlayTakeAnimation(PlayerSprite player, string heightState)
        {
            // The player is turned to the orientation the location screen computes before the take
            // animation starts.
            player.SetOrientationTo(GameContainer.GetGC().ActLS.CheckOrientation());
            player.PlayTakeAnimWithState(heightState, this.followUp);            
            if(this.wait)
            {
            	// Completion comes from the first Spine event this skeleton's animation state
            	// raises, whatever its name.
            	savedSkeletonAnim = player.actAnimationHandler.GetSkeletonAnimation();
            	
            	if(savedSkeletonAnim != null)
            	{
					savedSkeletonAnim.state.Event += TransactionEventListener;            		
            	}
            	else
            	{
            		// Without a skeleton the step ends on a timer: 6 frames at 12 per second is
            		// 0.5 seconds, counted by SpecialCounter on each enter-frame event.
            		this.frameNrToFinish = 6;
					this.passedTime = 0.0f;
					GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent += SpecialCounter;
            	}            	
            }
        }
        private void PlayUseAnimation(PlayerSprite player, string heightState)
        {
            player.SetOrientationTo(GameContainer.GetGC().ActLS.CheckOrientation());
            player.PlayUseAnimWithState(heightState, this.followUp);            
            if (this.wait)
            {
            	savedSkeletonAnim = player.actAnimationHandler.GetSkeletonAnimation();
            	
            	if(savedSkeletonAnim != null)
            	{
					savedSkeletonAnim.state.Event += TransactionEventListener;            		
            	}
            	else
            	{
                	// Without a skeleton, completion waits for the player's char-anim-complete
                	// event, handled by PlayerCharAnimComplete.
                	player.AddEventListener<RaltaVan.Events.Event>(PlayerSprite.EVENT_TYPE_CHAR_ANIM_COMPLETE, PlayerCharAnimComplete);
            	}
            }
        }
        private void PlayGiveAnimation(PlayerSprite player, string heightState)
        {
            player.SetOrientationTo(GameContainer.GetGC().ActLS.CheckOrientation());
            player.PlayGiveAnimWithState(heightState, this.followUp);            
            if (this.wait)
            {
            	savedSkeletonAnim = player.actAnimationHandler.GetSkeletonAnimation();
            	
            	if(savedSkeletonAnim != null)
            	{
					savedSkeletonAnim.state.Event += TransactionEventListener;            		
            	}
            	else
            	{
                	// Same fallback as for USE: PlayerCharAnimComplete finishes the step.
                	player.AddEventListener<RaltaVan.Events.Event>(PlayerSprite.EVENT_TYPE_CHAR_ANIM_COMPLETE, PlayerCharAnimComplete);
            	}
            }
        }
        
        private void TransactionEventListener(TrackEntry entry, Spine.Event e)
        {
			// Unsubscribing before clearing the reference keeps later Spine events of the same
			// state from completing the step again.
			savedSkeletonAnim.state.Event -= TransactionEventListener;
			savedSkeletonAnim = null;
			this.StepCompleted();
        }
		
        private void PlayAnimation(PlayerSprite player)
        {
			if(!this.isSubAnim)
			{
                // The key is animName with animExtraData appended, for example "IDLE" and "2" give
                // "IDLE2".
                player.PlayAnimationWithGivenKey(this.animName + animExtraData, this.followUp);
				// Mood and mouth are started only when the factory supplied them.
				if(mood != string.Empty)
				{
					player.StartMood(mood, true);
				}
				if(mouth != string.Empty)
				{
					player.StartMouth(mouth);
				}
            	// The non-waiting case is not completed here; PlayAnimationWithPlayer does that
            	// after this call returns.
            	if(this.wait)
            	{
                	player.AddEventListener<RaltaVan.Events.Event>("animHandlerAnimREnd", PlayerCharAnimComplete);	   
            	}
			}
			else
			{
                // Sub-animations take only the key; mood, mouth and followUp are not applied.
                player.PlaySubAnimationWithGivenKey(this.animName + animExtraData);

				if(this.wait)
				{
					player.AddEventListener<RaltaVan.Events.Event>("animHandlerSubAnimREnd", PlayerSubAnimComplete);
				}				
			}
        }

        /// <summary>
        /// Unlike the player overload, this one checks for null and completes the step itself when
        /// wait is false.
        /// </summary>
        private void PlayAnimation(CharacterObject character)
        {
        	if(character != null)
			{	
				if(!this.isSubAnim)
				{
            		character.PlayAnimationWithGivenKey(this.animName + animExtraData, this.followUp);
					if(mood != string.Empty)
					{
						character.StartMood(mood, true);
					}
					if(mouth != string.Empty)
					{
						character.StartMouth(mouth);
					}
            		if(this.wait)
            		{
                		character.AddEventListener<RaltaVan.Events.Event>("animHandlerAnimREnd", NpcAnimComplete);	   
            		}	
            		else
					{
						this.StepCompleted();
					}
				}
				else
				{
            		character.PlaySubAnimationWithGivenKey(this.animName + animExtraData);
					
					if(this.wait)
					{
						character.AddEventListener<RaltaVan.Events.Event>("animHandlerSubAnimREnd", NpcSubAnimComplete);
					}
					else
					{
						this.StepCompleted();
					}
				}				
			}
			else
			{
				Debug.LogWarning("NPC not found for playing anim");
                StepCompleted();
			}
        }
		
		public void SpecialCounter(EnterFrameEvent gEvent)
		{
			// Time is only added while the game is not paused, so a pause stretches the timer.
			if(!SeldevexContainer.GetTheSeldevex().isPaused)
			{
				this.passedTime += gEvent.PassedTime;

				// frameNrToFinish frames at 12 per second: 6 frames give 0.5 s, so per-frame times
				// of 0.2, 0.2 and 0.2 finish on the third call at 0.6 s.
				float currentTimeDuration = this.frameNrToFinish * 1f / 12f;
				
				if(this.passedTime >= currentTimeDuration)
				{
					// The counter is reset and the handler removed from the dispatcher before
					// completing, so it fires once.
					this.passedTime = 0.0f;
                    PlayerSprite player = GameContainer.GetGC().ActLS.actPlayer;
					GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>().EnterFrameEvent -= SpecialCounter;
					this.StepCompleted();
				}
			}
		}
		
        /// This is the EventListenerMethod that is called by the CharacterObject after the playAnimation
        public void NpcAnimComplete(RaltaVan.Events.Event gEvent)
        {
            // The character is looked up again by animActor rather than kept from ExecuteStep.
            CharacterObject character = GameContainer.GetGC().ActLS.GetCharacterByID(this.animActor);
            character.RemoveListener<RaltaVan.Events.Event>("animHandlerAnimREnd", NpcAnimComplete);
            this.StepCompleted();
        }

        /// This is the EventListenerMethod that is called by the CharacterObject after the playAnimation
        private void NpcSubAnimComplete(RaltaVan.Events.Event e)
        {
            CharacterObject character = GameContainer.GetGC().ActLS.GetCharacterByID(this.animActor);
			character.RemoveListener<RaltaVan.Events.Event>("animHandlerSubAnimREnd", NpcSubAnimComplete);
            this.StepCompleted();
        }
		
        /// This is the EventListenerMethod that is called by the PlayerSprite after the playAnimation
        public void PlayerCharAnimComplete(RaltaVan.Events.Event gEvent)
        {            
			// Serves both the char-anim-complete event from USE and GIVE and animHandlerAnimREnd
			// from PlayAnimation; the player is resolved as in ExecuteStep, PLAYER to the active
			// player and other IDs by lookup.
			PlayerSprite player = null;
			if(this.animActor == PLAYER_ID)
			{
				player = GameContainer.GetGC().ActLS.actPlayer;
			}	
			else
			{
				player = GameContainer.GetGC().ActLS.GetPlayerObjectByID(this.animActor);
			}
			
			// Each listener type is removed only if present; an absent one just logs a warning.
			if(player.HasEventListener(PlayerSprite.EVENT_TYPE_CHAR_ANIM_COMPLETE))
			{
				player.RemoveListener<RaltaVan.Events.Event>(PlayerSprite.EVENT_TYPE_CHAR_ANIM_COMPLETE, PlayerCharAnimComplete);
			}
			else
			{
				Debug.LogWarning("Trying to remove Listener i don't have type:PlayerSprite.EVENT_TYPE_CHAR_ANIM_COMPLETE on Object:" + player.gameObject.name);
			}
			if(player.HasEventListener("animHandlerAnimREnd"))
			{
				player.RemoveListener<RaltaVan.Events.Event>("animHandlerAnimREnd", PlayerCharAnimComplete);
			}	
			else
			{
				Debug.LogWarning("Trying to remove Listener i don't have type:AnimationHandlerEvent.ANIMATION_REACHED_END on Object:" + player.gameObject.name);
			}

            // The event's AnimName is compared with animName alone, without animExtraData; on a
            // mismatch the errors are logged and the step is not completed here.
            if ((gEvent as AnimationHandlerEvent).AnimName != this.animName)
			{
				Debug.LogError("ScriptPlayAnim::got anim event for anim:" + (gEvent as AnimationHandlerEvent).AnimName + " but expected:" + this.animName);
				Debug.LogError("type:"+ gEvent.type + " " + gEvent.target);
			}
			else
			{
				// stepWasCompleted guards against completing the same step twice.
				if(!stepWasCompleted)
				{
					this.StepCompleted();
				}
				else
				{
                    Debug.LogError("trying to complete already completed step!");
				}
			}
        }
        private void PlayerSubAnimComplete(RaltaVan.Events.Event gEvent)
        {
        	PlayerSprite player = null;
			if(this.animActor == PLAYER_ID)
			{
				player = GameContainer.GetGC().ActLS.actPlayer;
			}	
			else
			{
				player = GameContainer.GetGC().ActLS.GetPlayerObjectByID(this.animActor);
			}
			
			player.RemoveListener<RaltaVan.Events.Event>("animHandlerSubAnimREnd", PlayerSubAnimComplete);
			
			this.StepCompleted();
		}

		public override void SkipStep()
		{
		}
	}
}
