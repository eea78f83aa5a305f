/*
 * Mirrors LS200BehindWindow with its own keys and object ID: two resting clips, two transitions,
 * and a listener that moves from each transition into its resting clip. Neither class references
 * the other, so each must be played separately to show the same position.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS200FrontOfWindow : CharacterObject {
	#region animations_variables
	public const string MONASTERY_UP = "ANI_200.11";
	public const string MONASTERY_DOWN = "ANI_200.21";
	public const string TRANS_DOWN_UP = "ANI_200.41";
	public const string TRANS_UP_DOWN = "ANI_200.31";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_200.20";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		// The resting clips carry the true flag and the transitions false, in the same order as in
		// LS200BehindWindow.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200FrontOfWindow.MONASTERY_UP, LS200FrontOfWindow.MONASTERY_UP, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200FrontOfWindow.MONASTERY_DOWN, LS200FrontOfWindow.MONASTERY_DOWN, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200FrontOfWindow.TRANS_UP_DOWN, LS200FrontOfWindow.TRANS_UP_DOWN, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200FrontOfWindow.TRANS_DOWN_UP, LS200FrontOfWindow.TRANS_DOWN_UP, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// TRANS_DOWN_UP ends in MONASTERY_UP and TRANS_UP_DOWN in MONASTERY_DOWN; events naming a
	/// resting clip take the default case.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS200FrontOfWindow.TRANS_DOWN_UP:
				this.PlayAnimationWithGivenKey(LS200FrontOfWindow.MONASTERY_UP, true);
				break;
			case LS200FrontOfWindow.TRANS_UP_DOWN:
				this.PlayAnimationWithGivenKey(LS200FrontOfWindow.MONASTERY_DOWN, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
