/*
 * Drives the player character's sprite: it picks walk, stand, talk and item-handling animations on
 * actAnimationHandler, mirrors the sprite for left or right facing, and reports finished
 * animations as events. Facing is held in orientation, lastTimeStandingLeft and
 * lastTimeStandingFront. The walk methods, FlipChar and SetOrientationTo update these fields, and
 * StandStill reads them to choose a front or back standing pose. Take, use, give and the move into
 * talking subscribe to the handler's animHandlerAnimREnd event and unsubscribe in their completion
 * handler before dispatching EVENT_TYPE_CHAR_ANIM_COMPLETE or EVENT_TYPE_READY_TO_TALK. Several
 * virtual methods are empty here for subclasses to fill.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Starling;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.LocationScreen
{
	public class PlayerSprite :  GeneralGameObject
	{	

		/// <summary>
		/// SetOrientationTo treats LEFT and RIGHT as facing changes that may flip the sprite, and
		/// any other value as front or back.
		/// </summary>
		public const int LEFT = 1;
		public const int RIGHT = 2;
		
		public const int UP = 3;
		public const int DOWN = 4;
		
		public static int TAKEANIM_UP = 1;
		public static int TAKEANIM_DOWN = 3;
		public static int TAKEANIM_MIDDLE = 2;
		
		public static int USEANIM_UP = 1;
		public static int USEANIM_MIDDLE = 2;
		public static int USEANIM_DOWN = 3;
		
		public AnimationHandler actAnimationHandler;

		protected int device;
		protected TextureAtlas textureAtlas;
		public bool ActivationLocked{ get; set; }
		public int actPoly;
		/// <summary>
		/// StandStill reads both flags; lastTimeStandingLeft changes only in FlipChar, while
		/// lastTimeStandingFront is set by the walk methods, SetOrientationTo and StartTalk.
		/// </summary>
		protected bool lastTimeStandingLeft;
		protected bool lastTimeStandingFront;

 	 	protected float scaleFactor;

		public float charHorizSpeed;
		public float charVertSpeed;
		public float charDiagSpeed;
		public float actCharacterSpeed;

		[SerializeField] public string activeLS = string.Empty;

		public Vector2 charBubbleAnchorPointR;
		public Vector2 charBubbleAnchorPointL;
		public bool inTalkingPos;
		
		public float	actXSpeed;
		public float actYSpeed;
		
		public int orientation;

		/// <summary>
		/// Horizontal offset FlipChar applies to the handler so the mirrored sprite stays in place.
		/// </summary>
		[SerializeField] protected float  mcWidth;
		
		public bool animating;
		public bool isEmpty;
		/// <summary>
		/// DynamicsCounter adds frame time to lr while lr is below lt; with lt at 999.9, lr grows
		/// from 0 until it first reaches at least 999.9 and then stays.
		/// </summary>
		protected float lt = 999.9f;
		protected float lr;
		
		[SerializeField] protected float  idleTime;	
		[SerializeField] protected float  blinkTime;		
		protected bool blinkTrigger;						
		public bool idlePlaying;
		[SerializeField] public bool waitingForIdle;


		public static string EVENT_TYPE_CHAR_ANIM_COMPLETE = "scriptCharacterAnimComplete";
		public static string EVENT_TYPE_READY_TO_TALK = "characterIsReadyToTalk";

		protected bool followUpWithAnimation = true;

		public virtual void Setup (){
		
			this.isEmpty = false;

			ActScale = 1.0f;			
			
			ScrollFactor = 1.0f;

			orientation = LEFT;
			
			// Anchors are rounded to whole units: 168.75 becomes 169 and 618.75 becomes 619, while
			// -150 is unchanged.
			charBubbleAnchorPointR = new Vector2(168.75f,618.75f); charBubbleAnchorPointR = new Vector2(Mathf.Round(charBubbleAnchorPointR.x),Mathf.Round(charBubbleAnchorPointR.y));
																
		 	charBubbleAnchorPointL = new Vector2(-150,618.75f); charBubbleAnchorPointL = new Vector2(Mathf.Round(charBubbleAnchorPointL.x),Mathf.Round(charBubbleAnchorPointL.y));

			
			
			lastTimeStandingFront = true;
			lastTimeStandingLeft = false;

			// scaleFactor records the starting scale, which is 1 after the line above.
			this.scaleFactor = this.ActScale;
				
		}

		/// <summary>
		/// Frame time reaches the animation only while the game is not paused, so all animations
		/// freeze together.
		/// </summary>
		public void OnEnterFrameHandler ( EnterFrameEvent gEvent )
		{ 
			if(!SeldevexContainer.GetTheSeldevex().isPaused) {
				actAnimationHandler.AdvanceTime(gEvent.PassedTime);
			}
		}
		
		/// <summary>
		/// Builds a 30 fps handler on this object and returns it without storing it in
		/// actAnimationHandler.
		/// </summary>
		public AnimationHandler SetStage()
		{
			AnimationHandler tAH = AnimationHandler.CreateAndAddAnimationHandler(this.gameObject,30);

			return tAH;		
		}
		
		public AnimationHandler GetActAnimationHandler()
		{
			return actAnimationHandler;
		}
		
		/// <summary>
		/// Shrinks all three axes of this transform and ActScale by the same amount, e.g. 1.0 minus
		/// 0.25 gives 0.75; the mirroring in FlipChar lives on the handler's transform and is
		/// unaffected.
		/// </summary>
		public void ScaleDownByFloat(float gFloat)
		{
			this.transform.localScale = this.transform.localScale - Vector3.one*gFloat;
			this.ActScale = this.ActScale - gFloat;
		}
		
		public void ScaleUpByFloat(float gFloat)
		{
			this.transform.localScale = this.transform.localScale + Vector3.one*gFloat;
			this.ActScale = this.ActScale + gFloat;
		}
		
		/// <summary>
		/// Unlike the two methods above, this sets an absolute scale and discards earlier changes.
		/// </summary>
		public void SetScaleToValue(float gFloat)
		{
			this.transform.localScale =  Vector3.one*gFloat;
			this.ActScale = gFloat;		
		}
		
		/// <summary>
		/// Each walk method plays its animation, shows the handler, records front or back, and
		/// picks the speed: horizontal for left, vertical for front and back, diagonal for the
		/// quarter directions. They do not flip the sprite.
		/// </summary>
		public virtual void WalkLeft()
		{
			actAnimationHandler.PlayAnimationWithKey("walkLeft",false,false);
			actAnimationHandler.Visible = true;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charHorizSpeed;
		}
		
		public virtual void StandStill()
		{ 	
			// A pending idle is cancelled only when both flags are set.
			if(waitingForIdle && idlePlaying)
			{
				waitingForIdle = false;
				idlePlaying = false;			
				this.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd",IdleReachedEnd); 
			}

			actAnimationHandler.Visible = true;
			this.inTalkingPos = false;
			// Front poses use standFL and back poses standBL for either side; left or right comes
			// from SetOrientationTo flipping the sprite. The current-animation check avoids
			// restarting a pose that is already playing.
			if(lastTimeStandingLeft)
			{
				if(lastTimeStandingFront)
				{
					this.SetOrientationTo(LEFT);
					if(actAnimationHandler.GetCurrentPlayingAnim() != "standFL")
					{
						actAnimationHandler.PlayAnimationWithKey("standFL",false,false);
					}
					
				}else
				{
					this.SetOrientationTo(LEFT);
					
					if(actAnimationHandler.GetCurrentPlayingAnim() != "standBL")
					{
						actAnimationHandler.PlayAnimationWithKey("standBL",false,false);
					}
				}
			
			}else
			{
				if(lastTimeStandingFront)
				{
					this.SetOrientationTo(RIGHT);
					if(actAnimationHandler.GetCurrentPlayingAnim() != "standFL")
					{
						actAnimationHandler.PlayAnimationWithKey("standFL",false,false);
					}
				}else
				{
					this.SetOrientationTo(RIGHT);
					if(actAnimationHandler.GetCurrentPlayingAnim() != "standBL")
					{
						actAnimationHandler.PlayAnimationWithKey("standBL",false,false);
					}
				}
			}

		}
		
		public virtual void SetIdlePose(string gIdleMouth, string gIdleEyes)
		{
			
		}
		
		public virtual void ResetIdlePose()
		{
			
		}
		
		/// <summary>
		/// Unlike StandStill, TurnTo restarts the standing pose even if it is already playing.
		/// </summary>
		public virtual void TurnTo(bool up,bool left)
		{	
			if(left)
			{
				if(up)
				{
					this.SetOrientationTo(LEFT);
					actAnimationHandler.PlayAnimationWithKey("standBL",false,false);
				}else
				{
					this.SetOrientationTo(LEFT);
					actAnimationHandler.PlayAnimationWithKey("standFL",false,false);
				}

			}else
			{
				if(up)
				{
					this.SetOrientationTo(RIGHT);
					actAnimationHandler.PlayAnimationWithKey("standBL",false,false);
				}else
				{
					this.SetOrientationTo(RIGHT);
					actAnimationHandler.PlayAnimationWithKey("standFL",false,false);
				}
			}
		}	
		
		
		public virtual void WalkFront()
		{		actAnimationHandler.PlayAnimationWithKey("walkFront",false,false);
			actAnimationHandler.Visible = true;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charVertSpeed;
		}
		
		public virtual void WalkQuarterLowerLeft()
		{
			actAnimationHandler.PlayAnimationWithKey("walkQuarterLowerLeft",false,false);
			actAnimationHandler.Visible = true;
			this.lastTimeStandingFront = true;
			this.actCharacterSpeed = this.charDiagSpeed;
		}
		
		public virtual void WalkQuarterUpperLeft()
		{
			actAnimationHandler.PlayAnimationWithKey("walkQuarterUpperLeft",false,false);
			actAnimationHandler.Visible = true;
			this.lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charDiagSpeed;
		}
		
		public virtual void WalkBack()
		{
			actAnimationHandler.PlayAnimationWithKey("walkBack",false,false);
			actAnimationHandler.Visible = true;
			this.lastTimeStandingFront = false;
			this.actCharacterSpeed = this.charVertSpeed;
		}
		
		public virtual void PlayTakeAnimWithState(string gState,bool followUp = true)
		{
			string tStateString;
		
			// The state is appended to the prefix, so "up" plays "take_up"; use_ and give_ follow
			// the same pattern.
			tStateString = "take_"+gState;

			actAnimationHandler.PlayAnimationWithKey(tStateString,true,false);
			// The listener is added after the animation starts, and AnimCompleted removes it, so
			// each call produces one completion event.
			this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd",AnimCompleted);
			
		}
		
		/// <summary>
		/// Removes itself before dispatching, so a later animation end does not repeat the event.
		/// </summary>
		protected void AnimCompleted(AnimationHandlerEvent e)
		{
			this.actAnimationHandler.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd",AnimCompleted);	
			Event tEvent = new Event( EVENT_TYPE_CHAR_ANIM_COMPLETE, false, null );
			DispatchEvent( tEvent );
		}
		
		public virtual void PlayUseAnimWithState(string gState, bool followUp = true)
		{
			this.followUpWithAnimation = followUp;
			
			string tStateString;
			
			tStateString = "use_"+gState;
			
			actAnimationHandler.PlayAnimationWithKey(tStateString,true,false);
			this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd",AnimCompleted);
			
		}
		
		public virtual void PlayGiveAnimWithState(string gState, bool followUp = true)
		{
			this.followUpWithAnimation = followUp;
			
			string tStateString;
			
			tStateString = "give_"+gState;
			
			actAnimationHandler.PlayAnimationWithKey(tStateString,true,false);
			
			this.actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd",AnimCompleted);
			
		}
		
		/// <summary>
		/// No end listener is added here, so no completion event follows this animation.
		/// </summary>
		public virtual void PlayAnimationWithGivenKey(string gKey, bool followUp = true)
		{
			this.followUpWithAnimation = followUp;
			
			actAnimationHandler.PlayAnimationWithKey(gKey,false,false);
		}
		
		public virtual void PlaySubAnimationWithGivenKey(string gKey)
		{
			actAnimationHandler.PlaySubAnimationWithKey(gKey);
		}
		
		public virtual void StartTalk()
		{					
			// Blink and idle handlers are removed from this object's own listeners so they cannot
			// interrupt the talk pose.
			this.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd",BlinkReachedEnd);   
			this.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd",IdleReachedEnd);   
		 	
			// have to put him into talk position first
			if(!inTalkingPos)
			{
				actAnimationHandler.Visible = true;
				actAnimationHandler.PlayAnimationWithKey("trans_idle_P01",false,false);
				actAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd",ReadyToTalk);
				this.lastTimeStandingFront = true;
			}else
			{
				Event	tEvent = new Event( EVENT_TYPE_READY_TO_TALK, true, null );
				DispatchEvent( tEvent );
			}
			
			
		}
		
		public void ReadyToTalk(AnimationHandlerEvent e)
		{
			// Unsubscribes first so that later animation ends do not fire ready-to-talk again.
			actAnimationHandler.RemoveListener<AnimationHandlerEvent>("animHandlerAnimREnd",ReadyToTalk);
			this.inTalkingPos = true;
        	Event	tEvent = new Event( EVENT_TYPE_READY_TO_TALK, true, null );
			DispatchEvent( tEvent );
		}
		
		public void StopTalking()
		{
			
			actAnimationHandler.StopTalkAnimation();			
			
		}
		
		public void StartTalkingWithKey(string gKey)
		{
			
			actAnimationHandler.StartTalkAnimationWithKey(gKey,false);			
			
		}
		
		/// <summary>
		/// Does nothing unless in talking position; it stops the mouth animation and plays the
		/// reverse transition, with no event.
		/// </summary>
		public virtual void StopTalk()
		{
		 	
		 	if(inTalkingPos)
			{
				this.inTalkingPos = false;
							
				this.StopTalking();
				actAnimationHandler.PlayAnimationWithKey("trans_P01_idle",false,false);
			}

		}
		
		public virtual void BlinkReachedEnd(AnimationHandlerEvent e)
		{
		 	
		
		}
		
		public virtual void IdleReachedEnd(AnimationHandlerEvent e)
		{
		 

		}
			
		public void SetOrientationTo(int gOrientation)
		{
			// A flip happens only when the facing actually changes, so repeated LEFT calls do not
			// toggle the sprite.
			if(gOrientation == LEFT || gOrientation == RIGHT)
			{
				if(orientation != gOrientation)
				{
					this.FlipChar();
				}
			}else
			{ // is front or back
				// Any value other than UP, including DOWN, counts as front. StandStill calls back
				// in here only with LEFT or RIGHT, so the calls do not recurse further.
				if(gOrientation == UP)
				{
					lastTimeStandingFront = false;
				}else
				{
					lastTimeStandingFront = true;
				}
				this.StandStill();
			}
		}
		
		/// <summary>
		/// Each call toggles facing: it negates the handler's x scale and sets its local x to
		/// mcWidth when turning right or -mcWidth when turning left, e.g. 200 or -200 for mcWidth
		/// 200.
		/// </summary>
		public void FlipChar()
		{ 	
			Vector3 tCharScale;
			
			Vector3 tCharPos;
			
			if(this.orientation == LEFT)
			{
				
				tCharScale = new Vector3(actAnimationHandler.transform.localScale.x*-1f,actAnimationHandler.transform.localScale.y ,actAnimationHandler.transform.localScale.z);
				
				actAnimationHandler.transform.localScale = tCharScale;
				
				tCharPos = new Vector3(mcWidth,actAnimationHandler.transform.localPosition.y ,actAnimationHandler.transform.localPosition.z);
				
				actAnimationHandler.transform.localPosition = tCharPos;
				
				this.orientation = RIGHT;
				this.lastTimeStandingLeft = false;
			}else
			{			
				
				tCharScale = new Vector3(actAnimationHandler.transform.localScale.x*-1f,actAnimationHandler.transform.localScale.y ,actAnimationHandler.transform.localScale.z);
				
				actAnimationHandler.transform.localScale = tCharScale;
				
				tCharPos = new Vector3(-mcWidth,actAnimationHandler.transform.localPosition.y ,actAnimationHandler.transform.localPosition.z);
				
				actAnimationHandler.transform.localPosition = tCharPos;
								
				this.orientation = LEFT;
				this.lastTimeStandingLeft = true;
			}
			
			
		}
		
		
		public void StartMood(string gMood,bool gLoop = true)
		{
			actAnimationHandler.StartMoodAnimationWithKey(gMood,gLoop);
		}

		public virtual void StartMouth(string mouth)
		{
			actAnimationHandler.StartTalkAnimationWithKey(mouth,true);
		}
		
		public void StartSubAnimationWith(string gSubAni)
		{
			actAnimationHandler.PlaySubAnimationWithKey(gSubAni);	
		}
		
		public virtual void StartTransFor(string gPos)
		{
		
		}		
	
		protected virtual void PlayTalkPose(string talkPose, string exception = "")
		{
		
			if(actAnimationHandler.GetCurrentPlayingAnim() != exception)
			{
				actAnimationHandler.PlayAnimationWithKey(talkPose,false,false);
			}
		}
		
		public void ChangePosition(string gPos)
		{
						
			actAnimationHandler.PlayAnimationWithKey(gPos,false,false);
			
		}

		/// <summary>
		/// Only a Spine-animated handler changes skin; the choice is saved under objectID plus
		/// "_skin", e.g. "hero_skin".
		/// </summary>
		public virtual void SetSkin (string skinName, bool addToOld = false) {
			if (actAnimationHandler.isSpineAnimated) {
				actAnimationHandler.ChangeSkin(skinName, addToOld);
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(objectID+"_skin", skinName);
			}
		}

		private DispatchEnterFrame enterframeDispatcher = null;
		private bool dynamicsCounterAdded = false;

		/// <summary>
		/// The dispatcher is looked up once and cached, and the flag keeps DynamicsCounter from
		/// being subscribed twice.
		/// </summary>
		public void AddDynamicsCounter () {
			if (enterframeDispatcher == null)
				enterframeDispatcher = GameObject.FindGameObjectWithTag("EnterFrameDispatcher").GetComponent<DispatchEnterFrame>();
			if (enterframeDispatcher != null && !dynamicsCounterAdded) {
				dynamicsCounterAdded = true;
				enterframeDispatcher.EnterFrameEvent += DynamicsCounter;
			}
			
		}

		public void RemoveDynamicsCounter () {
			if (enterframeDispatcher != null && dynamicsCounterAdded) {
				dynamicsCounterAdded = false;
				enterframeDispatcher.EnterFrameEvent -= DynamicsCounter;
			}
		}

		/// <summary>
		/// Unsubscribes DynamicsCounter before the base disposal.
		/// </summary>
		public override void Dispose () {
			RemoveDynamicsCounter();
			base.Dispose();
		}

		protected virtual void DynamicsCounter (EnterFrameEvent e) {
			if (lr < lt)
				lr += e.PassedTime;
		}
	}
}
