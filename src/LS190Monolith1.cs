/*
 * Moves one rotating piece through four resting positions kept in a public counter. Each Rotate
 * call advances the counter modulo four and plays the special clip that leads into the new
 * position. When the animHandlerAnimREnd event later names that special, the listener switches to
 * the matching idle, so state n at rest shows IDLE0(n+1): state 0 shows IDLE01 and state 3 shows
 * IDLE04. Awake runs Setup, which registers every key before it adds the listener, so Rotate
 * depends on Setup having run.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS190Monolith1 : CharacterObject {
	#region animations_variables
	public const string IDLE01 = "ANI_190.10";
	public const string IDLE02 = "ANI_190.30";
	public const string IDLE03 = "ANI_190.50";
	public const string IDLE04 = "ANI_190.70";
	public const string SPECIAL01 = "ANI_190.20";
	public const string SPECIAL02 = "ANI_190.40";
	public const string SPECIAL03 = "ANI_190.60";
	public const string SPECIAL04 = "ANI_190.80";
	#endregion
	
	#region variables
	/// <summary>
	/// Current position, 0 to 3 as long as only Rotate changes it; the field is public, so outside
	/// code can set it out of that range.
	/// </summary>
	public int state = 0;
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_190.10";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.IDLE01, LS190Monolith1.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.IDLE02, LS190Monolith1.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.IDLE03, LS190Monolith1.IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.IDLE04, LS190Monolith1.IDLE04, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.SPECIAL01, LS190Monolith1.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.SPECIAL02, LS190Monolith1.SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.SPECIAL03, LS190Monolith1.SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith1.SPECIAL04, LS190Monolith1.SPECIAL04, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// Closes the cycle: SPECIAL01 leads to IDLE02, SPECIAL02 to IDLE03, SPECIAL03 to IDLE04, and
	/// SPECIAL04 wraps back to IDLE01.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS190Monolith1.SPECIAL01:
				this.PlayAnimationWithGivenKey(LS190Monolith1.IDLE02, true);
				break;
			case LS190Monolith1.SPECIAL02:
				this.PlayAnimationWithGivenKey(LS190Monolith1.IDLE03, true);
				break;
			case LS190Monolith1.SPECIAL03:
				this.PlayAnimationWithGivenKey(LS190Monolith1.IDLE04, true);
				break;
			case LS190Monolith1.SPECIAL04:
				this.PlayAnimationWithGivenKey(LS190Monolith1.IDLE01, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Returns the new state after starting its transition. Example: state 3 wraps to 0 and plays
	/// SPECIAL04, which the listener then turns into IDLE01. A state above 3 also resets to 0,
	/// while a negative state is only incremented, matches no case and plays nothing.
	/// </summary>
	public int Rotate() {
		if(this.state < 3){
			this.state++;
		} else {
			this.state = 0;
		}
		switch(this.state){
			case 0:
				this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL04, false, false);
				break;
			case 1:
				this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL01, false, false);
				break;
			case 2:
				this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL02, false, false);
				break;
			case 3:
				this.ActAnimationHandler.PlayAnimationWithKey(SPECIAL03, false, false);
				break;
		}
		return this.state;
	}
}
