/*
 * Registers three animation keys on Awake and listens for the animation handler's
 * animHandlerAnimREnd event. When that event names the special clip, the listener switches to the
 * second idle clip; nothing in this class starts the special clip itself.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS180Tafel : CharacterObject {
	#region animations_variables
	public const string IDLE01 = "ANI_180.110";
	public const string IDLE02 = "ANI_180.130";
	public const string SPECIAL01 = "ANI_180.120";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_180.30";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		// Each key is also passed as the clip name; the idle keys are registered with the flag set
		// to true and the special with false.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS180Tafel.IDLE01, LS180Tafel.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS180Tafel.IDLE02, LS180Tafel.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS180Tafel.SPECIAL01, LS180Tafel.SPECIAL01, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// Only SPECIAL01 leads on to another clip; events naming either idle fall to the default case
	/// and leave playback unchanged.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS180Tafel.SPECIAL01:
				this.PlayAnimationWithGivenKey(LS180Tafel.IDLE02, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
