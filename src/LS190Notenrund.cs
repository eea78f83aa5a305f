/*
 * Registers an empty idle and three special clips, and returns to IDLE_EMPTY whenever the
 * animHandlerAnimREnd event names any of the specials. Nothing in this class starts a special, so
 * callers choose which of the three plays.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS190Notenrund : CharacterObject {
	#region animations_variables
	public const string IDLE_EMPTY = "ANI_190.460";
	public const string SPECIAL01 = "ANI_190.470";
	public const string SPECIAL02 = "ANI_190.480";
	public const string SPECIAL03 = "ANI_190.490";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "ACT_190.470";
		this.ActScale = 1f;

		// set normal listener 
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
		

	}
	
	public void SetupAnimations() {
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Notenrund.IDLE_EMPTY, LS190Notenrund.IDLE_EMPTY, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Notenrund.SPECIAL01, LS190Notenrund.SPECIAL01, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Notenrund.SPECIAL02, LS190Notenrund.SPECIAL02, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS190Notenrund.SPECIAL03, LS190Notenrund.SPECIAL03, false, string.Empty);
	}
	
	#endregion
	
	#region listener
	
	/// <summary>
	/// The three case labels share one branch, so another special would need only a further label
	/// here and a registration in SetupAnimations.
	/// </summary>
	public void RcvAnimationHandlerEvent(AnimationHandlerEvent e) {
		switch (e.AnimName) {
			case LS190Notenrund.SPECIAL01:
			case LS190Notenrund.SPECIAL02:
			case LS190Notenrund.SPECIAL03:
				this.PlayAnimationWithGivenKey(LS190Notenrund.IDLE_EMPTY, true);
				break;
			default:
				break;
		}
	}
	
	#endregion
}
