/*
 * Controls a whole monolith that can melt and move between a top and a bottom resting clip. Melt
 * and MoveUp both end in IDLE_TOP and MoveDown ends in IDLE_BOTTOM. Each starts a one-shot clip,
 * and the animHandlerAnimREnd listener switches to the resting clip once the event names that
 * clip. No position is stored, so the class does not stop a move that repeats the current
 * position.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS190MonolithFull : CharacterObject {
	#region animations_variables
	public const string IDLE_EMPTY = "ANI_190.600";
	public const string SPECIAL01 = "ANI_190.610";
	public const string IDLE_TOP = "ANI_190.620";
	public const string IDLE_BOTTOM = "ANI_190.630";
	public const string TRANS_TOP_BOTTOM = "ANI_190.640";
	public const string TRANS_BOTTOM_TOP = "ANI_190.650";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_190.60";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		// Every key here, the idle ones included, is registered with the flag set to false.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.IDLE_EMPTY, LS190MonolithFull.IDLE_EMPTY, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.SPECIAL01, LS190MonolithFull.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.IDLE_TOP, LS190MonolithFull.IDLE_TOP, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.IDLE_BOTTOM, LS190MonolithFull.IDLE_BOTTOM, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.TRANS_TOP_BOTTOM, LS190MonolithFull.TRANS_TOP_BOTTOM, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190MonolithFull.TRANS_BOTTOM_TOP, LS190MonolithFull.TRANS_BOTTOM_TOP, false, string.Empty);
	}
	
	/// <summary>
	/// Starts through the base class's PlayAnimationWithGivenKey, while MoveUp and MoveDown call
	/// the handler directly; all three rely on the listener for the idle that follows.
	/// </summary>
	public void Melt () {
		this.PlayAnimationWithGivenKey(LS190MonolithFull.SPECIAL01, true);
	}
	
	public void MoveUp () {
		this.ActAnimationHandler.PlayAnimationWithKey(LS190MonolithFull.TRANS_BOTTOM_TOP, false, false);
	}	

	public void MoveDown () {
		this.ActAnimationHandler.PlayAnimationWithKey(LS190MonolithFull.TRANS_TOP_BOTTOM, false, false);
	}

	#endregion
	
	#region listener
	
	/// <summary>
	/// IDLE_EMPTY is never chosen here, and events naming any clip other than these three fall to
	/// the default case.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS190MonolithFull.SPECIAL01:
				this.PlayAnimationWithGivenKey(LS190MonolithFull.IDLE_TOP, true);
				break;
			case LS190MonolithFull.TRANS_TOP_BOTTOM:
				this.PlayAnimationWithGivenKey(LS190MonolithFull.IDLE_BOTTOM, true);
				break;
			case LS190MonolithFull.TRANS_BOTTOM_TOP:
				this.PlayAnimationWithGivenKey(LS190MonolithFull.IDLE_TOP, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
