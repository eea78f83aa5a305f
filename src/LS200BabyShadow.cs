/*
 * Registers appear, disappear and door-idle clips on Awake. Unlike the other objects, it adds no
 * listener, so nothing here follows one clip with another.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS200BabyShadow : CharacterObject {
	#region animations_variables
	public const string APPEAR = "ANI_200.330";
	public const string DISAPPEAR = "ANI_200.350";
	public const string IDLE_DOOR = "ANI_200.345";
	#endregion
	
	#region setup

	private void Awake() {
		Setup();
	}
	
	public void Setup() {
		this.SetupAnimations();
		
		this.objectID = "CH_410B";
		this.ActScale = 1f;
	}
	
	public void SetupAnimations() {
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BabyShadow.APPEAR, LS200BabyShadow.APPEAR, false, string.Empty);
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BabyShadow.DISAPPEAR, LS200BabyShadow.DISAPPEAR, false, string.Empty);
		// The door idle key is registered with a clip name that differs from the key, unlike the
		// other two.
		this.ActAnimationHandler.AddGeneralAnimationInfo(LS200BabyShadow.IDLE_DOOR, "idle_tuer_zu", true, string.Empty);
	}
	
	#endregion
}
