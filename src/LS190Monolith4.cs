/*
 * Controls a fourth rotating piece with four resting positions and its own animation keys. Rotate
 * advances a public counter modulo four and starts the special that leads into the new position.
 * When the animHandlerAnimREnd event reports that special, the listener switches to the matching
 * idle: state 1 rests on IDLE02 and state 3 on IDLE04. Awake calls Setup, which registers every
 * key and then adds the listener before any Rotate call can rely on them.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS190Monolith4 : CharacterObject {
	#region animations_variables
	public const string IDLE01 = "ANI_190.250";
	public const string IDLE02 = "ANI_190.270";
	public const string IDLE03 = "ANI_190.290";
	public const string IDLE04 = "ANI_190.310";
	public const string SPECIAL01 = "ANI_190.260";
	public const string SPECIAL02 = "ANI_190.280";
	public const string SPECIAL03 = "ANI_190.300";
	public const string SPECIAL04 = "ANI_190.320";
	#endregion
	
	#region variables
	/// <summary>
	/// Position 0 to 3 under Rotate; the field is public, so other code may read or overwrite it
	/// directly.
	/// </summary>
	public int state = 0;
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_190.40";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.IDLE01, LS190Monolith4.IDLE01, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.IDLE02, LS190Monolith4.IDLE02, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.IDLE03, LS190Monolith4.IDLE03, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.IDLE04, LS190Monolith4.IDLE04, true, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.SPECIAL01, LS190Monolith4.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.SPECIAL02, LS190Monolith4.SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.SPECIAL03, LS190Monolith4.SPECIAL03, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Monolith4.SPECIAL04, LS190Monolith4.SPECIAL04, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// Maps each finished special to its idle in order, SPECIAL01 to IDLE02 and so on, with
	/// SPECIAL04 returning to IDLE01; any other clip name takes the default case.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS190Monolith4.SPECIAL01:
				this.PlayAnimationWithGivenKey(LS190Monolith4.IDLE02, true);
				break;
			case LS190Monolith4.SPECIAL02:
				this.PlayAnimationWithGivenKey(LS190Monolith4.IDLE03, true);
				break;
			case LS190Monolith4.SPECIAL03:
				this.PlayAnimationWithGivenKey(LS190Monolith4.IDLE04, true);
				break;
			case LS190Monolith4.SPECIAL04:
				this.PlayAnimationWithGivenKey(LS190Monolith4.IDLE01, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Returns the state after the step. Example: starting at 0 the state becomes 1 and SPECIAL01
	/// plays, then the listener switches to IDLE02. A value of 3 or more restarts at 0; a negative
	/// value is just incremented and no clip is started.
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
