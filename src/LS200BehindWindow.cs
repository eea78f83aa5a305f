/*
 * Holds an object in one of two resting clips, MONASTERY_UP or MONASTERY_DOWN, and moves between
 * them with transition clips played from outside. When the animHandlerAnimREnd event names a
 * transition, the listener switches to the resting clip at its end: TRANS_DOWN_UP leads to
 * MONASTERY_UP and TRANS_UP_DOWN to MONASTERY_DOWN.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS200BehindWindow : CharacterObject {
	#region animations_variables
	public const string MONASTERY_UP = "ANI_200.10";
	public const string MONASTERY_DOWN = "ANI_200.20";
	public const string TRANS_DOWN_UP = "ANI_200.40";
	public const string TRANS_UP_DOWN = "ANI_200.30";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_200.10";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		// The resting clips are registered with the flag set to true and the two transitions with
		// false.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BehindWindow.MONASTERY_UP, LS200BehindWindow.MONASTERY_UP, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BehindWindow.MONASTERY_DOWN, LS200BehindWindow.MONASTERY_DOWN, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BehindWindow.TRANS_UP_DOWN, LS200BehindWindow.TRANS_UP_DOWN, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BehindWindow.TRANS_DOWN_UP, LS200BehindWindow.TRANS_DOWN_UP, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// No position is recorded, so a transition played while the object already rests in its target
	/// still ends in that same resting clip.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS200BehindWindow.TRANS_DOWN_UP:
				this.PlayAnimationWithGivenKey(LS200BehindWindow.MONASTERY_UP, true);
				break;
			case LS200BehindWindow.TRANS_UP_DOWN:
				this.PlayAnimationWithGivenKey(LS200BehindWindow.MONASTERY_DOWN, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
