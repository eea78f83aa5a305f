/*
 * Drives an action feedback icon through Animator components. SetActionFeedback plays an action at
 * normal speed by setting triggers, while InitPreviewWithID jumps to a fixed point of the matching
 * state and freezes it. Each time the object is enabled it shows the frozen preview for the
 * current actionID. Unless it sits under a context menu, it then deactivates itself after
 * destroyAfter seconds and dispatches the kill event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RaltaVan.Interface {
	/// <summary>
	/// Feedback. Das Icon was ein Objekt that (gerade angeklickt wurde).
	/// </summary>
	public class ActionFeedback : SeldevexSprite {
		
		public const string EVENT_TYPE_KILL_ICON = "iconCanBeKilled";
		
		private SeldevexSprite gfxContainer;
		
		[SerializeField] Animator actionIcon;
		[SerializeField] Animator iconAdd1;
		[SerializeField] Animator iconAdd2;
		[SerializeField] Animator walkIcon;
		
		private int actDevice;
		
		public Feedback actionID;
		
		private SeldevexTween alphaTweenDown;
		
		public float destroyAfter = 1.0f;
		
		/// <summary>
		/// Speed returns to 1 because a preview leaves the icon frozen at 0. Walk sets no trigger,
		/// and the exit kinds also drive iconAdd1.
		/// </summary>
		public void SetActionFeedback( Feedback gActionID, bool gLoop = false, bool preview = false ){
			
			actionID = gActionID;
			
			actionIcon.speed = 1.0f;
			
			switch(gActionID)
			{
			case Feedback.WALK_FEEDBACK:
				break;
			case Feedback.USE_FEEDBACK:
				actionIcon.SetTrigger("use");
				break;
			case Feedback.TALK_FEEDBACK:
				actionIcon.SetTrigger("talk");
				break;
			case Feedback.TAKE_FEEDBACK:
				actionIcon.SetTrigger("take");
				break;
			case Feedback.LOOK_FEEDBACK:
				actionIcon.SetTrigger("look");
				break;
			case Feedback.GIVE_FEEDBACK:
				actionIcon.SetTrigger("give");
				break;
			
			case Feedback.EXIT_FEEDBACK:
				actionIcon.SetTrigger("exit");
				iconAdd1.SetTrigger("exitBack");
				break;
			case Feedback.EXIT_FF_FEEDBACK:
				actionIcon.SetTrigger("exit");
				iconAdd1.SetTrigger("exitFF");
				iconAdd1.SetTrigger("exitBack");
				break;

			case Feedback.ERROR_FEEDBACK:
				iconAdd1.SetTrigger("no");
					break;
			}
		}
		
		void OnEnable(){

			InitPreviewWithID(actionID);

			if( GetComponentInParent<TouchInterface.ContextMenu>() == null ){
				StartCoroutine(Disable());
			}
		}
		
		/// <summary>
		/// Play jumps to a normalized time on layer 0, for example 0.9 for walk and 0.1 for the
		/// other actions, and speed zero holds that frame.
		/// </summary>
		public void InitPreviewWithID( Feedback gActionID ){
			actionID = gActionID;
			actionIcon.speed = 0.0f;
			
			switch ( gActionID) {
				case Feedback.WALK_FEEDBACK:
					actionIcon.Play("FeedbackWalk", 0, 0.9f);
					actionIcon.speed = 0.0f;
					break;
				case Feedback.USE_FEEDBACK:
					actionIcon.Play("FeedbackUse", 0, 0.1f);
					actionIcon.speed = 0.0f;
					break;
				case Feedback.TALK_FEEDBACK:
					actionIcon.Play("FeedbackTalk", 0, 0.1f);
					actionIcon.speed = 0.0f;
					break;
				case Feedback.TAKE_FEEDBACK:
					actionIcon.Play("FeedbackTake", 0, 0.1f);
					actionIcon.speed = 0.0f;
					break;
				case Feedback.LOOK_FEEDBACK:
					actionIcon.Play("FeedbackLook", 0, 0.1f);
					actionIcon.speed = 0.0f;
					break;
				case Feedback.GIVE_FEEDBACK:
					actionIcon.Play("FeedbackGive", 0, 0.1f);
					actionIcon.speed = 0.0f;
					break;
				
				case Feedback.EXIT_FEEDBACK:
					actionIcon.Play("FeedbackExit", 0, 0.1f);
					iconAdd1.Play("FeedbackExitBack", 0, 0.5f);
					actionIcon.speed = 0.0f;
					break;
				
				case Feedback.EXIT_FF_FEEDBACK:
					actionIcon.Play("FeedbackExit", 0, 0.1f);
					iconAdd1.Play("FeedbackExitBack", 0, 0.5f);
					iconAdd1.Play("FeedbackExitFF", 0, 0.5f);
					actionIcon.speed = 0.0f;
					break;
				
				case Feedback.ERROR_FEEDBACK:
					actionIcon.Play("FeedbackWalk", 0, 0.5f);
					actionIcon.speed = 0.0f;
					break;
			}
		}
		
		
		/// <summary>
		/// Waits for the end of the current frame, then destroyAfter seconds (one by default),
		/// before dispatching and deactivating. If the object is disabled earlier, Unity stops the
		/// coroutine and no event is sent.
		/// </summary>
		IEnumerator Disable(){
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(destroyAfter);
			dispatchEventWith(EVENT_TYPE_KILL_ICON, true, null);
			this.gameObject.SetActive(false);
		}
	}
}
